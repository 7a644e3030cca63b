/*
 * Internal delegate shapes for ADO.NET work: filling or updating a DataTable or DataSet through a
 * DbDataAdapter, and running a DbCommand as non-query, reader or scalar.
 */
using System.Data;
using System.Data.Common;

namespace Garvotix.Data
{
    internal delegate int FillDataTableDelegate(DbDataAdapter da, DataTable dt);
    internal delegate int FillDataSetDelegate(DbDataAdapter da, DataSet ds);
    internal delegate int UpdateDataTableDelegate(DbDataAdapter da, DataTable dt);
    internal delegate int UpdateDataSetDelegate(DbDataAdapter da, DataSet ds);
    internal delegate int ExecuteNonQueryDelegate(DbCommand cmd);
    internal delegate DbDataReader ExecuteReaderDelegate(DbCommand cmd);
    internal delegate object ExecuteScalarDelegate(DbCommand cmd);   
}
