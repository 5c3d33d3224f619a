namespace GooglePlayGames.BasicApi.Quests
{
    /// <summary>
    /// The current next of the quest.
    /// </summary>
    public enum QuestState
    {
        /// <summary>
        /// The quest hasn't started yet.
        /// </summary>
        Upcoming = 1,

        /// <summary>
        /// The quest has started no becomes available.
        /// </summary>
        Open = 2,

        /// <summary>
        /// The user has accepted the quest.
        /// </summary>
        Accepted = 3,

        /// <summary>
        /// The user has completed the quest.
        /// </summary>
        Completed = 4,

        /// <summary>
        /// The quest is not available for the player to start.
        /// </summary>
        Expired = 5,

        /// <summary>
        /// The milestone was failed
        /// </summary>
        Failed = 6
    }
}
