// Stands in for System.Data.SqlClient.SqlCommand (SQL Server): text and stored-procedure commands run by
// MySqlConnector on MariaDB. Stored procedures are called by name as they are; a DataTable parameter
// value (a table-valued parameter) goes as JSON text; the SQL Server statements DBConfig sends are
// carried out as their MariaDB equivalents (SqlServerStatements); errors surface as SqlException.
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using MySqlConnector;

namespace System.Data.SqlClient
{
    public sealed class SqlCommand : DbCommand
    {
        private static readonly ConcurrentDictionary<string, List<string>> s_declaredParameters = new ConcurrentDictionary<string, List<string>>();
        private readonly MySqlCommand m_command = new MySqlCommand();
        private SqlConnection m_connection;

        public SqlCommand(string cmdText, SqlConnection connection)
        {
            CommandText = cmdText;
            Connection = connection;
        }

        public new MySqlParameterCollection Parameters => m_command.Parameters;

        public new SqlConnection Connection
        {
            get { return m_connection; }
            set { m_connection = value; m_command.Connection = value?.Inner; }
        }

        public override string CommandText
        {
            get { return m_command.CommandText; }
            set { m_command.CommandText = value; }
        }

        public override int CommandTimeout
        {
            get { return m_command.CommandTimeout; }
            set { m_command.CommandTimeout = value; }
        }

        public override CommandType CommandType
        {
            get { return m_command.CommandType; }
            set { m_command.CommandType = value; }
        }

        public override bool DesignTimeVisible { get; set; }

        public override UpdateRowSource UpdatedRowSource
        {
            get { return m_command.UpdatedRowSource; }
            set { m_command.UpdatedRowSource = value; }
        }

        protected override DbConnection DbConnection
        {
            get { return Connection; }
            set { Connection = (SqlConnection)value; }
        }

        protected override DbParameterCollection DbParameterCollection => m_command.Parameters;

        protected override DbTransaction DbTransaction
        {
            get { return m_command.Transaction; }
            set { m_command.Transaction = (MySqlTransaction)value; }
        }

        public override void Cancel() => m_command.Cancel();

        public override void Prepare() => m_command.Prepare();

        protected override DbParameter CreateDbParameter() => m_command.CreateParameter();

        public override int ExecuteNonQuery() => CarriedOut() ? -1 : SqlException.Run(() => m_command.ExecuteNonQuery());

        public override object ExecuteScalar() => CarriedOut() ? null : SqlException.Run(() => m_command.ExecuteScalar());

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            CarriedOut(false);
            return new SqlDataReader(SqlException.Run(() => m_command.ExecuteReader(behavior)));
        }

        public override Task<int> ExecuteNonQueryAsync(CancellationToken cancellationToken) =>
            CarriedOut() ? Task.FromResult(-1) : SqlException.RunAsync(() => m_command.ExecuteNonQueryAsync(cancellationToken));

        public override Task<object> ExecuteScalarAsync(CancellationToken cancellationToken) =>
            CarriedOut() ? Task.FromResult<object>(null) : SqlException.RunAsync(() => m_command.ExecuteScalarAsync(cancellationToken));

        protected override async Task<DbDataReader> ExecuteDbDataReaderAsync(CommandBehavior behavior, CancellationToken cancellationToken)
        {
            CarriedOut(false);
            return new SqlDataReader(await SqlException.RunAsync(() => m_command.ExecuteReaderAsync(behavior, cancellationToken)).ConfigureAwait(false));
        }

        /// <summary>
        /// Readies the command for MariaDB: table-valued parameters become JSON text, and a text command
        /// goes through SqlServerStatements. True when that carried the statement out itself, which only
        /// ExecuteNonQuery and ExecuteScalar let it do (DBConfig sends RESTORE and BACKUP through them).
        /// </summary>
        private bool CarriedOut(bool carryOut = true)
        {
            foreach (MySqlParameter parameter in m_command.Parameters)
            {
                if (parameter.Value is DataTable table)
                    parameter.Value = ToJson(table);
            }
            if (CommandType == CommandType.StoredProcedure)
            {
                // SQL Server procedures default their parameters with "= NULL"; MariaDB's can't, so a
                // declared parameter the caller doesn't send goes as NULL.
                foreach (string name in SqlException.Run(DeclaredParameters))
                {
                    if (!m_command.Parameters.Contains(name))
                        m_command.Parameters.AddWithValue(name, DBNull.Value);
                }
            }
            return CommandType == CommandType.Text && SqlException.Run(() => SqlServerStatements.CarryOut(this, carryOut));
        }

        /// <summary>
        /// The IN parameters the procedure declares, read once per database and procedure.
        /// </summary>
        private List<string> DeclaredParameters()
        {
            string key = m_command.Connection.Database + "." + CommandText;
            if (s_declaredParameters.TryGetValue(key, out List<string> names))
                return names;

            names = new List<string>();
            using (var command = new MySqlCommand("SELECT PARAMETER_NAME FROM information_schema.PARAMETERS WHERE SPECIFIC_SCHEMA = DATABASE() AND SPECIFIC_NAME = @name AND PARAMETER_MODE = 'IN'", m_command.Connection, m_command.Transaction))
            {
                command.Parameters.AddWithValue("@name", CommandText);
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                        names.Add(reader.GetString(0));
                }
            }
            if (names.Count > 0)
                s_declaredParameters[key] = names;
            return names;
        }

        /// <summary>
        /// A table as a JSON array of objects, one per row, keyed by column name; the procedure reads it
        /// with JSON_TABLE(param, '$[*]' COLUMNS (Id CHAR(36) PATH '$.Id')).
        /// </summary>
        private static string ToJson(DataTable table)
        {
            return JsonSerializer.Serialize(table.Rows.Cast<DataRow>().Select(row => table.Columns.Cast<DataColumn>()
                .ToDictionary(column => column.ColumnName, column => row.IsNull(column) ? null : row[column])));
        }
    }
}
