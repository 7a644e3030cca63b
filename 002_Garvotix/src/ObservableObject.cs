using System;
using System.Diagnostics;
using System.Windows.Threading;
using System.ComponentModel;
using System.Threading;

namespace Garvotix
{
    /// <summary>
    /// Only the event field is excluded from serialization, so subscribers are not serialized with
    /// the object.
    /// </summary>
    [Serializable()]
    public abstract class ObservableObject : INotifyPropertyChanged
    {
        #region Debugging Aides

        /// <summary>
        /// Warns the developer if this object does not have
        /// a public property with the specified name. This 
        /// method does not exist in a Release build.
        /// </summary>
        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public virtual void VerifyPropertyName(string propertyName)
        {
            // Verify that the property name matches a real,  
            // public, instance property on this object.
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                string msg = "Invalid property name: " + propertyName;

                // ThrowOnInvalidPropertyName has a private setter and is never set here, so it
                // stays false unless a subclass overrides the getter.
                if (this.ThrowOnInvalidPropertyName)
                    throw new Exception(msg);
                else
                    Debug.Fail(msg);
            }
        }

        /// <summary>
        /// Returns whether an exception is thrown, or if a Debug.Fail() is used
        /// when an invalid property name is passed to the VerifyPropertyName method.
        /// The default value is false, but subclasses used by unit tests might 
        /// override this property's getter to return true.
        /// </summary>
        protected virtual bool ThrowOnInvalidPropertyName { get; private set; }

        #endregion // Debugging Aides
        #region Property Changed Notification

        /// <summary>
        /// Verifies the name, then OnPropertyChanged verifies it again. Both checks are dropped
        /// from Release builds because VerifyPropertyName is conditional on DEBUG.
        /// </summary>
        public virtual void RaisePropertyChanged(string propertyName)
        {
            VerifyPropertyName(propertyName);
            OnPropertyChanged(propertyName);
        }

        /// <summary>
        /// Raised when a property on this object has a new value.
        /// </summary>
        [field: NonSerialized()]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises this object's PropertyChanged event.
        /// </summary>
        /// <param name="propertyName">The property that has a new value.</param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            this.VerifyPropertyName(propertyName);
            // Copies the delegate so a handler removed on another thread between the null check
            // and the call cannot leave it null.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }

        protected virtual void OnPropertyChangedDifferentContext(string propertyName)
        {
            this.VerifyPropertyName(propertyName);
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                // Posts the notification to the dispatcher of the calling thread. A thread without
                // one (a worker) raises it at once, because a dispatcher made for it would never
                // run. Subscribers added after this call are not notified, because the delegate
                // was copied before posting.
                Dispatcher dispatcher = Dispatcher.FromThread(Thread.CurrentThread);
                if (dispatcher == null)
                    handler(this, new PropertyChangedEventArgs(propertyName));
                else dispatcher.BeginInvoke(new ThreadStart(() =>
                    {
                        var e = new PropertyChangedEventArgs(propertyName);
                        handler(this, e);
                    }));

            }
        }

        #endregion // Property Changed Notification

       
    }
}
