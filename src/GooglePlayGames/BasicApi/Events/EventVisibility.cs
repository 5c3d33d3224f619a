namespace GooglePlayGames.BasicApi.Events
{
    /// <summary>
    /// The current 'reveal state' for the event.
    /// </summary>
    public enum EventVisibility
    {
        /// <summary>
        /// The values start at 1, so 0, the default, is neither Hidden nor Revealed.
        /// </summary>
        Hidden = 1,
        Revealed = 2
    }
}
