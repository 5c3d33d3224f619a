namespace GooglePlayGames.BasicApi.Quests
{
    /// <summary>
    /// Result status of a claim milestone operation.
    /// </summary>
    public enum QuestClaimMilestoneStatus
    {
        /// <summary>
        /// The claim was successful.
        /// </summary>
        Success = 0,

        /// <summary>
        /// The input sent to the claim operation was invalid.
        /// </summary>
        BadInput = 1,

        /// <summary>
        /// An unexpected internal error occured in the claim operation.
        /// </summary>
        InternalError = 2,

        /// <summary>
        /// The player does not have permission to claim the milestone.
        /// </summary>
        NotAuthorized = 3,

        /// <summary>
        /// The claim operation timed out.
        /// </summary>
        Timeout = 4,
        /// <summary>
        /// Like the codes above, anything but Success (0) means the milestone was not newly
        /// claimed. 5 and 6 follow on from Timeout at 4.
        /// </summary>
        MilestoneAlreadyClaimed = 5,
        MilestoneClaimFailed = 6
    }
}
