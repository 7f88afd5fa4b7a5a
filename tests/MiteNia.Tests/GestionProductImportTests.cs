using System.Data;
using System.Linq;
using System.Threading.Tasks;
using MiteNia.Gestion.Service.Data;
using MiteNia.Gestion.Service.Inputs;
using MiteNia.WPF.Gestion.Helper;
using Xunit;
using static MiteNia.Tests.GestionTradeFolder;
using GestionContext = MiteNia.WPF.Gestion.AppContext;

namespace MiteNia.Tests
{
    /// <summary>
    /// The product list's Excel import, run through the commercial-management program's own code.
    /// </summary>
    [Collection("Gestion")]
    public class GestionProductImportTests
    {
        private readonly GestionDatabase _db;

        public GestionProductImportTests(GestionDatabase db)
        {
            _db = db;
        }

        [Fact]
        public async Task Imported_products_are_saved_in_the_folder()
        {
            var f = await GestionTradeFolder.CreateAsync(_db, "import");
            var ctx = GestionContext.Current;
            ctx.Company = f.Company;
            ctx.Exercice = f.Exercice;
            ctx.User = new User { IsAdmin = true };

            // The sheet as AsDataSet reads it: 8 heading rows, then a product a row (reference, designation, stock in column 11).
            var sheet = new DataTable();
            for (int i = 0; i < 20; i++) sheet.Columns.Add("Column" + i, typeof(object));
            for (int i = 0; i < 8; i++) sheet.Rows.Add();
            sheet.Rows.Add(null, "IMP-1", "Scie import", null, null, null, null, "Oui", 40, 80, null, 5);
            sheet.Rows.Add(null, "IMP-2", "Marteau import", null, null, null, null, "Oui", 10, 20, null, 3);
            var ds = new DataSet();
            ds.Tables.Add(sheet);

            // As ProductListViewModel.ImportProducts: read, then save each product.
            var result = await ExcelHelper.GetPorducts(ds);
            Assert.Empty(result.Errors);
            foreach (var p in result.List)
                await ctx.SaveProductAsync(p);

            var saved = (await f.Service.GetProductsAsync(new ProductSearchCriteria { CompanyId = f.Company.Id, Keyword = "IMP-" })).List;
            Assert.Equal(new[] { "Marteau import", "Scie import" }, saved.Select(a => a.Designation).OrderBy(a => a));
        }

        [Fact]
        public async Task An_imported_sub_customer_takes_the_customer_of_that_exact_name_as_its_parent_and_is_saved_in_its_folder()
        {
            var f = await GestionTradeFolder.CreateAsync(_db, "import2");
            var ctx = GestionContext.Current;
            ctx.Company = f.Company;
            ctx.User = new User { IsAdmin = true };
            foreach (var name in new[] { "Alpha Omega", "Omega" })
                Ok(await f.Service.SaveCustomerAsync(new Customer { Name = name, CompanyId = f.Company.Id, IsEnabled = true, Date = System.DateTime.Today }));

            // The sheet as AsDataSet reads it: 8 heading rows, then a customer a row (name in column 2, parent's name in column 15).
            var sheet = new DataTable();
            for (int i = 0; i < 20; i++) sheet.Columns.Add("Column" + i, typeof(object));
            for (int i = 0; i < 8; i++) sheet.Rows.Add();
            sheet.Rows.Add(null, null, "Omega Rabat", null, null, null, null, null, null, null, null, null, null, null, null, "Omega");
            var ds = new DataSet();
            ds.Tables.Add(sheet);

            // As CustomerListViewModel's import: read, then resolve the parents.
            var result = await ExcelHelper.GetThirds<Customer>(ds);
            await ExcelHelper.CheckParentDataAsync(result);
            Assert.Empty(result.Errors);
            Assert.Equal("Omega", result.List.Single().Parent.Name);

            // saved as the import saves it: the folder's customers under 'Omega' hold it
            foreach (var customer in result.List)
            {
                customer.ParentId = ((Customer)customer.Parent).Id;
                await ctx.SaveCustomerAsync(customer);
            }
            Assert.Equal("Omega Rabat", (await ctx.GetCustomersAsync(parentId: result.List.Single().ParentId)).List.Single().Name);
        }
    }
}
