// Stand-in for the Google Play Games cloud-state listener; src names it only in AppStateClient's signatures.
namespace GooglePlayGames.BasicApi
{
    public interface OnStateLoadedListener
    {
    }
}
