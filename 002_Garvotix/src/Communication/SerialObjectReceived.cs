/*
 * Callback signature for an object received by a SerialClient, with no endpoint.
 */
using Garvotix.Communication.Serial;

namespace Garvotix.Communication
{
    public delegate void SerialObjectReceived(SerialClient sender, object data);
}
