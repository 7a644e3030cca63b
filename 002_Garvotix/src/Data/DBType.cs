using System;

namespace Garvotix.Data
{
    /// <summary>
    /// Provides all supporter db types
    /// </summary>
    [Serializable]
    public enum DBType
    {
        /// <summary>
        /// ODBC
        /// </summary>
        Odbc,
        /// <summary>
        /// OLEDB
        /// </summary>
        OleDb,
        /// <summary>
        /// ODAC
        /// </summary>
        Oracle,
        /// <summary>
        /// MSSQL
        /// </summary>
        MSSQL,
        /// <summary>
        /// MS SQL CE
        /// </summary>
        MSSQLCE35,

        /// <summary>
        /// MS SQL CE
        /// </summary>
        MSSQLCE40,
        /// <summary>
        /// MySQL
        /// </summary>
        MySQL
    }
}
