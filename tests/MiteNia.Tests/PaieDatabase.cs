/*
 * Gives all payroll test classes one shared database. The constructor drops MITENIA_PAIE and then
 * lets the service rebuild it, recording in Created whether that worked. xUnit builds this fixture
 * once for the "Paie" collection, with parallel runs turned off. Every class tagged
 * [Collection("Paie")] therefore reuses the same service instance and the same data.
 * PaieDatabaseTests checks the restore and drives the version upgrade with a throwaway script
 * written into DbScript.
 */
using System;
using System.IO;
using MiteNia.Common.Configuration;
using MiteNia.Paie.Service;
using Xunit;

namespace MiteNia.Tests
{
    /// <summary>
    /// The payroll database as the program makes it: dropped, then restored from BackUp/MITENIA_PAIE.bak by
    /// the service's own CreateDatabaseIfNotExiste; one for all payroll tests.
    /// </summary>
    public class PaieDatabase
    {
        public MiteNiaPaieService Service { get; } = new MiteNiaPaieService();

        public bool Created { get; }

        public PaieDatabase()
        {
            // The drop runs over the Master connection because SQL Server cannot drop a database
            // from a connection that is using it.
            using (var master = DBConfig.GetSqlConnection("Master"))
            {
                master.Open();
                // Dropping first makes each run start from the shipped backup, not from rows left
                // by an earlier run. IF EXISTS keeps a first run on a fresh server from failing.
                using (var drop = new System.Data.SqlClient.SqlCommand("DROP DATABASE IF EXISTS MITENIA_PAIE", master))
                    drop.ExecuteNonQuery();
            }
            // A false result is not thrown here. It is kept and asserted by the first test.
            Created = Service.CreateDatabaseIfNotExiste();
        }
    }

    /// <summary>Not beside the commercial tests: both schema tests write the DbScript folder beside the assemblies.</summary>
    [CollectionDefinition("Paie", DisableParallelization = true)]
    public class PaieCollection : ICollectionFixture<PaieDatabase>
    {
    }

    [Collection("Paie")]
    public class PaieDatabaseTests
    {
        private readonly PaieDatabase _db;

        public PaieDatabaseTests(PaieDatabase db)
        {
            _db = db;
        }

        [Fact]
        public async System.Threading.Tasks.Task CreateDatabaseIfNotExiste_restores_the_shipped_database()
        {
            Assert.True(_db.Created);
            Assert.True(DBConfig.CheckDatabaseExists("MITENIA_PAIE"));
            var banks = await _db.Service.GetBanksAsync();
            Assert.True(banks.IsOperationSuccess, banks.ErrorMessage);
        }

        [Fact]
        public async System.Threading.Tasks.Task Schema_update_from_an_older_version_runs_the_scripts_above_it()
        {
            var dir = Path.Combine(AppContext.BaseDirectory, "DbScript");
            Directory.CreateDirectory(dir);
            try
            {
                // The file name follows the name.date.version pattern with version 0_9_9. Its
                // script creates an empty table, and that table existing afterwards is the sign
                // that the script ran.
                File.WriteAllText(Path.Combine(dir, "a.2026_01_10.0_9_9.sql"), "CREATE TABLE smp_upgrade_check (Step VARCHAR(20))");
                // Marking the current version as 0.9.0 puts the 0.9.9 script above it, so the
                // update has to run it.
                Sql("UPDATE smp_database_version SET Number = '0.9.0' WHERE IsCurrent = 1");

                Assert.True(await _db.Service.UpdateDatabaseSchema());
                // COUNT(*) returning "0" proves the table exists, since the query would fail on a
                // missing table.
                Assert.Equal("0", Sql("SELECT COUNT(*) FROM smp_upgrade_check"));
                // After the update, the current version row reads 1.0.0, above the test script's
                // 0.9.9.
                Assert.Equal("1.0.0", Sql("SELECT Number FROM smp_database_version WHERE IsCurrent = 1"));
            }
            finally
            {
                // This cleanup runs even when an assertion fails, so neither the script nor its
                // table reaches a later run.
                Directory.Delete(dir, true);
                Sql("DROP TABLE IF EXISTS smp_upgrade_check");
            }
        }

        /// <summary>
        /// ExecuteScalar returns the first column of the first row, and ?. turns a null result into
        /// a null string.
        /// </summary>
        private static string Sql(string sql)
        {
            using (var connection = DBConfig.GetSqlConnection("MITENIA_PAIE"))
            {
                connection.Open();
                using (var command = new System.Data.SqlClient.SqlCommand(sql, connection))
                    return command.ExecuteScalar()?.ToString();
            }
        }
    }
}
