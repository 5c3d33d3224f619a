namespace GooglePlayGames.BasicApi.SavedGame
{
    /// <summary>
    /// Success is 1 and failures are negative, while 0, the default, is neither, so test against
    /// Success rather than zero.
    /// </summary>
    public enum SavedGameRequestStatus
    {
        /// <summary>
        /// The operation was successful.
        /// </summary>
        Success = 1,

        /// <summary>
        /// The operation timed out.
        /// </summary>
        TimeoutError = -1,

        /// <summary>
        /// An unexpected internal error has occurred.
        /// </summary>
        InternalError = -2,

        /// <summary>
        /// The player was unauthenticated.
        /// </summary>
        AuthenticationError = -3,

        /// <summary>
        /// Invalid input was received.
        /// </summary>
        BadInputError = -4
    }
}
