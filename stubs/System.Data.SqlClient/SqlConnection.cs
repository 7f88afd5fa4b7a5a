// Stands in for System.Data.SqlClient.SqlConnection (SQL Server): a connection to MariaDB through
// MySqlConnector's MySqlConnection.
using System.Collections.Concurrent;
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
    /// That transaction lives on one session, which MySqlConnector hands from one connection to the next
    /// once the first is closed; so the connections a scope opens together (SQL Server enlists them all)
    /// take turns, one at a time per transaction (after the connection timeout, MySqlConnector refuses it).
    /// </summary>
    public sealed class SqlConnection : DbConnection
    {
        internal MySqlConnection Inner { get; }

        /// <summary>The full connection string, password included, for the stand-in's own connections.</summary>
        internal string Settings { get; }

        /// <summary>The ambient transaction the connection enlisted in when it opened, if any.</summary>
        internal Transaction EnlistedIn { get; private set; }

        private static readonly ConcurrentDictionary<Transaction, SemaphoreSlim> s_turns = new ConcurrentDictionary<Transaction, SemaphoreSlim>();

        /// <summary>The turn this connection holds in its transaction while open.</summary>
        private SemaphoreSlim m_turn;

        private static SemaphoreSlim Turn(Transaction transaction) => transaction == null ? null : s_turns.GetOrAdd(transaction, t =>
        {
            t.TransactionCompleted += (sender, e) => s_turns.TryRemove(t, out _);
            return new SemaphoreSlim(1, 1);
        });

        private void Leave()
        {
            m_turn?.Release();
            m_turn = null;
        }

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
            SemaphoreSlim turn = Turn(Transaction.Current);
            m_turn = turn != null && turn.Wait(TimeSpan.FromSeconds(Inner.ConnectionTimeout)) ? turn : null;
            try { SqlException.Run(() => { Inner.Open(); return 0; }); }
            catch { Leave(); throw; }
            EnlistedIn = Transaction.Current;
        }

        public override async Task OpenAsync(CancellationToken cancellationToken)
        {
            SemaphoreSlim turn = Turn(Transaction.Current);
            m_turn = turn != null && await turn.WaitAsync(TimeSpan.FromSeconds(Inner.ConnectionTimeout), cancellationToken).ConfigureAwait(false) ? turn : null;
            try { await SqlException.RunAsync(async () => { await Inner.OpenAsync(cancellationToken).ConfigureAwait(false); return 0; }).ConfigureAwait(false); }
            catch { Leave(); throw; }
            EnlistedIn = Transaction.Current;
        }

        public override void Close()
        {
            Inner.Close();
            EnlistedIn = null;
            Leave();
        }

        public override void ChangeDatabase(string databaseName) => Inner.ChangeDatabase(databaseName);

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) => Inner.BeginTransaction(isolationLevel);

        protected override DbCommand CreateDbCommand() => new SqlCommand(null, this);

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Inner.Dispose();
                Leave();
            }
            base.Dispose(disposing);
        }
    }
}
