using System;

namespace Garvotix.Communication
{
    /// <summary>
    /// Delegate for when a http request recieves a response
    /// </summary>
    /// <param name="responseuri"></param>
    /// <param name="response"></param>
    public delegate void ResponseReceivedHttp(Uri responseuri ,string response);
}
