/*
 * Callback signature carrying a Communicator and the object it sent.
 */
namespace Garvotix.Communication
{
    public delegate void ObjectSentDelegate(Communicator sender, object obj);
}
