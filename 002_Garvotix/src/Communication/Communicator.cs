using System;
using Garvotix.Communication.Tcp;

namespace Garvotix.Communication
{
    /// <summary>
    /// Delegate for when a byte array is received
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="from"></param>
    /// <param name="bytes"></param>
    public delegate void BytesReceivedDelegate(Communicator sender, object from, byte[] bytes);

    /// <summary>
    /// Delegate for when a character is received
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="c"></param>
    public delegate void CharReceivedDelegate(Communicator sender, char c);

    /// <summary>
    /// Delegate for when an object is received
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="from"></param>
    /// <param name="obj"></param>
    public delegate void ObjectReceivedDelegate(Communicator sender, object from, object obj);

    /// <summary>
    /// Delegate for when a TcpClient receives an object
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="o"></param>
    public delegate void ClientObjectReceivedDelegateTcp(TcpClient sender, object o);
    
    /// <summary>
    /// Delegate for when a TcpClient Connection status changes
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="state"></param>
    public delegate void ClientConnectionChangedDelegateTcp(TcpClient sender, ConnectionState state);
    
    /// <summary>
    /// Delegate for when a TcpClient receives bytes
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="bytes"></param>
    public delegate void ClientBytesReceivedDelegateTcp(TcpClient sender, byte[] bytes);


    /// <summary>
    /// Delegate for when a new Client has Connected
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="client"></param>
    public delegate void ClientConnectedDelegate(Communicator sender, ClientHandler client);
    
    /// <summary>
    /// Delegate for when a new Client has Disconnected
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="client"></param>
    public delegate void ClientDisconnectedDelegate(Communicator sender, ClientHandler client);
    
    /// <summary>
    /// Delegate for when a ServerClient Connection status changes
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="state"></param>
    public delegate void ClientHandlerConnectionChangedDelegateTcp(ClientHandler sender, ConnectionState state);
    
    /// <summary>
    /// Delegate for when a ServerClient receives an object
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="o"></param>
    public delegate void ClientHandlerObjectReceivedDelegateTcp(ClientHandler sender, object o);
    
    /// <summary>
    /// Delegate for when a ServerClient receives bytes
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="bytes"></param>
    public delegate void ClientHandlerBytesReceivedDelegateTcp(ClientHandler sender,byte[] bytes);

    /// <summary>
    /// Delegate for when a Wcf Connection changes
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="state"></param>
    public delegate void ClientStateChangedDelegateWcf(object sender, ConnectionState state);

    /// <summary>
    /// Delegate for when a Wcf Server starts or stops
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="state"></param>
    public delegate void ServerStateChangedDelegateWcf(object sender, ServerState state);


    /// <summary>
    /// Delegate for when a client connects to the server
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="handler"></param>
    public delegate void ServerClientConnectedDelegateTcp(TcpServer sender, ClientHandler handler);

    /// <summary>
    /// Serverclientdisconnecteddelegatetcp
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="handler"></param>
    public delegate void ServerClientDisconnectedDelegateTcp(TcpServer sender, ClientHandler handler);

    /// <summary>
    /// Serverstatechangeddelegatetcp
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="state"></param>
    public delegate void ServerStateChangedDelegateTcp(TcpServer sender, ServerState state);

    /// <summary>
    /// Connectionchangeddelegate
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="state"></param>
    public delegate void ConnectionChangedDelegate(Communicator sender, ConnectionState state);

    /// <summary>
    /// Layers of communication for the communicator
    /// </summary>
    [Serializable]
    public enum CommunicationLayer
    {
        /// <summary>
        /// A TcpClient
        /// </summary>
        TcpClient,
        /// <summary>
        /// A TcpServer
        /// </summary>
        TcpServer,
        /// <summary>
        /// An Udp Communicator
        /// </summary>
        Udp,
        /// <summary>
        /// A Usb Communicator
        /// </summary>
        Usb,
        /// <summary>
        /// A Serial Communicator
        /// </summary>
        Serial
    }
}
