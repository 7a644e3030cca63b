using System;

namespace Garvotix.Data
{
    /// <summary>
    /// Delegate for when the Command Queue changed size
    /// </summary>
    /// <param name="db"></param>
    /// <param name="queuecount"></param>
    public delegate void DataBaseCommandQueueChanged(DataBase db, int queuecount);
}
