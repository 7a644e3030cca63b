namespace Garvotix.Logging
{
    /// <summary>
    /// Interface for Log event collection
    /// </summary>
    public interface ILogSource
    {
        /// <summary>
        /// Event for tracing and debugging
        /// </summary>
        event LogDelegate Log;
    }
}
