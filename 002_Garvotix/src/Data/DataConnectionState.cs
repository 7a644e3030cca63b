namespace Garvotix.Data
{
    public enum DataConnectionState
    {
        /// <summary>
        /// AllConnected and NoneConnected share value 0, so the two compare equal.
        /// </summary>
        AllConnected = 0,
        SomeConnected = 1,
        NoneConnected = 0
    }
}
