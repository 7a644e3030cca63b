/*
 * Callback signature for raw bytes a UdpClient received, with the sender's endpoint.
 */
using Garvotix.Communication.Udp;

namespace Garvotix.Communication
{
    public delegate void ClientBytesReceivedDelegateUdp(UdpClient sender, byte[] bytes, NetEndPoint from);
}
