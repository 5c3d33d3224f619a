namespace GooglePlayGames.BasicApi.Nearby
{
    /// <summary>
    /// Interface a message listener must implement to receive Nearby Connections events.
    /// </summary>
    public interface IMessageListener
    {
        /// <summary>
        /// Called when we receive a message from the specified endpoint.
        /// </summary>
        /// <param name="remoteEndpointId">the endpoint id that sent us a message.</param>
        /// <param name="data">A sequences of raw bytes.</param>
        /// <param name="isReliableMessage">true if delivery of this message is guaranteed.</param>
        void OnMessageReceived(string remoteEndpointId, byte[] data,
            bool isReliableMessage);

        /// <summary>
        /// Called when we are disconnected (or have timed-out) from
        /// the specified endpoint.
        /// </summary>
        /// <param name="remoteEndpointId">the endpoint that has disconnected.</param>
        void OnRemoteEndpointDisconnected(string remoteEndpointId);
    }
}
