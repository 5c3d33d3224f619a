namespace GooglePlayGames.BasicApi.SavedGame
{
    /// <summary>
    /// Specifies one of several strategies for resolving conflicts
    /// when a saved game is simultaneously modified somewhere 
    /// else.
    /// </summary>
    public enum ConflictResolutionStrategy
    {
        /// <summary>
        /// Keep the version with the longest playtime. This strategy is good for
        /// games in which each save file represents a player's progress.  If the
        /// same progress is saved in more than one file, it is best to keep the
        /// one that represents the most progress - that is, the one with the
        /// longest playtime, as determined by TotalTimePlayed.
        /// </summary>
        UseLongestPlaytime = 0,

        /// <summary>
        /// Always use the original version of the saved game, and ignore all conflicting
        /// unmerged versions.
        /// </summary>
        UseOriginal = 1,

        /// <summary>
        /// Always use the unmerged version. Note that in the case of multiple unmerged
        /// versions, which one is used is undefined.
        /// </summary>
        UseUnmerged = 2,
    }
}
