/*
 * Runs DBConfig's backup, restore and batched schema update against real databases. Each test
 * builds its database with raw SQL over the Master connection, calls DBConfig, then reads the
 * result back through a stored procedure called with Dapper, so both data and routines must
 * survive.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using Dapper;
using MiteNia.Common.Configuration;
using Xunit;

namespace MiteNia.Tests
{
    /// <summary>
    /// DBConfig's database jobs as the data layers call them, against MariaDB through the SqlClient
    /// stand-in. Each test has its own sqlt_ database.
    /// </summary>
    public class DBConfigTests
    {
        /// <summary>
        /// Sends the whole string as one command, so callers pass several semicolon-separated
        /// statements at once.
        /// </summary>
        private static void Execute(string sql)
        {
            using (SqlConnection connection = DBConfig.GetSqlConnection("Master"))
            {
                connection.Open();
                new SqlCommand(sql, connection).ExecuteNonQuery();
            }
        }

        private static string ConnectionString(string database)
        {
            // Appending Database= makes the test database the default one, so Query can call
            // procedures without a schema prefix.
            return ConfigurationManager.ConnectionStrings["Master"].ConnectionString + ";Database=" + database;
        }

        private static T[] Query<T>(string database, string procedure)
        {
            using (SqlConnection connection = new SqlConnection(ConnectionString(database)))
                return connection.Query<T>(procedure, commandType: CommandType.StoredProcedure).ToArray();
        }

        [Fact]
        public void RestoreDatabase_brings_back_what_BackupDatabase_saved_after_a_safety_backup()
        {
            // The row holds an accented name, a decimal and a date, and the procedure filters on
            // the decimal, so the restore has to keep text, numbers and routines.
            Execute("DROP DATABASE IF EXISTS sqlt_restore; CREATE DATABASE sqlt_restore; " +
                "CREATE TABLE sqlt_restore.item (Id CHAR(36) PRIMARY KEY, Name VARCHAR(50), Amount DECIMAL(18,3), Day DATETIME); " +
                "INSERT INTO sqlt_restore.item VALUES ('6f9619ff-8b86-d011-b42d-00cf4fc964ff', 'Siège', 12.5, '2024-03-01'); " +
                "CREATE PROCEDURE sqlt_restore.item_sel() BEGIN SELECT i.Name FROM item i WHERE i.Amount = 12.5; END");
            string file = Path.Combine(Path.GetTempPath(), "sqlt_restore.bak");
            string safetyFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Mitenia", "Backup");
            // Earlier safety copies are deleted so that the single file asserted at the end is the
            // one this RestoreDatabase call made.
            foreach (string old in Directory.Exists(safetyFolder) ? Directory.GetFiles(safetyFolder, "sqlt_restore_*.bak") : new string[0])
                File.Delete(old);

            DBConfig.BackupDatabase(file, "sqlt_restore");
            // With the row deleted and the procedure dropped, the query below can only return the
            // name if the restore brought both back.
            Execute("DELETE FROM sqlt_restore.item; DROP PROCEDURE sqlt_restore.item_sel");
            DBConfig.RestoreDatabase(file, "sqlt_restore");

            Assert.Equal(new[] { "Siège" }, Query<string>("sqlt_restore", "item_sel"));
            Assert.Single(Directory.GetFiles(safetyFolder, "sqlt_restore_*.bak"));
        }

        [Fact]
        public void UpdateSchema_whose_second_batch_fails_leaves_nothing_applied()
        {
            // tag_count gives two rows: the number of tables in the schema and the number of rows
            // in tag, both 1 at the start.
            Execute("DROP DATABASE IF EXISTS sqlt_schema_fail; CREATE DATABASE sqlt_schema_fail; " +
                "CREATE TABLE sqlt_schema_fail.tag (Id INT PRIMARY KEY); INSERT INTO sqlt_schema_fail.tag VALUES (1); " +
                "CREATE PROCEDURE sqlt_schema_fail.tag_count() SELECT COUNT(*) FROM information_schema.TABLES t WHERE t.TABLE_SCHEMA = 'sqlt_schema_fail' UNION ALL SELECT COUNT(*) FROM tag");

            // GO lines split the script into two batches: the first creates added and inserts tag
            // 2, the second inserts into a table that does not exist and throws.
            Assert.Throws<SqlException>(() => DBConfig.UpdateSchema("sqlt_schema_fail",
                "CREATE TABLE added (Id INT);\nINSERT INTO tag VALUES (2);\nGO\nINSERT INTO missing VALUES (1)\nGO\n"));

            // Still one table (no "added") and one row.
            Assert.Equal(new[] { 1L, 1L }, Query<long>("sqlt_schema_fail", "tag_count"));
        }
    }
}
