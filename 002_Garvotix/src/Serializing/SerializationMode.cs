using System.Xml.Serialization;
using Newtonsoft.Json;

namespace Garvotix.Serializing
{   
    /// <summary>
    /// Provides the mode in which a class object can be serialized
    /// </summary>
    public enum SerializationMode
    {
        /// <summary>
        /// ASCII text encoding
        /// </summary>
        ASCII,
        /// <summary>
        /// UTF8 text encoding
        /// </summary>
        UTF8,
        /// <summary>
        /// UTF7 text encoding
        /// </summary>
        UTF7,
        /// <summary>
        /// UTF32 text encoding
        /// </summary>
        UTF32,
        /// <summary>
        /// Unicode text encoding
        /// </summary>
        Unicode,
        /// <summary>
        /// Big endian Unicode text encoding
        /// </summary>
        BigEndianUnicode,
        /// <summary>
        /// Uses the BinaryFormatter
        /// </summary>
        Binary,
        /// <summary>
        /// Uses the XmlSerializer
        /// </summary>
        XML,
        /// <summary>
        /// Uses the DataContractSerializer
        /// </summary>
        DataContractXML,
        /// <summary>
        /// Uses the JSON.NET serializer
        /// </summary>
        Json,
        /// <summary>
        /// No serialization
        /// </summary>
        None
    }
}
