using System;
using Garvotix.Logging;

namespace Garvotix.Exceptions
{
    /// <summary>
    /// A caught error with the object that reported it, when and how severe; the original error is
    /// the InnerException.
    /// </summary>
    [Serializable]
    public class Exception : System.Exception
    {
        #region Properties
        public object Sender { get; set; }
        public DateTime TimeStamp { get; set; }
        public String Info { get; set; }
        public LogLevel Level { get; set; }
        #endregion Properties

        #region Constructors
        public Exception(object sender, System.Exception exception, String info, LogLevel level)
            : base(info, exception)
        {
            Sender = sender;
            TimeStamp = DateTime.Now;
            Info = info;
            Level = level;
        }
        #endregion Constructors

        #region Methods
        public override string ToString()
        {
            return Info + (InnerException != null ? ": " + InnerException : "");
        }
        #endregion Methods
    }
}
