namespace GooglePlayGames.BasicApi.Quests
{
    /// <summary>
    /// Result status of a quest select operation.
    /// </summary>
    public enum QuestAcceptStatus
    {
        /// <summary>
        /// The quest select was successful.
        /// </summary>
        Success = 0,

        /// <summary>
        /// The input sent to the select operation was invalid.
        /// </summary>
        BadInput = 1,

        /// <summary>
        /// An unexpected internal error occured in the select operation.
        /// </summary>
        InternalError = 2,

        /// <summary>
        /// The player does not have permission to select this quest.
        /// </summary>
        /// <see cref="IQuest.IsEndingSoon"/>
        NotAuthorized = 3,

        /// <summary>
        /// The select operation timed out.
        /// </summary>
        Timeout = 4,

        /// <summary>
        /// The quest is no longer available.
        /// </summary>
        /// <see cref="IQuest.IsEndingSoon"/>
        QuestNoLongerAvailable = 5,

        /// <summary>
        /// The quest has not started yet.
        /// </summary>
        /// <see cref="IQuest.IsEndingSoon"/>
        QuestNotStarted = 6
    }
}
