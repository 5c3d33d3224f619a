using System;
using System.Collections.Generic;

namespace GooglePlayGames.BasicApi.SavedGame
{
    public interface ISavedGameClient
    {
        /// <summary>
        /// Opens the saved game with the specified name, automatically
        /// resolving conflicts using the specified resolution strategy
        /// if any conflicts are discovered while opening.
        /// 
        /// If you want to manually resolve any conflicts that occur,
        /// use OpenWithManualConflictResolution() instead.
        /// </summary>
        /// <param name="filename">The name of the file which contains
        /// the saved game data.</param>
        /// <param name="source">
        /// The source of metadata for retrieval.
        /// Either data from the local cache or from the network.
        /// </param>
        /// <param name="resolutionStrategy">Automatically resolve any
        /// conflicts that occur while saving using this resolution
        /// strategy. This is commonly a good strategy to use
        /// unless you have strong requirements for custom resolution.</param>
        /// <param name="callback">Handler to invoke upon completion.</param>
        void OpenWithAutomaticConflictResolution(string filename,
                                                 DataSource source,
                                                 ConflictResolutionStrategy resolutionStrategy,
                                                 Action<SavedGameRequestStatus, ISavedGameMetadata>
                                                     callback);

        /// <summary>
        /// Opens the saved game with the specified name, manually
        /// resolving conflicts using the specified conflict resolution callback
        /// if any conflicts are discovered while opening.
        /// </summary>
        /// <param name="filename">The name of the file which contains
        /// the saved game data.</param>
        /// <param name="source">
        /// The source of metadata for retrieval.
        /// Either data from the local cache or from the network.
        /// </param>
        /// <param name="prefetchDataOnConflict">If this is set to true, then in
        /// the event of a conflict binary data will also be loaded
        /// for both the original and unmerged versions.</param>
        /// <param name="conflictCallback">If conflicts occur while opening the
        /// saved game, this callback will be invoked to allow the user a chance
        /// to resolve the conflicts. The callback must eventually call the
        /// ChosenMetadata(SavedGameMetadata) method on the resolver in order to actually resolve
        /// the conflict and try again.</param>
        /// <param name="completedCallback">Handler to invoke upon completion.</param>
        void OpenWithManualConflictResolution(string filename,
                                              DataSource source,
                                              bool prefetchDataOnConflict,
                                              ConflictCallback conflictCallback,
                                              Action<SavedGameRequestStatus, ISavedGameMetadata>
                                                  completedCallback);

        /// <summary>
        /// Reads the saved game's binary data.
        /// </summary>
        /// <remarks>
        /// When this call returns, the complete contents of the saved
        /// game's binary data will be returned as a byte[].
        /// </remarks>
        /// <param name="metadata">The metadata representing the saved game.</param>
        /// <param name="completedCallback">Handler to invoke upon completion.</param>
        void ReadBinaryData(ISavedGameMetadata metadata,
                            Action<SavedGameRequestStatus, byte[]> completedCallback);

        /// <summary>
        /// Shows a screen that allows the user to select from a set of saved games,
        /// or to create a new saved game. Upon selection, invokes the callback with the
        /// info about the selected saved game.
        /// </summary>
        /// <param name="uiTitle">The title to display at the top of the saved game selection
        /// screen (e.g., "Saved games" or "Select a saved game").</param>
        /// <param name="maxDisplayedSavedGames">Max number of saved games to show on UI.</param>
        /// <param name="showCreateSaveUI">whether to include UI for creating new saved games.</param>
        /// <param name="showDeleteSaveUI">whether to include UI for deleting saved games.
        /// <param name="callback">A callback to invoke when the UI is complete.</param>
        void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames,
            bool showCreateSaveUI, bool showDeleteSaveUI,
            Action<SelectUIStatus, ISavedGameMetadata> callback);

        /// <summary>
        /// Writes the supplied binary data as the saved game's content.
        /// 
        /// When this call returns, the content saved in the OS (if any)
        /// will match the content provided.
        /// 
        /// This call also allows you to supply (optional) changes to
        /// the metadata. Pass {@code SavedGameMetadataUpdate.EMPTY_UPDATE} if you
        /// don't have any changes.
        /// </summary>
        /// <param name="metadata">The metadata to commit to the upstream store.</param>
        /// <param name="updateForMetadata">Any changes to the metadata (or empty if no change).</param>
        /// <param name="updatedBinaryData">The binary data to write to the cloud store.</param>
        /// <param name="callback">Handler to invoke upon completion.</param>
        void CommitUpdate(ISavedGameMetadata metadata,
                          SavedGameMetadataUpdate updateForMetadata,
                          byte[] updatedBinaryData,
                          Action<SavedGameRequestStatus, ISavedGameMetadata> callback);

        /// <summary>
        /// Fetches all saved games for the current user. Only metadata will be fetched.
        /// 
        /// Note that there may be multiple saved games with the same name, if any
        /// conflicts occurred while saving and were resolved using
        /// <code>ConflictResolutionStrategy.USE_LONGEST_PLAYTIME</code>.
        /// </summary>
        /// <param name="source">The source of metadata for retrieval.
        /// Either data from the local cache or from the network.</param>
        /// <param name="callback">Handler to invoke upon completion.</param>
        void FetchAllSavedGames(DataSource source,
                                Action<SavedGameRequestStatus, List<ISavedGameMetadata>>
                                    callback);

        /// <summary>
        /// Permanently deletes the specified saved game from the cloud. 
        /// 
        /// IF you use this method you will be responsible for removing
        /// any local data as the SDK no longer tracks the saved game data. 
        /// 
        /// Typically you should instead consider using 
        /// UpdateMetadata(ISavedGameMetadata, SavedGameMetadataUpdate, Action{SavedGameRequestStatus)),
        /// which marks the saved game as "deleted," but does not actually remove it from
        /// the server. If you use that method, then the saved game will not appear in any
        /// of the results of any call to FetchAllSavedGames, but all of the data will
        /// remain available.
        /// 
        /// Note that this permanently removes the saved game from the server,
        /// and all other devices will no longer be able to access it.
        /// 
        /// Note that this will permanently delete all copies of a file with this name, including
        /// any conflicting files that were generated on the server if there was a conflict
        /// that has been resolved. 
        /// </summary>
        /// <param name="metadata">Identifies the file to delete.</param>
        void Delete(ISavedGameMetadata metadata);
    }
}
