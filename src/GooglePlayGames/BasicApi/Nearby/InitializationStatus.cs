namespace GooglePlayGames.BasicApi.Nearby
{
    /// <summary>
    /// Enumeration status codes for initializing Nearby Connections.
    /// </summary>
    public enum InitializationStatus
    {
        /// <summary>
        /// Success is 0, which is also the default value of this enum.
        /// </summary>
        Success = 0,

        VersionUpdateRequired = 1,

        InternalError = 2
    }
}
