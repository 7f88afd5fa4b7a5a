// Stands in for SQL Server's own statements that MiteNia.Common's DBConfig sends, carried out as their
// MariaDB equivalents: db_id(name) as an information_schema lookup, RESTORE DATABASE ... FROM DISK as
// drop, create and an import of the file (MySqlBackup.NET), BACKUP DATABASE ... TO DISK as an export to
// the file, ALTER DATABASE ... SET SINGLE_USER / MULTI_USER as nothing. Backslashes in the file paths
// are read as '/'. It also gives a TransactionScope's rollback to DDL, which MariaDB commits at once.
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Transactions;
using MySqlConnector;

namespace System.Data.SqlClient
{
    internal static class SqlServerStatements
    {
        private const string Name = @"\[((?:[^\]]|\]\])*)\]";
        private const string Literal = @"N?'((?:[^']|'')*)'";
        private const RegexOptions Options = RegexOptions.IgnoreCase | RegexOptions.CultureInvariant;

        private static readonly Regex DbId = new Regex(@"\bdb_id\s*\(([^()]*)\)", Options);
        private static readonly Regex Restore = new Regex(@"\bRESTORE\s+DATABASE\s+" + Name + @"\s+FROM\s+DISK\s*=\s*" + Literal, Options);
        private static readonly Regex Backup = new Regex(@"\bBACKUP\s+DATABASE\s+" + Name + @"\s+TO\s+DISK\s*=\s*" + Literal, Options);
        private static readonly Regex UserMode = new Regex(@"^(\s*ALTER\s+DATABASE\s+" + Name + @"\s+SET\s+(SINGLE|MULTI)_USER\b[^;]*;?)+\s*$", Options);
        private static readonly Regex Ddl = new Regex(@"(^|;)\s*(CREATE|ALTER|DROP|RENAME|TRUNCATE)\b", Options | RegexOptions.Multiline);

        /// <summary>Transaction and database pairs whose content is saved, to put back if it rolls back.</summary>
        private static readonly HashSet<string> Saved = new HashSet<string>();

        /// <summary>
        /// Carries out a RESTORE, BACKUP or SINGLE_USER / MULTI_USER statement and returns true (when
        /// carryOut); any other text is left to MariaDB, with db_id rewritten and, before DDL inside a
        /// TransactionScope, the database saved so that the rollback puts it back.
        /// </summary>
        internal static bool CarryOut(SqlCommand command, bool carryOut)
        {
            string text = command.CommandText;
            Match match = Restore.Match(text);
            if (carryOut && match.Success)
            {
                // Read first, so that a missing file fails before anything is dropped.
                string script = File.ReadAllText(FilePath(match));
                Replace(command.Connection.Settings, DatabaseName(match), script);
                return true;
            }
            match = Backup.Match(text);
            if (carryOut && match.Success)
            {
                using (MySqlConnection connection = Open(command.Connection.Settings, DatabaseName(match)))
                using (MySqlBackup backup = new MySqlBackup(connection.CreateCommand()))
                    backup.ExportToFile(FilePath(match));
                return true;
            }
            if (carryOut && UserMode.IsMatch(text))
                return true;

            // db_id gives NULL for an unknown database, as SQL Server's does.
            command.CommandText = DbId.Replace(text, "(SELECT 1 FROM information_schema.SCHEMATA WHERE SCHEMA_NAME = $1)");
            SaveBeforeDdl(command.Connection, text);
            return false;
        }

        /// <summary>
        /// MariaDB commits DDL at once, so a TransactionScope could not undo it. Before the first DDL of a
        /// transaction on a database, its content is exported (as it stands committed, that is before the
        /// transaction); if the transaction aborts, the database is dropped and rebuilt from that export.
        /// Changes made meanwhile by other sessions to that database are lost with it.
        /// </summary>
        private static void SaveBeforeDdl(SqlConnection connection, string text)
        {
            Transaction transaction = connection.EnlistedIn;
            string database = connection.Database;
            if (transaction == null || string.IsNullOrEmpty(database) || !Ddl.IsMatch(text))
                return;
            string key = transaction.TransactionInformation.LocalIdentifier + "|" + database;
            lock (Saved)
            {
                if (!Saved.Add(key))
                    return;
            }
            string settings = connection.Settings;
            string script;
            using (MySqlConnection export = Open(settings, database))
            using (MySqlBackup backup = new MySqlBackup(export.CreateCommand()))
                script = backup.ExportToString();
            transaction.TransactionCompleted += (sender, e) =>
            {
                lock (Saved)
                    Saved.Remove(key);
                if (e.Transaction.TransactionInformation.Status == TransactionStatus.Aborted)
                    Replace(settings, database, script);
            };
        }

        /// <summary>Drops the database, creates it anew and runs the script in it.</summary>
        private static void Replace(string settings, string database, string script)
        {
            string name = "`" + database.Replace("`", "``") + "`";
            using (MySqlConnection server = Open(settings, ""))
            using (MySqlCommand command = new MySqlCommand("DROP DATABASE IF EXISTS " + name + "; CREATE DATABASE " + name, server))
                command.ExecuteNonQuery();
            using (MySqlConnection connection = Open(settings, database))
            using (MySqlBackup backup = new MySqlBackup(connection.CreateCommand()))
                backup.ImportFromString(script);
        }

        /// <summary>A connection of the stand-in's own, on the given database, outside any transaction.</summary>
        private static MySqlConnection Open(string settings, string database)
        {
            MySqlConnection connection = new MySqlConnection(new MySqlConnectionStringBuilder(settings)
            {
                Database = database,
                AutoEnlist = false,
                GuidFormat = MySqlGuidFormat.None
            }.ConnectionString);
            connection.Open();
            return connection;
        }

        private static string DatabaseName(Match match) => match.Groups[1].Value.Replace("]]", "]");

        private static string FilePath(Match match) => match.Groups[2].Value.Replace("''", "'").Replace('\\', '/');
    }
}
