/*
 * SQL Server maintenance helpers that work from named connection string entries in the application
 * configuration. Connections go through the entry named Master to check, drop or restore
 * databases, and through a named entry to back up or run schema scripts. RestoreDatabase and
 * UpdateSchema first write a timestamped backup to a folder under the user profile, so a copy of
 * the prior state exists before changes are made. Names and literals spliced into T-SQL pass
 * through QuoteName and QuoteLiteral.
 */
using System;
using System.Data.SqlClient;
using System.Transactions;
using MiteNia.Common.Util;
using System.Text.RegularExpressions;
using System.IO;
using System.Configuration;

namespace MiteNia.Common.Configuration
{
    using Exception = System.Exception;

    public static class DBConfig
    {
        /// <summary>
        /// Takes the name of a configuration entry, not a raw connection string. An unknown name
        /// makes GetConnectionString return null, and this line then throws.
        /// </summary>
        public static SqlConnection GetSqlConnection(string connectionString)
        {
            return new SqlConnection(SMConfigurationManager.GetConnectionString(connectionString).ConnectionString);
        }

        /// <summary>
        /// db_id returns NULL for an unknown name, which arrives as DBNull. Any error while opening
        /// or querying also yields false.
        /// </summary>
        public static bool CheckDatabaseExists(string databaseName)
        {
            using (SqlConnection masterCon = GetSqlConnection("Master"))
            {
                try
                {
                    using (SqlCommand command = new SqlCommand("SELECT db_id(@databaseName)", masterCon))
                    {
                        command.Parameters.AddWithValue("@databaseName", databaseName ?? string.Empty);
                        masterCon.Open();

                        return (command.ExecuteScalar() != DBNull.Value);
                    }
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Backup folder &lt;profile&gt;/Mitenia/Backup, with a trailing separator so file names
        /// can be appended directly.
        /// </summary>
        private static string _basePath
        {
            get {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Mitenia", "Backup") + Path.DirectorySeparatorChar;
            }
        }

        /// <summary>
        /// Replaces the database with the backup &lt;assembly dir&gt;\BackUp\&lt;name&gt;.bak. An
        /// existing copy is forced to single-user, with open transactions rolled back, and dropped.
        /// The backup is then restored, with its logical files &lt;name&gt; and &lt;name&gt;_log
        /// moved to .mdf and .ldf files in the user profile folder, so the backup's logical names
        /// must match these.
        /// </summary>
        public static void CreateAndRestoreDatabase(string databaseName)
        {
            using (SqlConnection masterCon = GetSqlConnection("Master"))
            {
                string dataPath = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
                masterCon.Open();
                string backupFile = Utility.GetAssemblyDirectory() + "\\BackUp\\" + databaseName + ".bak";

                Query(masterCon, "IF EXISTS(SELECT name FROM master.dbo.sysdatabases WHERE name = N'" + QuoteLiteral(databaseName) + "') " +
                    "BEGIN ALTER DATABASE " + QuoteName(databaseName) + " SET SINGLE_USER WITH ROLLBACK IMMEDIATE; " +
                    "DROP DATABASE " + QuoteName(databaseName) + "; " +
                    "END  " +
                    "RESTORE DATABASE " + QuoteName(databaseName) + " FROM DISK = '" + QuoteLiteral(backupFile) + "'  WITH REPLACE, " +
                    "MOVE '" + QuoteLiteral(databaseName) + "' TO '" + QuoteLiteral(dataPath + "\\" + databaseName + ".mdf") + "'," +
                    "MOVE '" + QuoteLiteral(databaseName + "_log") + "' TO '" + QuoteLiteral(dataPath + "\\" + databaseName + "_log.ldf") + "'");
            }
        }

        /// <summary>
        /// Backs up the database as &lt;entry&gt;_&lt;timestamp&gt;.bak in the backup folder, then
        /// restores the entry's Initial Catalog from filename. The database is put in single-user
        /// mode with rollback so other sessions cannot block the restore, and set back to
        /// multi-user afterwards.
        /// </summary>
        public static void RestoreDatabase(string filename, string cnxStringName)
        {
            if (!Directory.Exists(_basePath))
                Directory.CreateDirectory(_basePath);
            var date = DateTime.Now.ToString("yyyy_MM_dd_HH_mm_ss");
            // backup current database
            BackupDatabase(_basePath + cnxStringName +"_" + date + ".bak", cnxStringName);

            using (SqlConnection masterCon = GetSqlConnection("Master"))
            {

                string databaseName = GetDatabaseName(cnxStringName);
                masterCon.Open();

                Query(masterCon, "IF EXISTS(SELECT name FROM master.dbo.sysdatabases WHERE name = N'" + QuoteLiteral(databaseName) + "') " +
                    "BEGIN ALTER DATABASE " + QuoteName(databaseName) + " SET SINGLE_USER WITH ROLLBACK IMMEDIATE; " +
                    "END " +
                    "RESTORE DATABASE " + QuoteName(databaseName) + " FROM DISK = N'" + QuoteLiteral(filename) + "' WITH  FILE = 1,  NOUNLOAD,  STATS = 10;" +
                    "ALTER DATABASE " + QuoteName(databaseName) + " SET Multi_User");
            }
        }

        /// <summary>
        /// Runs BACKUP over the named entry's own connection. The file path is resolved by the SQL
        /// Server instance, not by this process.
        /// </summary>
        public static void BackupDatabase(string filename, string cnxStringName)
        {

            string databaseName = GetDatabaseName(cnxStringName);

            using (SqlConnection connection = GetSqlConnection(cnxStringName))
            {
                connection.Open();
                Query(connection, "BACKUP DATABASE " + QuoteName(databaseName) + " TO DISK ='" + QuoteLiteral(filename) + "'");
            }

        }

        /// <summary>
        /// Reads Initial Catalog from the named entry, for example "Server=.;Database=Shop" gives
        /// Shop.
        /// </summary>
        public static string GetDatabaseName(string cnxStringName)
        {
            string cnnstr = SMConfigurationManager.GetConnectionString(cnxStringName).ConnectionString;

            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(cnnstr);
            return builder.InitialCatalog;
        }

        /// <summary>
        /// Splits the script at lines holding only GO (any case, surrounding blanks allowed), since
        /// GO is a client batch separator that SQL Server does not accept. Each non-blank batch
        /// runs in order inside one TransactionScope. If a batch throws, Complete is never reached
        /// and the batches already run are rolled back. The backup taken first sits outside that
        /// transaction.
        /// </summary>
        public static void UpdateSchema(string cnx_str_name, string sql)
        {
            if (!Directory.Exists(_basePath))
                Directory.CreateDirectory(_basePath);
            var date = DateTime.Now.ToString("yyyy_MM_dd_HH_mm_ss");
            // backup current database
            BackupDatabase(_basePath + cnx_str_name + "_" + date + ".bak", cnx_str_name);

            var encodeCharacters = new Regex("^\\s*GO\\s*$", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            var commands = encodeCharacters.Split(sql);
            using (var transaction = new TransactionScope())
            {
                using (SqlConnection connection = GetSqlConnection(cnx_str_name))
                {
                    connection.Open();
                    foreach (var script in commands)
                    {
                        if (script.Trim() != "")
                            Query(connection, script);
                    }
                    transaction.Complete();
                    connection.Close();
                }
            }
        }

        private static void Query(SqlConnection connection, string query)
        {
            SqlCommand command = new SqlCommand(query, connection);
            // A timeout of 0 removes the time limit for restores and long scripts.
            command.CommandTimeout = 0;
            command.ExecuteNonQuery();
        }

        /// <summary>
        /// Bracket-quotes an identifier and doubles any ], for example a]b → [a]]b]; null gives [].
        /// </summary>
        private static string QuoteName(string name)
        {
            return "[" + (name ?? string.Empty).Replace("]", "]]") + "]";
        }

        /// <summary>
        /// Doubles single quotes for use inside a '...' literal, for example it's → it''s; null
        /// gives an empty string.
        /// </summary>
        private static string QuoteLiteral(string value)
        {
            return (value ?? string.Empty).Replace("'", "''");
        }
    }
}
