namespace GooglePlayGames.BasicApi.Nearby
{
    /// <summary>
    /// Callback for  Nearby Connections Strategy.DISCOVER or
    /// Strategy.PEER_TO_PEER_DISCOVER.
    /// </summary>
    public interface IDiscoveryListener
    {
        /// <summary>
        /// An endpoint has been discovered, Typically you would call
        /// INearbyConnection.Connect(string, IConnectionListener) to connect
        /// to this endpoint.
        /// </summary>
        /// <param name="discoveredEndpoint"></param>
        void OnEndpointFound(EndpointDetails discoveredEndpoint);

        /// <summary>
        /// An endpoint is no longer available to connect to.  Typically this
        /// endpoint has been advertising but turned advertising off or has
        /// disconnected from the network.
        /// </summary>
        /// <param name="lostEndpointId">the ID of the endpoint that is now
        /// unavailable.</param>
        void OnEndpointLost(string lostEndpointId);
    }
}
