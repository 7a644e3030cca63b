using System;
using Garvotix.Communication.Serial;

namespace Garvotix.Communication
{
    /// <summary>
    /// Delegate for when a client receives a line
    /// </summary>
    /// <param name="port"></param>
    /// <param name="data"></param>
    public delegate void SerialLineReceived(SerialClient port, string data);


    /// <summary>
    /// Delegate for when a client receives a character
    /// </summary>
    /// <param name="port"></param>
    /// <param name="c"></param>
    public delegate void SerialCharReceived(SerialClient port,char c);

    /// <summary>
    /// Delegate for when the port state changes
    /// </summary>
    /// <param name="port"></param>
    /// <param name="state"></param>
    public delegate void SerialStateChanged(SerialClient port, PortState state);
}
