namespace Garvotix.Logging
{
    /// <summary>
    /// Delegate for when a new LogFile is set
    /// </summary>
    /// <param name="filename"></param>
    public delegate void NewLogFileDelegate(string filename);
}
