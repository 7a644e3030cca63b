/*
 * Base for objects stored as UTF-8 XML through Serializer. Load rebuilds a T using the extra types
 * a fresh T declares. Save and Load both send failures to ExceptionHandler instead of throwing,
 * and a failed or empty load returns a new instance from Create, which runs Init.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Xml.Serialization;
using Garvotix.Exceptions;
using Garvotix.Serializing;
using System.ComponentModel;

namespace Garvotix
{
    [Serializable()]
    public class XmlSerializable : ObservableObject
    {
        #region Properties
        /// <summary>
        /// Types handed to the serializer along with the object's own type; the list itself is left
        /// out of the XML and hidden from property grids.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public List<Type> XmlExtraTypes
        {
            get;
            set;
        }
        #endregion Properties

        #region Constructors

        public XmlSerializable()
        {
            XmlExtraTypes = new List<Type>();
        }

        public virtual void Init() { }

        /// <summary>
        /// Save xml to path
        /// </summary>
        public virtual void Save(String path)
        {
            // Serialized into memory first, so a failed save leaves an existing file as it was.
            // Errors go to ExceptionHandler, as in Save(stream).
            Serializer serializer = new Serializer();
            try
            {
                using (MemoryStream stream = new MemoryStream())
                {
                    serializer.SerializeDataXML(stream, this, this.GetType(), XmlExtraTypes, Encoding.UTF8);
                    File.WriteAllBytes(path, stream.ToArray());
                }
            }
            catch (System.Exception e) { ExceptionHandler.HandleException(e, "Save Xml", this); }
        }

        public virtual void Save(Stream s)
        {
            Serializer serializer = new Serializer();
            try
            {
                serializer.SerializeDataXML(s, this, this.GetType(), XmlExtraTypes, Encoding.UTF8);
            }
            catch (System.Exception e) { ExceptionHandler.HandleException(e, "Save Xml", this); }
        }

        /// <summary>
        /// Load form path
        /// </summary>
        public static T Load<T>(Stream s)
        {
            Serializer serializer = new Serializer();
            try
            {
                // A throwaway T is built only to read the XmlExtraTypes its constructor fills; T
                // must derive from XmlSerializable and have a parameterless constructor, otherwise
                // the exception lands in the catch below.
                XmlSerializable instance = (XmlSerializable)Activator.CreateInstance(typeof(T));
                T loaded = (T)serializer.DeserializeDataXML(s, typeof(T), instance.XmlExtraTypes, Encoding.UTF8);
                // A null result gives a fresh instance, so this path does not hand null back to
                // the caller.
                if (loaded != null)
                    return loaded;
                else
                    return Create<T>();
            }
            catch (System.Exception e)
            {
                ExceptionHandler.HandleException(e, "Load Xml");
                return Create<T>();
            }
        }

        public static T Load<T>(String path)
        {
            try
            {
                // Load<T>(Stream) handles its own errors, so this catch sees mainly failures to
                // open the file, such as a missing path.
                using (FileStream stream = new FileStream(path, FileMode.Open))
                {
                    return Load<T>(stream);
                }
            }
            catch (System.Exception e)
            {
                ExceptionHandler.HandleException(e, "Load Xml");
                return Create<T>();
            }
        }
        #endregion Methods

        #region Methods

        public static T Create<T>()
        {
            object instance = Activator.CreateInstance(typeof(T));
            // Invokes the public Init by name with no arguments, so subclasses that override Init
            // set up their state before the object is returned.
            instance.GetType().GetMethod("Init").Invoke(instance, null);
            return (T)instance;
        }
        #endregion Methods
    }
}
