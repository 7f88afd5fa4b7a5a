using MiteNia.Common.Configuration;
using MiteNia.Gestion.Service;
using Xunit;

namespace MiteNia.Tests
{
    /// <summary>
    /// The commercial-management database as the program makes it: dropped, then restored from
    /// BackUp/MITENIA_GESTION.bak by the service's own CreateDatabaseIfNotExiste; one for all Gestion tests.
    /// </summary>
    public class GestionDatabase
    {
        public MiteNiaGestionService Service { get; } = new MiteNiaGestionService();

        public bool Created { get; }

        public GestionDatabase()
        {
            using (var master = DBConfig.GetSqlConnection("Master"))
            {
                master.Open();
                string name = DBConfig.GetDatabaseName("MITENIA_GESTION");
                using (var drop = new System.Data.SqlClient.SqlCommand("DROP DATABASE IF EXISTS " + name, master))
                    drop.ExecuteNonQuery();
                if (name != "MITENIA_GESTION")
                {
                    // CreateDatabaseIfNotExiste only knows the database MITENIA_GESTION; a test database under
                    // another name is made empty and restored from the same file by DBConfig.RestoreDatabase.
                    using (var create = new System.Data.SqlClient.SqlCommand("CREATE DATABASE " + name, master))
                        create.ExecuteNonQuery();
                    DBConfig.RestoreDatabase(System.IO.Path.Combine(System.AppContext.BaseDirectory, "BackUp", "MITENIA_GESTION.bak"), "MITENIA_GESTION");
                }
            }
            Created = Service.CreateDatabaseIfNotExiste();
        }
    }

    [CollectionDefinition("Gestion")]
    public class GestionCollection : ICollectionFixture<GestionDatabase>
    {
    }
}
