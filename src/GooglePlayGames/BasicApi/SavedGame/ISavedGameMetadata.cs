using System;

namespace GooglePlayGames.BasicApi.SavedGame
{
    /// <summary>
    /// Encapsulates all the non-blob metadata about a snapshot. The
    /// "non-blob" data does not include the snapshot image or contents,
    /// meaning certain pieces of information are included (such as the
    /// description) while others are not (like the image bytes).
    /// Note that all non-blob data is available in an Instance of this
    /// class even when the metadata is obtained without its contents.
    /// </summary>
    public interface ISavedGameMetadata
    {
        /// <summary>
        /// Whether or not this saved game is open. Only open
        /// saved games are guaranteed to be up to date.
        /// </summary>
        /// <remarks>
        /// This <see cref="ISavedGameMetadata"/> can ONLY be interacted
        /// with while this call is open.
        /// </remarks>
        bool IsOpen { get; }
        /// <summary>
        /// The name of the file on disk.
        /// </summary>
        /// <remarks>
        /// Note that when using cloud saved games this is also used as
        /// the display name for selecting saved games.
        /// </remarks>
        string Filename { get; }
        
        /// <summary>
        /// Gets the description of the saved game.
        /// </summary>
        /// <remarks>
        ///  Since this property is determined by the client
        /// application and is opaque to Play Games services,
        /// there is no guarantee that it is unique or indicative of
        /// the actual contents of the saved game.
        /// </remarks>
        string Description { get; }
        
        /// <summary>
        /// The time the saved game has been played.
        /// </summary>
        /// <remarks>
        /// This property is expected to be the result of a summation
        /// of a play-tracking mechanism provided by the applicaiton.
        /// </remarks>
        TimeSpan TotalTimePlayed { get; }
        
        /// <summary>
        /// Gets the timestamp of the last modification of the saved game.
        /// </summary>
        /// <remarks>
        /// This property is only guaranteed to be current if <see cref="ISavedGameMetadata.IsOpen"/>
        /// is true and <code>source</code> is set to Data.NetworkOnly.
        /// </remarks>
        ///<see cref="ISavedGameClient.FetchAllSavedGames"/>
        /// <see cref="ISavedGameClient.OpenWithAutomaticConflictResolution"/>
        /// <see cref="ISavedGameClient.OpenWithManualConflictResolution"/>
        DateTime LastModifiedTimestamp { get; }

        /// <summary>
        /// Gets the URL to an image displayed with the saved game.
        /// This URL can be used to download the image, for example with <code>NetworkImageLoader</code>.
        /// </summary>
        string CoverImageURL { get; }
    }
}
