/*
 * Base for data entities that report property changes to two kinds of listeners and expose an
 * IDataErrorInfo surface. Subclasses call Notify from their setters; the extended event also
 * carries the old and new values when the caller supplies them.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations.Schema;
using System.Xml.Serialization;

namespace Garvotix
{
    public abstract class EntityBase : INotifyPropertyChanged, IDataErrorInfo
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public event ExtendedPropertyChangedEventHandler ExtendedPropertyChanged;

        /// <summary>
        /// Raises the extended event first, with null old and new values, then the plain event.
        /// </summary>
        protected void Notify(String propertyname)
        {
            // Extended
            if (ExtendedPropertyChanged != null) 
                ExtendedPropertyChanged(this, new PropertyChangedEventArgs(propertyname), null, null);
            
            // Simple
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyname));
        }

        protected void Notify(String propertyname, Object oldvalue, Object newvalue)
        {
            // Extended
            if (ExtendedPropertyChanged != null) 
                ExtendedPropertyChanged(this, new PropertyChangedEventArgs(propertyname), oldvalue, newvalue);

            // Simple
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyname));
        }

        /// <summary>
        /// Returns an empty string unless overridden, so binding sees no object-level error; it is
        /// hidden from property grids, mapping and XML.
        /// </summary>
        [Browsable(false)]
        [NotMapped]
        [XmlIgnore()]
        public virtual String Error
        {
            get { return ""; }
        }

        [Browsable(false)]
        [NotMapped]
        [XmlIgnore()]
        public virtual String this[string columnName]
        {
            get { return ""; }
        }

        protected EntityBase()
        { }
       
    }
}
