namespace Garvotix.Logging
{
    /// <summary>
    /// LogLevel enum
    /// </summary>
    public enum LogLevel
    {
        /// <summary>
        /// Informationlevel
        /// </summary>
        Information,
        /// <summary>
        /// Warninglevel
        /// </summary>
        Warning,
        /// <summary>
        /// Errorlevel
        /// </summary>
        Error,
        /// <summary>
        /// Debuglevel
        /// </summary>
        Debug
    }
}
