using System.Collections.Generic;

namespace Garvotix
{
    /// <summary>
    /// Provides the modes a buffer can work in
    /// </summary>
    public enum BufferMode
    {
        /// <summary>
        /// Buffers until an end signature is found
        /// </summary>
        EndSignature = 1,
        /// <summary>
        /// Sends all buffered bytes
        /// </summary>
        None = 2
    }

    /// <summary>
    /// The analyze delegate returns the same list type the completed delegate takes.
    /// </summary>
    public delegate List<byte[]> ByteBufferAnalyzeDelegate(int bytesreceived);

    public delegate void ByteBufferAnalyzeCompletedDelegate(List<byte[]> objects);    
}
