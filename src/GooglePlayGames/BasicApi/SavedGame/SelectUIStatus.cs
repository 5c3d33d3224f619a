namespace GooglePlayGames.BasicApi.SavedGame
{
    /// <summary>
    /// Positive values are user outcomes and negative ones are errors. UserClosedUI is not an
    /// error, and 0, the default, names no status.
    /// </summary>
    public enum SelectUIStatus
    {
        /// <summary>
        /// The user selected a saved game successfully.
        /// </summary>
        SavedGameSelected = 1,

        /// <summary>
        /// The user closed the UI by pressing the close button.
        /// </summary>
        UserClosedUI = 2,

        /// <summary>
        /// An unexpected internal error occurred during the UI.
        /// </summary>
        InternalError = -1,

        /// <summary>
        /// No response was received for the UI.
        /// </summary>
        TimeoutError = -2,

        /// <summary>
        /// The user was not authenticated.
        /// </summary>
        AuthenticationError = -3,

        /// <summary>
        /// An invalid input was supplied
        /// </summary>
        BadInputError = -4
    }
}
