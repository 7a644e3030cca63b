using Garvotix.Communication.Tcp;

namespace Garvotix.Communication
{
    /// <summary>
    /// Delegate for unauthorized connect
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="endpoint"></param>
    public delegate void UnauthorizedConnectDelegate(Communicator sender, NetEndPoint endpoint);
}
