using System;

namespace Garvotix.Logging
{    
    /// <summary>
    /// Logs an entry
    /// </summary>    
    public delegate void LogDelegate(DateTime timestamp,LogLevel level,String info);
}
