// Stand-in for the Google Play Games platform: sign-in is refused and the user stays signed out.
namespace GooglePlayGames
{
    /// <summary>
    /// Activating changes nothing: sign-in still goes through Social, whose local user is never
    /// authenticated.
    /// </summary>
    public class PlayGamesPlatform
    {
        public static void Activate()
        {
        }
    }
}
