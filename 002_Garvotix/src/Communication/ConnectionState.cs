using System.Net.Sockets;

namespace Garvotix.Communication
{
    /// <summary>
    /// Enumerator for the NetStreams ConnectionState
    /// </summary>
    public enum ConnectionState
    {
        /// <summary>
        /// Trying to Connect
        /// </summary>
        Connecting = 0,
        /// <summary>
        /// Connected
        /// </summary>
        Connected = 1,
        /// <summary>
        /// Closed
        /// </summary>
        Disconnected = 2
    }

    /// <summary>
    /// Provides the state of a connection
    /// </summary>
    public enum PortState
    {
        /// <summary>
        /// Port is open
        /// </summary>
        Open,
        /// <summary>
        /// Port is closed
        /// </summary>
        Closed
    }

    /// <summary>
    /// Provides the state of a server
    /// </summary>
    public enum ServerState
    {
        /// <summary>
        /// The Server is running
        /// </summary>
        Running,
        /// <summary>
        /// The Server is stopped
        /// </summary>
        Stopped
    }
}
