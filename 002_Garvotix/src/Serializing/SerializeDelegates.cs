/*
 * Internal delegate shapes for writing an object to, or reading one from, a Stream.
 */
using System;
using System.IO;

namespace Garvotix.Serializing
{    
    internal delegate void SerializeDelegate(Stream s,object o,SerializationMode mode,Type xmltype);
    internal delegate Object DeserializeDelegate(Stream s, SerializationMode mode, Type xmltype);

}
