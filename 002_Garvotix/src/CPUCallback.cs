namespace Garvotix
{
    /// <summary>
    /// Delegate for cpu callback
    /// </summary>
    /// <param name="usage"></param>
    public delegate void CPUCallback(float usage);
}
