using System;
using System.Text;

namespace Garvotix.Communication.Http
{    
    /// <summary>
    /// Httpdelegate
    /// </summary>
    /// <param name="uri"></param>
    /// <param name="data"></param>
    /// <param name="encoding"></param>
    /// <returns></returns>
    internal delegate string HttpDelegate(Uri uri, string data, Encoding encoding);
}
