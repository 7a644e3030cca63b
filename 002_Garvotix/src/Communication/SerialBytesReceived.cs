/*
 * Callback signature for raw bytes received by a SerialClient, with no endpoint.
 */
using Garvotix.Communication.Serial;

namespace Garvotix.Communication
{
    public delegate void SerialBytesReceived(SerialClient sender, byte[] bytes);
}
