using GooglePlayGames.BasicApi;

namespace GooglePlayGames.Native
{
    /// <summary>
    /// Both calls return void and report through OnStateLoadedListener. A slot number written by
    /// UpdateState is the same one LoadState reads back.
    /// </summary>
    internal interface AppStateClient
    {
        /// <summary>
        /// Request the given state key or slot from the server.
        /// </summary>
        /// <param name="slot">the state key or slot</param>
        /// <param name="listener">callback for when the operation is completed</param>
        void LoadState(int slot, OnStateLoadedListener listener);

        /// <summary>
        /// Write the given data to the given state key or slot.
        /// </summary>
        /// <param name="slot">the state key or slot</param>
        /// <param name="data">new data to be written to the cloud</param>
        /// <param name="listener">callback for when the operation is completed</param>
        void UpdateState(int slot, byte[] data, OnStateLoadedListener listener);
    }
}
