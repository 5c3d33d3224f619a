/*
 * Callback for a saved-game conflict, giving a resolver plus the original and unmerged metadata
 * and data.
 */
namespace GooglePlayGames.BasicApi.SavedGame
{
    public delegate void ConflictCallback(
        IConflictResolver resolver,
        ISavedGameMetadata original,
        byte[] originalData,
        ISavedGameMetadata unmerged,
        byte[] unmergedData);
}
