/*
 * Adapts ExceptionHandler's static Exceptions event into the ILogSource Log event, passing on each
 * exception's level and its info text as the log message.
 */
using System;
using Garvotix.Logging;
using Garvotix.Exceptions;

namespace Garvotix.Exceptions
{
    public class ExceptionHandlerLogSource : ILogSource
    {
        public ExceptionHandlerLogSource()
        {
            // Subscribing to a static event makes ExceptionHandler hold this instance, so it keeps
            // forwarding for as long as it stays subscribed.
            ExceptionHandler.Exceptions += ExceptionHandler_Exceptions;
        }

        void ExceptionHandler_Exceptions(object sender, Garvotix.Exceptions.Exception ex)
        {
            SignalLog(ex.Level, sender, ex.Info, ex);
        }

        #region Methods
        public event LogDelegate Log;
        /// <summary>
        /// Exception here means Garvotix.Exceptions.Exception, the type in this namespace.
        /// </summary>
        void SignalLog(LogLevel level, object sender, String message, Exception ex)
        {
            if (Log == null) return;
            Log(sender, DateTime.Now, level, message, ex);
        }
        #endregion Methods
    }
}
