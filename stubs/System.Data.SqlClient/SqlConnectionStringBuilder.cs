// Stands in for System.Data.SqlClient.SqlConnectionStringBuilder: reads a connection string of the form
// SqlConnection takes here (MySqlConnector's), whose database is the InitialCatalog.
using System.Data.Common;
using MySqlConnector;

namespace System.Data.SqlClient
{
    public sealed class SqlConnectionStringBuilder : DbConnectionStringBuilder
    {
        public SqlConnectionStringBuilder(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public string InitialCatalog
        {
            get { return new MySqlConnectionStringBuilder(ConnectionString).Database; }
        }
    }
}
