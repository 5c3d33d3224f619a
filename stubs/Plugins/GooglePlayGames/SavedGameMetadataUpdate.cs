// Stand-in for a Google Play Games saved-game metadata change; src names it only in ISavedGameClient.
namespace GooglePlayGames.BasicApi.SavedGame
{
    public class SavedGameMetadataUpdate
    {
    }
}
