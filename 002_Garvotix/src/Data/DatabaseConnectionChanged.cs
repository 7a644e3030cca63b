using System.Data;

namespace Garvotix.Data
{
    /// <summary>
    /// Delegate for when the Database Connection changed
    /// </summary>
    /// <param name="db"></param>
    /// <param name="State"></param>
    public delegate void DataBaseConnectionChanged(DataBase db, ConnectionState State);
}
