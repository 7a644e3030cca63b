using Garvotix.Communication.Tcp;

namespace Garvotix.Communication
{ 
    /// <summary>
    /// Delegate for the Server to accept or deny Connections
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="client"></param>
    public delegate void ServerUnauthorizedConnect(TcpServer sender, NetEndPoint client);
}
