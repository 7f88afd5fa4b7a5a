/*
 * Drives customers, suppliers, sales representatives and commission schemes through the service,
 * and in one test through the customer card and the app context. Each test opens a fresh folder
 * with NewFolderAsync, so its numbering and keyword searches see only that folder's third parties
 * plus the customer the folder starts with. A record is followed from saving with its child rows
 * (addresses, contacts, scheme items) through search and update to deletion. Numbers are generated
 * per folder, and a number already used in the folder is refused with a message that names it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MiteNia.Gestion.Service.Data;
using MiteNia.Gestion.Service.Data.Enum;
using MiteNia.WPF.Gestion.ViewModel;
using Xunit;
using static MiteNia.Tests.GestionDatabase;

namespace MiteNia.Tests
{
    /// <summary>
    /// Customers, suppliers, sales representatives and their commission schemes, through
    /// MiteNiaGestionService as the app calls it.
    /// </summary>
    [Collection("Gestion")]
    public class GestionThirdPartiesTests
    {
        /// <summary>
        /// Shared fixture handed in for the "Gestion" collection; it also supplies the service used
        /// here.
        /// </summary>
        private readonly GestionDatabase _db;

        public GestionThirdPartiesTests(GestionDatabase db)
        {
            _db = db;
        }

        [Fact]
        public async Task Customer_is_created_with_family_addresses_and_contacts_found_changed_and_deleted()
        {
            var s = _db.Service;
            var folder = await _db.NewFolderAsync("Customers folder");
            var family = Ok(await s.SaveThirdPartyFamilyAsync(new ThirdPartyFamily { Name = "Hôtels", TypeId = ThirdPartyFamilyTypeEnum.CUSTOMER }));
            var customer = Ok(await s.SaveCustomerAsync(new Customer
            {
                Name = "Riad Zitoun", CompanyId = folder.Company.Id, FamilyId = family.Id, IsEnabled = true, Date = DateTime.Today,
                Addresses = new List<Address> { new Address { AdresseLine1 = "Derb Zitoun", City = "Marrakech", TypeId = AddressTypeEnum.BILLING } },
                Contacts = new List<Contact> { new Contact { Name = "Salma", Function = "Gérante" } }
            }));
            // The folder already holds a customer of its own, so this one is expected to take the
            // second number.
            Assert.Equal("CL0002", customer.Number);

            // Keyword search on part of the name, limited to the folder's company.
            var found = Ok(await s.GetCustomersAsync(keyword: "Zitoun", companyId: folder.Company.Id));
            Assert.Equal(customer.Id, found.Id);
            Assert.Equal(family.Id, found.FamilyId);
            Assert.Equal("Marrakech", Ok(await s.GetAddressesAsync(customerId: customer.Id)).City);
            // The saved customer comes back with its contact's id filled in, and that contact
            // points back to the customer.
            Assert.Equal(customer.Id, Ok(await s.GetContactsAsync(customer.Contacts[0].Id)).CustomerId);

            customer.Name = "Riad Zitoun Jdid";
            // Addresses and contacts are set to null before saving back; only the changed name is
            // checked.
            customer.Addresses = null;
            customer.Contacts = null;
            Ok(await s.SaveCustomerAsync(customer));
            Assert.Equal("Riad Zitoun Jdid", Ok(await s.GetCustomersAsync(id: customer.Id)).Name);

            // After deletion, a lookup by id returns an empty list.
            Assert.True((await s.DeleteCustomerAsync(customer.Id)).IsOperationSuccess);
            Assert.Empty((await s.GetCustomersAsync(id: customer.Id)).List);
        }

        [Fact]
        public async Task A_card_saved_back_with_its_loaded_addresses_updates_them_and_adds_the_new_one()
        {
            var folder = await _db.NewFolderAsync("Card addresses folder");
            // The app's shared context is pointed at this folder's company before its own save and
            // load calls are used.
            var ctx = MiteNia.WPF.Gestion.AppContext.Current;
            ctx.Company = folder.Company;
            // The context's save returns the customer itself rather than a result to unwrap.
            var customer = await ctx.SaveCustomerAsync(new Customer
            {
                Name = "Dar Bahia", CompanyId = folder.Company.Id, IsEnabled = true, Date = DateTime.Today,
                Addresses = new List<Address> { new Address { AdresseLine1 = "Derb Bahia", City = "Fès" } }
            });

            // The customer card opened on the listed customer runs its own load; a row is edited, one added, and the card saved.
            var card = new CustomerViewModel((await ctx.GetCustomersAsync(customer.Id)).List.Single());
            await LoadScreenAsync(card, nameof(card.IsWaiting), () => !card.IsWaiting);
            card.Customer.Addresses[0].City = "Meknès";
            card.Customer.Addresses.Add(new Address { AdresseLine1 = "Route de Sefrou", City = "Fès" });
            await ScreenSaveAsync(card.Save);

            var addresses = await ctx.GetAddressesAsync(customerId: customer.Id);
            // Exactly two addresses remain: the edited one, now Meknès, and the new one in Fès.
            // The original row was updated, not kept beside a copy.
            Assert.Equal(new[] { "Fès", "Meknès" }, addresses.Select(a => a.City).OrderBy(c => c).ToArray());
        }

        [Fact]
        public async Task Customers_are_searched_by_keyword_a_page_at_a_time()
        {
            var s = _db.Service;
            var folder = await _db.NewFolderAsync("Paging folder");
            foreach (var name in new[] { "Atlas Bois", "Atlas Fer", "Atlas Verre", "Sahara Sable" })
                Ok(await s.SaveCustomerAsync(new Customer { Name = name, CompanyId = folder.Company.Id, IsEnabled = true, Date = DateTime.Today }));

            // Three customers match Atlas: 2 on page 1 and 1 on page 2, with a total of 3.
            var page1 = await s.GetCustomersAsync(keyword: "Atlas", companyId: folder.Company.Id, page: 1, size: 2);
            var page2 = await s.GetCustomersAsync(keyword: "Atlas", companyId: folder.Company.Id, page: 2, size: 2);
            Assert.True(page1.IsOperationSuccess, page1.ErrorMessage);
            Assert.Equal(2, page1.List.Count);
            Assert.Single(page2.List);
            Assert.Equal(3, page1.Pagination.Total);
            // No customer appears on both pages.
            Assert.Empty(page1.List.Select(c => c.Id).Intersect(page2.List.Select(c => c.Id)));
            // The keyword matches the number too; other folders' customers stay out.
            Assert.Equal(5, (await s.GetCustomersAsync(keyword: "CL", companyId: folder.Company.Id)).List.Count);
        }

        [Fact]
        public async Task A_number_already_taken_in_the_folder_is_refused()
        {
            var s = _db.Service;
            var folder = await _db.NewFolderAsync("Duplicates folder");
            // A second folder, used only to show that its first customer gets the same number.
            var other = await _db.NewFolderAsync("Duplicates folder 2");
            // Reuses the number of the customer the folder starts with.
            var number = folder.Customer.Number;
            // Not unwrapped: this save is expected to fail, and its result is inspected.
            var twin = await s.SaveCustomerAsync(new Customer { Name = "Twin", Number = number, CompanyId = folder.Company.Id, Date = DateTime.Today });
            Assert.False(twin.IsOperationSuccess);
            Assert.Equal($"Impossible d’insérer le numéro {number} en double", twin.ErrorMessage);
            Assert.Equal(number, other.Customer.Number); // numbers are per folder

            // Suppliers follow the same rule, here with a number given by hand.
            Ok(await s.SaveSupplierAsync(new Supplier { Name = "First", Number = "FR-X", CompanyId = folder.Company.Id, Date = DateTime.Today }));
            var supplierTwin = await s.SaveSupplierAsync(new Supplier { Name = "Twin", Number = "FR-X", CompanyId = folder.Company.Id, Date = DateTime.Today });
            Assert.Equal("Impossible d’insérer le numéro FR-X en double", supplierTwin.ErrorMessage);
        }

        [Fact]
        public async Task Supplier_is_created_found_changed_and_deleted()
        {
            var s = _db.Service;
            var folder = await _db.NewFolderAsync("Suppliers folder");
            var supplier = Ok(await s.SaveSupplierAsync(new Supplier
            {
                Name = "Cimenterie du Sud", CompanyId = folder.Company.Id, IsEnabled = true, Date = DateTime.Today,
                Contacts = new List<Contact> { new Contact { Name = "Omar" } }
            }));
            // The first supplier saved in this folder.
            Assert.Equal("FR0001", supplier.Number);

            Assert.Equal(supplier.Id, Ok(await s.GetSuppliersAsync(keyword: "Cimenterie", companyId: folder.Company.Id)).Id);
            // The saved supplier's contact points back to it.
            Assert.Equal(supplier.Id, Ok(await s.GetContactsAsync(supplier.Contacts[0].Id)).SupplierId);
            supplier.Phone = "0528000000";
            supplier.Contacts = null;
            Ok(await s.SaveSupplierAsync(supplier));
            Assert.Equal("0528000000", Ok(await s.GetSuppliersAsync(id: supplier.Id)).Phone);
            // The update is recorded in the audit trail under the Supplier item's name and the
            // record's id.
            Assert.Contains((await s.GetAuditsAsync(ItemsEnum.Supplier.ToString(), supplier.Id)).List, a => a.Action == "Update");

            // After deletion, a lookup by id returns an empty list.
            Assert.True((await s.DeleteSupplierAsync(supplier.Id)).IsOperationSuccess);
            Assert.Empty((await s.GetSuppliersAsync(id: supplier.Id)).List);
        }

        [Fact]
        public async Task Sales_representative_has_a_commission_scheme_with_items()
        {
            var s = _db.Service;
            var folder = await _db.NewFolderAsync("Commission folder");
            var scheme = Ok(await s.SaveTradeCommissionAsync(new TradeCommission
            {
                Name = "Paliers", CompanyId = folder.Company.Id, IsActivated = true, ItemId = ItemsEnum.CustomerInvoice,
                Items = new List<TradeCommissionItem> { new TradeCommissionItem { Until = 10000, Value = 2 }, new TradeCommissionItem { Until = 50000, Value = 3.5 } }
            }));
            var rep = Ok(await s.SaveCommercialAsync(new Commercial { Name = "Youssef", City = "Agadir", CompanyId = folder.Company.Id, CommissionId = scheme.Id }));
            rep.Phone = "0661000000";
            // A second save of the same rep, carrying its id, updates it rather than adding
            // another.
            Ok(await s.SaveCommercialAsync(rep));

            var listed = Ok(await s.GetCommercialsAsync(companyId: folder.Company.Id));
            // CommissionId is nullable; here it holds the scheme's id.
            Assert.Equal((rep.Id, scheme.Id, "0661000000"), (listed.Id, listed.CommissionId.Value, listed.Phone));
            // The third argument asks for the scheme's items to come with it.
            var withItems = Ok(await s.GetTradeCommissionsAsync(scheme.Id, folder.Company.Id, true));
            Assert.Equal(new[] { 2.0, 3.5 }, withItems.Items.OrderBy(i => i.Until).Select(i => i.Value));

            // Deletes the 10000 tier by the id its save filled in, leaving the 50000 tier.
            Assert.True((await s.DeleteTradeCommissionItemAsync(scheme.Items[0].Id)).IsOperationSuccess);
            Assert.Equal(50000, Ok(await s.GetTradeCommissionItemsAsync(scheme.Id)).Until);
            // The rep that refers to the scheme is deleted before the scheme itself.
            Assert.True((await s.DeleteCommercialAsync(rep.Id)).IsOperationSuccess);
            Assert.True((await s.DeleteTradeCommissionAsync(scheme.Id)).IsOperationSuccess);
            Assert.Empty((await s.GetCommercialsAsync(companyId: folder.Company.Id)).List);
            // A search with no id finds no scheme left in the folder.
            Assert.Empty((await s.GetTradeCommissionsAsync(null, folder.Company.Id)).List);
        }
    }
}
