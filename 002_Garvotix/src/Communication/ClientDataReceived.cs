using Garvotix.Communication.Udp;

namespace Garvotix.Communication
{
    /// <summary>
    /// Delegate for when a client receives bytes
    /// </summary>
    /// <param name="client"></param>
    /// <param name="o"></param>
    /// <param name="from"></param>
    public delegate void ClientDataReceivedDelegateUdp(UdpClient client,object o,NetEndPoint from);

    /// <summary>
    /// Delegate for when the udp clients Connection state changes
    /// </summary>
    /// <param name="client"></param>
    /// <param name="state"></param>
    public delegate void ConnectionStateChangedDelegateUdp(UdpClient client, ConnectionState state);
}
