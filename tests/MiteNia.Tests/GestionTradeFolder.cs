/*
 * Builds one trade company folder through the gestion service's own save calls and keeps each
 * saved record for the tests. CreateAsync must run first. It saves the company, then its fiscal
 * year, warehouse, customer and supplier, each tied to the new company Id. Last it saves two
 * products through NewProductAsync, which reads Company and Warehouse and so needs them set before
 * it is called. Ok turns each service reply into one record or fails the test on the spot.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using MiteNia.Gestion.Service;
using MiteNia.Gestion.Service.Data;
using Xunit;

namespace MiteNia.Tests
{
    /// <summary>
    /// A company folder for the trade tests (stock, sales, purchases): its current fiscal year, a default
    /// warehouse, a customer, a supplier and two stock-managed products, each saved as the app saves them.
    /// </summary>
    public class GestionTradeFolder
    {
        public MiteNiaGestionService Service { get; private set; }
        public Company Company { get; private set; }
        public CompanyExercice Exercice { get; private set; }
        public Warehouse Warehouse { get; private set; }
        public Customer Customer { get; private set; }
        public Supplier Supplier { get; private set; }
        public Product ProductA { get; private set; }
        public Product ProductB { get; private set; }

        /// <summary>
        /// Fails the test with the service's own error text when the call did not succeed.
        /// Otherwise it returns the first record of the reply, or the type's default when the reply
        /// carries no list.
        /// </summary>
        public static T Ok<T>(MiteNia.Common.Communication.ServiceMessage<T> message)
        {
            Assert.True(message.IsOperationSuccess, message.ErrorMessage);
            return message.List == null ? default : message.List.FirstOrDefault();
        }

        public static async Task<GestionTradeFolder> CreateAsync(GestionDatabase db, string name)
        {
            var f = new GestionTradeFolder { Service = db.Service };
            var s = db.Service;
            f.Company = Ok(await s.SaveCompanyAsync(new Company { Name = name, Currency = "MAD" }));
            // The year runs from 1 January to 31 December of the current calendar year and is
            // marked as current.
            f.Exercice = Ok(await s.SaveCompanyExerciceAsync(new CompanyExercice
            {
                CompanyId = f.Company.Id,
                StartDate = new DateTime(DateTime.Today.Year, 1, 1),
                EndDate = new DateTime(DateTime.Today.Year, 12, 31),
                IsCurrent = true
            }));
            // The given name is appended to each record's name, so several folders built in the
            // same database can be told apart.
            f.Warehouse = Ok(await s.SaveWarehouseAsync(new Warehouse { Name = "Main " + name, IsDefault = true, CompanyId = f.Company.Id }));
            f.Customer = Ok(await s.SaveCustomerAsync(new Customer { Name = "Client " + name, CompanyId = f.Company.Id, IsEnabled = true, Date = DateTime.Today }));
            f.Supplier = Ok(await s.SaveSupplierAsync(new Supplier { Name = "Supplier " + name, CompanyId = f.Company.Id, IsEnabled = true, Date = DateTime.Today }));
            f.ProductA = await f.NewProductAsync("A " + name, 100);
            f.ProductB = await f.NewProductAsync("B " + name, 50);
            return f;
        }

        public async Task<Product> NewProductAsync(string designation, double price, int? familyId = null)
        {
            // All prices derive from one figure. For 100 the buying price is 50, the price without
            // tax 100 and the price with tax 120. ProductB, built with 50, gets 25, 50 and 60.
            return Ok(await Service.SaveProductAsync(new Product
            {
                Designation = designation,
                CompanyId = Company.Id,
                FamilyId = familyId,
                BuyingPrice = price / 2,
                WithoutTaxPrice = price,
                Price = price * 1.2,
                HasStockManagement = true,
                IsEnabled = true,
                Date = DateTime.Today,
                LastUpdate = DateTime.Today,
                DefaultWarehouseId = Warehouse.Id
            }));
        }

        public async Task<Product> ReloadAsync(Product product)
        {
            // Reads the product again by its Id within this folder's company and returns the
            // stored state rather than the instance the test holds. It returns the default when
            // nothing matches.
            return Ok(await Service.GetProductsAsync(new MiteNia.Gestion.Service.Inputs.ProductSearchCriteria { Id = product.Id, CompanyId = Company.Id }));
        }
    }
}
