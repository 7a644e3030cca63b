/*
 * Writes objects to a stream and reads them back using XmlSerializer, BinaryFormatter,
 * DataContractSerializer, Json.NET, plain text in one of several encodings, or raw bytes.
 * Serialize and Deserialize choose the format from a SerializationMode. GetEncoding handles the
 * text modes first, and these bypass the switch. Serialize writes to the caller's stream.
 * Deserialize takes a whole byte array and reads it through a MemoryStream.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace Garvotix.Serializing
{
    /// <summary>
    /// Turns objects into bytes on a stream and back, in the way a SerializationMode names.
    /// </summary>
    public class Serializer
    {
        #region XML
        /// <summary>
        /// Only xmltype is known to this XmlSerializer; an object that holds derived types needs
        /// the overload that takes extratypes, or serializing throws.
        /// </summary>
        public void SerializeDataXML(Stream s, object o, Type xmltype)
        {
            new XmlSerializer(xmltype).Serialize(s, o);
        }

        /// <summary>
        /// Disposing the XmlWriter flushes it, and because CloseOutput is false by default, s stays
        /// open. extratypes must not be null, since ToArray is called on it.
        /// </summary>
        public void SerializeDataXML(Stream s, object o, Type xmltype, List<Type> extratypes, Encoding encoding)
        {
            using (XmlWriter writer = XmlWriter.Create(s, new XmlWriterSettings() { Encoding = encoding, Indent = true }))
                new XmlSerializer(xmltype, extratypes.ToArray()).Serialize(writer, o);
        }

        /// <summary>
        /// Reads from the current position of s.
        /// </summary>
        public object DeserializeDataXML(Stream s, Type xmltype)
        {
            return new XmlSerializer(xmltype).Deserialize(s);
        }

        /// <summary>
        /// With this constructor, a byte order mark in the stream overrides encoding. The reader
        /// reads ahead, so s may end up positioned past the end of the XML.
        /// </summary>
        public object DeserializeDataXML(Stream s, Type xmltype, List<Type> extratypes, Encoding encoding)
        {
            // The reader is left open, so the caller's stream stays usable.
            return new XmlSerializer(xmltype, extratypes.ToArray()).Deserialize(new StreamReader(s, encoding));
        }
        #endregion XML

        #region Binary
        /// <summary>
        /// Every type in the object graph must be marked [Serializable], as ObservableList and
        /// ETimeSpan are.
        /// </summary>
        public void SerializeDataBinary(Stream s, object o)
        {
            new BinaryFormatter().Serialize(s, o);
        }

        public object DeserializeDataBinary(Stream s)
        {
            return new BinaryFormatter().Deserialize(s);
        }
        #endregion Binary

        #region Modes
        /// <summary>
        /// Text modes write o.ToString() in their encoding, None writes o as the byte[] it is;
        /// xmltype names the type for XML and DataContractXML (o's own type when null).
        /// </summary>
        public void Serialize(Stream s, object o, SerializationMode mode, Type xmltype)
        {
            // Text modes are checked first: with UTF8 and o = 42, the two bytes of "42" are
            // written, with no byte order mark, because GetBytes emits no preamble. A null o
            // throws here.
            Encoding encoding = GetEncoding(mode);
            if (encoding != null)
            {
                byte[] bytes = encoding.GetBytes(o.ToString());
                s.Write(bytes, 0, bytes.Length);
                return;
            }
            switch (mode)
            {
                case SerializationMode.Binary:
                    SerializeDataBinary(s, o);
                    break;
                case SerializationMode.XML:
                    // A null xmltype falls back to o's runtime type, but Deserialize has no such
                    // fallback, so the reader must name that type itself.
                    SerializeDataXML(s, o, xmltype ?? o.GetType());
                    break;
                case SerializationMode.DataContractXML:
                    new DataContractSerializer(xmltype ?? o.GetType()).WriteObject(s, o);
                    break;
                case SerializationMode.Json:
                    // Json.NET default settings; the bytes are UTF-8 with no byte order mark.
                    byte[] json = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(o));
                    s.Write(json, 0, json.Length);
                    break;
                case SerializationMode.None:
                    // In None mode, o must be a byte[]; any other type throws
                    // InvalidCastException.
                    byte[] raw = (byte[])o;
                    s.Write(raw, 0, raw.Length);
                    break;
            }
        }

        /// <summary>
        /// Text modes give a string, None gives the bytes themselves; Json gives an object of
        /// xmltype, or a JToken when xmltype is null.
        /// </summary>
        public object Deserialize(byte[] bytes, SerializationMode mode, Type xmltype)
        {
            Encoding encoding = GetEncoding(mode);
            // GetString keeps a leading byte order mark as a U+FEFF character in the result.
            if (encoding != null)
                return encoding.GetString(bytes);
            // Each case produces its result before the using block disposes the stream.
            using (MemoryStream s = new MemoryStream(bytes))
            {
                switch (mode)
                {
                    case SerializationMode.Binary:
                        return DeserializeDataBinary(s);
                    case SerializationMode.XML:
                        // xmltype must not be null here or for DataContractXML, unlike in
                        // Serialize.
                        return DeserializeDataXML(s, xmltype);
                    case SerializationMode.DataContractXML:
                        return new DataContractSerializer(xmltype).ReadObject(s);
                    case SerializationMode.Json:
                        String json = Encoding.UTF8.GetString(bytes);
                        // With a null xmltype, the bytes of {"a":1} come back as a JObject.
                        return xmltype == null ? JsonConvert.DeserializeObject(json) : JsonConvert.DeserializeObject(json, xmltype);
                    default:
                        // None, and any mode without a case, returns the input array itself.
                        return bytes;
                }
            }
        }

        /// <summary>
        /// Null means the mode is not a text mode.
        /// </summary>
        private static Encoding GetEncoding(SerializationMode mode)
        {
            switch (mode)
            {
                case SerializationMode.ASCII: return Encoding.ASCII;
                case SerializationMode.UTF8: return Encoding.UTF8;
                case SerializationMode.UTF7: return Encoding.UTF7;
                case SerializationMode.UTF32: return Encoding.UTF32;
                case SerializationMode.Unicode: return Encoding.Unicode;
                case SerializationMode.BigEndianUnicode: return Encoding.BigEndianUnicode;
                default: return null;
            }
        }
        #endregion Modes
    }
}
