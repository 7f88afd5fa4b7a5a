// Stands in for System.Data.SqlClient.SqlBulkCopy: writes a DataTable's rows into a MariaDB table with
// batched INSERT statements (BatchSize rows each), columns mapped by name.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace System.Data.SqlClient
{
    public sealed class SqlBulkCopy : IDisposable
    {
        private readonly SqlConnection m_connection;

        public SqlBulkCopy(SqlConnection connection)
        {
            m_connection = connection;
        }

        public int BatchSize { get; set; }

        public string DestinationTableName { get; set; }

        /// <summary>Seconds; 0 means no limit.</summary>
        public int BulkCopyTimeout { get; set; } = 30;

        public SqlBulkCopyColumnMappingCollection ColumnMappings { get; } = new SqlBulkCopyColumnMappingCollection();

        public async Task WriteToServerAsync(DataTable table)
        {
            // With no mappings added, this stub sends each source column to the destination column
            // of the same name, while the real SqlBulkCopy maps unmapped columns by ordinal
            // position.
            List<KeyValuePair<string, string>> mappings = ColumnMappings.Count > 0 ? ColumnMappings.ToList()
                : table.Columns.Cast<DataColumn>().Select(c => new KeyValuePair<string, string>(c.ColumnName, c.ColumnName)).ToList();
            string columns = string.Join(", ", mappings.Select(m => Quote(m.Value)));
            int batchSize = BatchSize > 0 ? BatchSize : Math.Max(table.Rows.Count, 1);
            for (int start = 0; start < table.Rows.Count; start += batchSize)
            {
                using (SqlCommand command = new SqlCommand(null, m_connection) { CommandTimeout = BulkCopyTimeout })
                {
                    List<string> rows = new List<string>();
                    for (int row = start; row < Math.Min(start + batchSize, table.Rows.Count); row++)
                    {
                        List<string> values = new List<string>();
                        foreach (KeyValuePair<string, string> mapping in mappings)
                        {
                            string parameter = "@p" + row + "_" + values.Count;
                            command.Parameters.AddWithValue(parameter, table.Rows[row][mapping.Key]);
                            values.Add(parameter);
                        }
                        rows.Add("(" + string.Join(", ", values) + ")");
                    }
                    command.CommandText = "INSERT INTO " + Quote(DestinationTableName) + " (" + columns + ") VALUES " + string.Join(", ", rows);
                    await command.ExecuteNonQueryAsync().ConfigureAwait(false);
                }
            }
        }

        public void Dispose()
        {
        }

        private static string Quote(string name) => "`" + name.Replace("`", "``") + "`";
    }

    /// <summary>Source column name to destination column name, in the order added.</summary>
    public sealed class SqlBulkCopyColumnMappingCollection : List<KeyValuePair<string, string>>
    {
        public void Add(string sourceColumn, string destinationColumn) => Add(new KeyValuePair<string, string>(sourceColumn, destinationColumn));
    }
}
