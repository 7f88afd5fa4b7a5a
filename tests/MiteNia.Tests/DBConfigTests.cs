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
        internal static void Execute(string sql)
        {
            using (SqlConnection connection = DBConfig.GetSqlConnection("Master"))
            {
                connection.Open();
                new SqlCommand(sql, connection).ExecuteNonQuery();
            }
        }

        internal static string ConnectionString(string database)
        {
            return ConfigurationManager.ConnectionStrings["Master"].ConnectionString + ";Database=" + database;
        }

        internal static T[] Query<T>(string database, string sql, CommandType commandType = CommandType.StoredProcedure)
        {
            using (SqlConnection connection = new SqlConnection(ConnectionString(database)))
                return connection.Query<T>(sql, commandType: commandType).ToArray();
        }

        [Fact]
        public void CheckDatabaseExists_tells_an_existing_database_from_an_absent_one()
        {
            Assert.True(DBConfig.CheckDatabaseExists("mysql"));
            Assert.False(DBConfig.CheckDatabaseExists("sqlt_absent"));
        }

        [Fact]
        public void RestoreDatabase_brings_back_what_BackupDatabase_saved_after_a_safety_backup()
        {
            Execute("DROP DATABASE IF EXISTS sqlt_restore; CREATE DATABASE sqlt_restore; " +
                "CREATE TABLE sqlt_restore.item (Id CHAR(36) PRIMARY KEY, Name VARCHAR(50), Amount DECIMAL(18,3), Day DATETIME); " +
                "INSERT INTO sqlt_restore.item VALUES ('6f9619ff-8b86-d011-b42d-00cf4fc964ff', 'Siège', 12.5, '2024-03-01'); " +
                "CREATE PROCEDURE sqlt_restore.item_sel() BEGIN SELECT i.Name FROM item i WHERE i.Amount = 12.5; END");
            string file = Path.Combine(Path.GetTempPath(), "sqlt_restore.bak");
            string safetyFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Mitenia", "Backup");
            foreach (string old in Directory.Exists(safetyFolder) ? Directory.GetFiles(safetyFolder, "sqlt_restore_*.bak") : new string[0])
                File.Delete(old);

            DBConfig.BackupDatabase(file, "sqlt_restore");
            Execute("DELETE FROM sqlt_restore.item; DROP PROCEDURE sqlt_restore.item_sel");
            DBConfig.RestoreDatabase(file, "sqlt_restore");

            Assert.Equal(new[] { "Siège" }, Query<string>("sqlt_restore", "item_sel"));
            Assert.Single(Directory.GetFiles(safetyFolder, "sqlt_restore_*.bak"));
        }

        [Fact]
        public void CreateAndRestoreDatabase_replaces_the_database_by_its_bak_beside_the_assembly()
        {
            Directory.CreateDirectory(Path.Combine(AppContext.BaseDirectory, "BackUp"));
            File.WriteAllText(Path.Combine(AppContext.BaseDirectory, "BackUp", "sqlt_create.bak"),
                "CREATE TABLE folder (Id INT AUTO_INCREMENT PRIMARY KEY, Name VARCHAR(50));\n" +
                "INSERT INTO folder (Name) VALUES ('Siège');\n" +
                "DELIMITER $$\n" +
                "CREATE PROCEDURE folder_sel()\nBEGIN\n  SELECT f.Name FROM folder f;\nEND$$\n" +
                "DELIMITER ;\n");
            Execute("DROP DATABASE IF EXISTS sqlt_create; CREATE DATABASE sqlt_create; CREATE TABLE sqlt_create.stale (Id INT)");

            DBConfig.CreateAndRestoreDatabase("sqlt_create");

            Assert.Equal(new[] { "Siège" }, Query<string>("sqlt_create", "folder_sel"));
            Assert.Empty(Query<string>("sqlt_create", "SELECT TABLE_NAME FROM information_schema.TABLES WHERE TABLE_SCHEMA = 'sqlt_create' AND TABLE_NAME = 'stale'", CommandType.Text));
        }

        [Fact]
        public void UpdateSchema_runs_each_GO_batch()
        {
            Execute("DROP DATABASE IF EXISTS sqlt_schema; CREATE DATABASE sqlt_schema");

            DBConfig.UpdateSchema("sqlt_schema",
                "CREATE TABLE tag (Id INT PRIMARY KEY, Name VARCHAR(20))\nGO\n" +
                "INSERT INTO tag VALUES (1, 'a'), (2, 'b')\n go \n" +
                "CREATE PROCEDURE tag_count() BEGIN SELECT COUNT(*) FROM tag; END\nGO\n");

            Assert.Equal(new[] { 2L }, Query<long>("sqlt_schema", "tag_count"));
        }

        [Fact]
        public void UpdateSchema_whose_second_batch_fails_leaves_nothing_applied()
        {
            Execute("DROP DATABASE IF EXISTS sqlt_schema_fail; CREATE DATABASE sqlt_schema_fail; " +
                "CREATE TABLE sqlt_schema_fail.tag (Id INT PRIMARY KEY); INSERT INTO sqlt_schema_fail.tag VALUES (1); " +
                "CREATE PROCEDURE sqlt_schema_fail.tag_count() SELECT COUNT(*) FROM information_schema.TABLES t WHERE t.TABLE_SCHEMA = 'sqlt_schema_fail' UNION ALL SELECT COUNT(*) FROM tag");

            Assert.Throws<SqlException>(() => DBConfig.UpdateSchema("sqlt_schema_fail",
                "CREATE TABLE added (Id INT);\nINSERT INTO tag VALUES (2);\nGO\nINSERT INTO missing VALUES (1)\nGO\n"));

            // Still one table (no "added") and one row.
            Assert.Equal(new[] { 1L, 1L }, Query<long>("sqlt_schema_fail", "tag_count"));
        }
    }
}
