using System.IO;

namespace Garvotix
{
    /// <summary>
    /// Delegate for compression
    /// </summary>
    /// <param name="s"></param>
    /// <returns></returns>
    internal delegate byte[] CompressionDelegate(Stream s);
}
