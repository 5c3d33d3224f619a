// Stand-in for the Google Play Games request status; src names it only in IEventsClient's signatures.
namespace GooglePlayGames.BasicApi
{
    public enum ResponseStatus
    {
    }
}
