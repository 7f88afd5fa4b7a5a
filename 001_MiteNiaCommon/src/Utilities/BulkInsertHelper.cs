/*
 * Bulk-loads a sequence of objects into an SQL Server table. It first converts the objects with
 * ToDataTable, then opens the connection, so it must not already be open. Columns are mapped by
 * identical name and rows are sent in batches of 100 with no timeout.
 */
using System.Data.SqlClient;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Data;

namespace MiteNia.Common.Utilities
{
    public static class BulkInsertHelper
    {
        public static async Task BulkInsert<T>(this SqlConnection db, IEnumerable<T> data, string tableName)
        {
            DataTable dt = ObjectToDataTableConverter.ToDataTable(data);
            db.Open();
            using (SqlBulkCopy bulkCopy = new SqlBulkCopy(db))
            {
                bulkCopy.BatchSize = 100;
                bulkCopy.DestinationTableName = tableName;
                bulkCopy.BulkCopyTimeout = 0;
                foreach (DataColumn dc in dt.Columns)
                {
                    bulkCopy.ColumnMappings.Add(dc.ColumnName, dc.ColumnName);
                }
                await bulkCopy.WriteToServerAsync(dt);

            }
        }

    }
}
