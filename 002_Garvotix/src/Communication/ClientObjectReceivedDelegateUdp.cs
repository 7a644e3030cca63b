/*
 * Callback signature for an object a UdpClient received, with the sender's endpoint.
 */
using Garvotix.Communication.Udp;

namespace Garvotix.Communication
{
    public delegate void ClientObjectReceivedDelegateUdp(UdpClient sender, object o, NetEndPoint from);
}
