namespace Garvotix.Communication.Mail
{
    /// <summary>
    /// Delegate for the SendCompleted Event
    /// </summary>
    public delegate void SendCompletedDelegate();
}
