/*
 * A named, culture-tagged list of key/value text entries that can be written to and read from an
 * XML file and viewed as a dictionary. Entries are added and removed by key, but keys are not
 * checked for uniqueness, which matters when the Dictionary view is built.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Garvotix.Collections;

namespace Garvotix
{
    [Serializable]
    public class Localization : ObservableList<LocalizationEntry>
    {
        #region Properties
        public String Name { get; set; }
        public System.Globalization.CultureInfo Culture { get; set; }
        #endregion Properties

        #region Constructors
        public Localization()
        {
            Culture = System.Globalization.CultureInfo.CurrentCulture;
            Name = "loc";
        }
        #endregion Constructors

        #region Methods
        /// <summary>
        /// FileMode.Create makes a new file or truncates an existing one before writing; stream
        /// errors propagate to the caller.
        /// </summary>
        public void Save(String filename)
        {
            Serializing.Serializer serializer = new Serializing.Serializer();
            using (FileStream stream = new FileStream(filename, FileMode.Create))
            {
                serializer.SerializeDataXML(stream, this, typeof(Localization));
            }
        }

        public static Localization Load(String filename)
        {
            Serializing.Serializer serializer = new Serializing.Serializer();
            using (FileStream stream = new FileStream(filename, FileMode.Open))
            {
                // Yields null if the deserialized object is not a Localization; read errors
                // propagate.
                return serializer.DeserializeDataXML(stream, typeof(Localization)) as Localization;
            }
        }

        public void Add(String key, String value)
        {
            Add(new LocalizationEntry(key, value));
        }

        /// <summary>
        /// Matches keys with ordinal, case-sensitive string equality, so "Title" does not remove
        /// "title".
        /// </summary>
        public void Remove(String key)
        {
            Remove(this.Where(ss=>ss.Key == key));
        }
        #endregion Methods

        #region Properties
        /// <summary>
        /// Returns all properties localization lookup tables as 
        /// dictionaries
        /// </summary>
        public Dictionary<String, String> Dictionary
        {
            get
            {
                // Built anew on every read; two entries with the same key make ToDictionary throw
                // ArgumentException, and a null key throws ArgumentNullException.
                return this.ToDictionary(x => x.Key, y => y.Value);
            }
        }
        #endregion Properties
       
    }
	
    [Serializable]
	public class LocalizationEntry
	{
        #region Properties
        public String Key { get; set; }
        public String Value { get; set; }
        #endregion Properties

        #region Constructors

		public LocalizationEntry()
		{
		}

        public LocalizationEntry(String key, String value)
        {
            Key = key;
            Value = value;
        }

        #endregion Constructors
    }
}
