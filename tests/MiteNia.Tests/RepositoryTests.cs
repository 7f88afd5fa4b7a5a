using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using MiteNia.Common.Pattern;
using Xunit;

namespace MiteNia.Tests
{
    /// <summary>
    /// Common's Repository base over stored procedures on MariaDB, through the SqlClient stand-in.
    /// </summary>
    public class RepositoryTests
    {
        public class Item
        {
            public int Id { get; set; }
            public string Name { get; set; }
        }

        private class ItemRepository : Repository<Item>
        {
            public ItemRepository() : base(DBConfigTests.ConnectionString("sqlt_repository"))
            {
                TableName = "item";
                CreateSoredProcedure = "item_ins";
                SelectSoredProcedure = "item_sel";
                DeleteSoredProcedure = "item_del";
            }
        }

        public RepositoryTests()
        {
            DBConfigTests.Execute("DROP DATABASE IF EXISTS sqlt_repository; CREATE DATABASE sqlt_repository; " +
                "CREATE TABLE sqlt_repository.item (Id INT AUTO_INCREMENT PRIMARY KEY, Name VARCHAR(50)); " +
                "INSERT INTO sqlt_repository.item (Name) VALUES ('a'), ('b'); " +
                "CREATE PROCEDURE sqlt_repository.item_ins(IN Id INT, IN Name VARCHAR(50)) BEGIN INSERT INTO item (Id, Name) VALUES (Id, Name); SELECT LAST_INSERT_ID(); END; " +
                "CREATE PROCEDURE sqlt_repository.item_sel(IN Id INT) SELECT i.Id, i.Name FROM item i WHERE Id IS NULL OR i.Id = Id ORDER BY i.Id; " +
                "CREATE PROCEDURE sqlt_repository.item_del(IN Id INT) DELETE FROM item WHERE item.Id = Id");
        }

        [Fact]
        public async Task DeleteAsync_commits_the_delete_within_its_TransactionScope()
        {
            using (var repository = new ItemRepository())
            {
                Assert.True(await repository.DeleteAsync(1));

                Assert.Equal(new[] { "b" }, (await repository.GetAllAsync()).Select(i => i.Name));
            }
        }

        [Fact]
        public async Task A_failing_procedure_surfaces_as_SqlException()
        {
            using (var repository = new ItemRepository())
            {
                await Assert.ThrowsAsync<SqlException>(() => repository.CreateAsync(new Item { Id = 2, Name = "again" }));
            }
        }

        [Fact]
        public async Task DTBulkInsert_writes_every_row_into_the_table()
        {
            using (var repository = new ItemRepository())
            {
                await repository.DTBulkInsert(Enumerable.Range(10, 150).Select(i => new Item { Id = i, Name = "n" + i }));

                Assert.Equal(152, (await repository.GetAllAsync()).Count);
            }
        }
    }
}
