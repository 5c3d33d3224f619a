namespace GooglePlayGames.BasicApi.Quests
{
    /// <summary>
    /// Holds the status of a given milestone.
    /// </summary>
    public enum MilestoneState
    {
        /// <summary>
        /// Values run 1 to 4 in milestone progress order. Zero names no state.
        /// </summary>
        NotStarted = 1,
        NotCompleted = 2,
        CompletedNotClaimed = 3,
        Claimed = 4
    }
}
