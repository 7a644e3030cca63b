/*
 * Callback signature carrying a Communicator and the raw bytes it sent.
 */
namespace Garvotix.Communication
{
    public delegate void BytesSentDelegate(Communicator sender, byte[] bytes);
}
