// Stands in for System.Data.SqlClient.SqlException (SQL Server's error): here it carries a MariaDB error
// (MySqlConnector's MySqlException) or a backup file that can't be read or written, so that the
// data layers' catch (SqlException) blocks run.
using System.Data.Common;
using System.IO;
using System.Threading.Tasks;
using MySqlConnector;

namespace System.Data.SqlClient
{
    public sealed class SqlException : DbException
    {
        internal SqlException(Exception inner) : base(inner.Message, inner)
        {
        }

        internal static T Run<T>(Func<T> action)
        {
            try
            {
                return action();
            }
            catch (Exception e) when (e is MySqlException || e is IOException || e is UnauthorizedAccessException)
            {
                throw new SqlException(e);
            }
        }

        internal static async Task<T> RunAsync<T>(Func<Task<T>> action)
        {
            try
            {
                return await action().ConfigureAwait(false);
            }
            catch (MySqlException e)
            {
                throw new SqlException(e);
            }
        }
    }
}
