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
            using (var master = DBConfig.GetSqlConnection("Master"))
            {
                master.Open();
                using (var drop = new System.Data.SqlClient.SqlCommand("DROP DATABASE IF EXISTS MITENIA_PAIE", master))
                    drop.ExecuteNonQuery();
            }
            Created = Service.CreateDatabaseIfNotExiste();
        }
    }

    [CollectionDefinition("Paie")]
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
    }
}
