using System;

namespace Garvotix
{
    /// <summary>
    /// Exception when timer couldnt get started
    /// </summary>
    public class TimerStartException : ApplicationException
    {
        /// <summary>
        /// Derives from ApplicationException, so handlers that catch that type also catch this one.
        /// </summary>
        public TimerStartException(string message)
            : base(message)
        {

        }
    }
}
