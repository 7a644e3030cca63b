using System;
using System.IO;
using Garvotix.Logging;
using Garvotix.Serializing;
using Garvotix.Exceptions;

namespace Garvotix
{
    [Serializable()]
    public class BinarySerializable
    {
        #region Constructors
        public BinarySerializable() { }

        public virtual void Init() { }

        /// <summary>
        /// Save binary data to path
        /// </summary>
        public virtual void Save(String path)
        {
            Serializer serializer = new Serializer();
            try
            {
                // Serialized into memory first, so a failed serialization leaves an existing file
                // as it was. Errors go to ExceptionHandler instead of the caller.
                using (MemoryStream stream = new MemoryStream())
                {
                    serializer.SerializeDataBinary(stream, this);
                    File.WriteAllBytes(path, stream.ToArray());
                }
            }
            catch (System.Exception e) { ExceptionHandler.HandleException(e, "Save Binary", this); }
        }

        /// <summary>
        /// Load form path
        /// </summary>
        public static T Load<T>(String path)
        {
            Serializer serializer = new Serializer();
            try
            {
                using (FileStream stream = new FileStream(path, FileMode.Open))
                {
                    return (T)serializer.DeserializeDataBinary(stream);
                }
            }
            catch (System.Exception e) 
            {
                ExceptionHandler.HandleException(e, "Load Binary"); 
                // Any failure, including a missing file or a stored object of another type, yields
                // a new initialized instance instead of an exception.
                return Create<T>();
            }
        }
        #endregion Methods

        #region Methods
        /// <summary>
        /// Create an instance of the specified class calls the Init() method after creation
        /// to initialize lists etc. for a valid object
        /// </summary>
        public static T Create<T>()
        {
            // T needs a public parameterless constructor and exactly one public method named Init;
            // otherwise this throws.
            object instance = Activator.CreateInstance(typeof(T));
            instance.GetType().GetMethod("Init").Invoke(instance, null);
            return (T)instance;
        }
        #endregion Methods
    }
}
