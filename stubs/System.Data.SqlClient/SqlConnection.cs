// Stands in for System.Data.SqlClient.SqlConnection (SQL Server): a connection to MariaDB through
// MySqlConnector's MySqlConnection.
using System.Data.Common;
using System.Threading;
using System.Threading.Tasks;
using System.Transactions;
using MySqlConnector;

namespace System.Data.SqlClient
{
    /// <summary>
    /// Takes MySqlConnector's connection string (Server, Port, Database, User ID, Password; SQL Server's
    /// Data Source and Initial Catalog are read as Server and Database). Opened inside a TransactionScope
    /// it enlists in it as MySqlConnector does, with a plain (not XA) transaction, so that DDL can run.
    /// </summary>
    public sealed class SqlConnection : DbConnection
    {
        internal MySqlConnection Inner { get; }

        /// <summary>The full connection string, password included, for the stand-in's own connections.</summary>
        internal string Settings { get; }

        /// <summary>The ambient transaction the connection enlisted in when it opened, if any.</summary>
        internal Transaction EnlistedIn { get; private set; }

        public SqlConnection(string connectionString)
        {
            if (!string.IsNullOrEmpty(connectionString))
                Settings = new MySqlConnectionStringBuilder(connectionString) { UseXaTransactions = false, AllowUserVariables = true }.ConnectionString;
            Inner = new MySqlConnection(Settings);
        }

        public override string ConnectionString
        {
            get { return Inner.ConnectionString; }
            set { throw new NotSupportedException(); }
        }

        public override string Database => Inner.Database;

        public override string DataSource => Inner.DataSource;

        public override string ServerVersion => Inner.ServerVersion;

        public override ConnectionState State => Inner.State;

        public override void Open()
        {
            SqlException.Run(() => { Inner.Open(); return 0; });
            EnlistedIn = Transaction.Current;
        }

        public override async Task OpenAsync(CancellationToken cancellationToken)
        {
            await SqlException.RunAsync(async () => { await Inner.OpenAsync(cancellationToken).ConfigureAwait(false); return 0; }).ConfigureAwait(false);
            EnlistedIn = Transaction.Current;
        }

        public override void Close()
        {
            Inner.Close();
            EnlistedIn = null;
        }

        public override void ChangeDatabase(string databaseName) => Inner.ChangeDatabase(databaseName);

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) => Inner.BeginTransaction(isolationLevel);

        protected override DbCommand CreateDbCommand() => new SqlCommand(null, this);

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Inner.Dispose();
            base.Dispose(disposing);
        }
    }
}
