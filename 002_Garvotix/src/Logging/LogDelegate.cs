using System;

namespace Garvotix.Logging
{    
    /// <summary>
    /// Logs an entry
    /// </summary>    
    public delegate void LogDelegate(object sender, DateTime timestamp, LogLevel level, String info, Garvotix.Exceptions.Exception ex);
}
