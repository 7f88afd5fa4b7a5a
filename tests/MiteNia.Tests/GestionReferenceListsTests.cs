/*
 * Exercises the Gestion service's reference data end to end. Each test saves entities through
 * _db.Service, reads them back with the matching list or get call, changes them, deletes them and
 * asserts on the ServiceMessage results. Cycle is a generic driver: it takes an entity's id and
 * name accessors plus its save, list and delete operations as delegates, so one body covers every
 * simple list. All tests belong to the xUnit "Gestion" collection and share one GestionDatabase,
 * so each assertion picks out the rows it created by id and never assumes an empty table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MiteNia.Common.Communication;
using MiteNia.Gestion.Service.Data;
using MiteNia.Gestion.Service.Data.Enum;
using Xunit;
using static MiteNia.Tests.GestionDatabase;

namespace MiteNia.Tests
{
    /// <summary>
    /// The reference lists, payment modes and conditions, warehouses, and a third party's
    /// addresses and contacts, through MiteNiaGestionService as the app calls it.
    /// </summary>
    [Collection("Gestion")]
    public class GestionReferenceListsTests
    {
        /// <summary>
        /// Shared fixture passed in by xUnit through the Gestion collection. Its Service makes
        /// every call, and NewFolderAsync gives a test its own folder with a company and a
        /// customer.
        /// </summary>
        private readonly GestionDatabase _db;

        public GestionReferenceListsTests(GestionDatabase db)
        {
            _db = db;
        }

        /// <summary>Save, rename, list, delete, list: the life of one reference list entry.</summary>
        private static async Task Cycle<T>(T item, Func<T, int> id, Action<T, string> rename, Func<T, string> name,
            Func<T, Task<ServiceMessage<T>>> save, Func<Task<ServiceMessage<T>>> list, Func<int, Task<ServiceMessage<T>>> delete)
        {
            // Ok yields the entity carried by the message. A new entry must come back with a
            // positive id. The type name is the assertion message, so a failure names which of the
            // eleven cycles broke.
            var saved = Ok(await save(item));
            Assert.True(id(saved) > 0, typeof(T).Name);
            // Renaming the same instance and saving it again must update its row. If the save
            // inserted a new row instead, the row under saved's id would keep its old name and the
            // lookup below would fail.
            rename(saved, "Renamed " + typeof(T).Name);
            Ok(await save(saved));
            var listed = await list();
            Assert.True(listed.IsOperationSuccess, typeof(T).Name + ": " + listed.ErrorMessage);
            // Single also fails if the id shows up twice, so this catches duplicate rows as well
            // as a missed rename.
            Assert.Equal("Renamed " + typeof(T).Name, name(listed.List.Single(x => id(x) == id(saved))));
            if (delete == null)
                return; // contact titles: the app never deletes one, the service has no operation for it
            Assert.True((await delete(id(saved))).IsOperationSuccess, typeof(T).Name);
            Assert.DoesNotContain((await list()).List, x => id(x) == id(saved));
        }

        [Fact]
        public async Task Reference_lists_are_saved_listed_changed_and_deleted()
        {
            var s = _db.Service;
            await Cycle(new Unit { Name = "Kilo", Alias = "kg" }, x => x.Id, (x, n) => x.Name = n, x => x.Name, s.SaveUnitAsync, s.GetUnitsAsync, s.DeleteUnitAsync);
            await Cycle(new Currency { Name = "Euro", Code = "EUR", Symbol = "€" }, x => x.Id, (x, n) => x.Name = n, x => x.Name, s.SaveCurrencyAsync, () => s.GetCurrencysAsync(), s.DeleteCurrencyAsync);
            await Cycle(new Bank { Name = "Banque Populaire", Alias = "BP" }, x => x.Id, (x, n) => x.Name = n, x => x.Name, s.SaveBankAsync, s.GetBanksAsync, s.DeleteBankAsync);
            await Cycle(new LegalStatus { Name = "SARL" }, x => x.Id, (x, n) => x.Name = n, x => x.Name, s.SaveLegalStatusAsync, s.GetLegalStatusAsync, s.DeleteLegalStatusAsync);
            // Contact titles pass null for delete, so their cycle stops after the rename check and
            // the saved title stays in the store.
            await Cycle(new ContactTitle { Name = "M." }, x => x.Id, (x, n) => x.Name = n, x => x.Name, s.SaveContactTitleAsync, s.GetContactsTitlesAsync, null);
            await Cycle(new ShippingMode { Name = "Route" }, x => x.Id, (x, n) => x.Name = n, x => x.Name, s.SaveShippingModeAsync, s.GetShippingModesAsync, s.DeleteShippingModeAsync);
            await Cycle(new Packaging { Name = "Carton", Alias = "CRT" }, x => x.Id, (x, n) => x.Name = n, x => x.Name, s.SavePackagingAsync, s.GetPackagingsAsync, s.DeletePackagingAsync);
            // Expense and tax entries are also given a type and a value; the cycle renames and
            // checks only the name.
            await Cycle(new OtherExpense { Name = "Transport", TypeId = TaxeTypeEnum.Rate, Value = 2.5 }, x => x.Id, (x, n) => x.Name = n, x => x.Name, s.SaveOtherExpenseAsync, s.GetOtherExpensesAsync, s.DeleteOtherExpenseAsync);
            await Cycle(new OtherTaxe { Name = "Timbre", TypeId = TaxeTypeEnum.Rate, Value = 0.25 }, x => x.Id, (x, n) => x.Name = n, x => x.Name, s.SaveOtherTaxeAsync, s.GetOtherTaxesAsync, s.DeleteOtherTaxeAsync);
            await Cycle(new PaymentMode { Name = "Traite" }, x => x.Id, (x, n) => x.Name = n, x => x.Name, s.SavePaymentModeAsync, s.GetPaymentModesAsync, s.DeletePaymentModeAsync);
            // Families are listed by type, so the list delegate pins CUSTOMER, the type of the
            // saved family. With any other type the renamed entry would be missing from the list
            // and Single would fail.
            await Cycle(new ThirdPartyFamily { Name = "Grossistes", TypeId = ThirdPartyFamilyTypeEnum.CUSTOMER }, x => x.Id, (x, n) => x.Name = n, x => x.Name,
                s.SaveThirdPartyFamilyAsync, () => s.GetThirdPartyFamiliesAsync(ThirdPartyFamilyTypeEnum.CUSTOMER), s.DeleteThirdPartyFamilyAsync);
        }

        /// <summary>
        /// One family of each type is saved. The SUPPLIER list must then hold the supplier family
        /// and leave out the customer one; rows left by other tests are not counted.
        /// </summary>
        [Fact]
        public async Task Third_party_families_are_listed_by_type()
        {
            var s = _db.Service;
            var customers = Ok(await s.SaveThirdPartyFamilyAsync(new ThirdPartyFamily { Name = "Détaillants", TypeId = ThirdPartyFamilyTypeEnum.CUSTOMER }));
            var suppliers = Ok(await s.SaveThirdPartyFamilyAsync(new ThirdPartyFamily { Name = "Importateurs", TypeId = ThirdPartyFamilyTypeEnum.SUPPLIER }));
            var listed = (await s.GetThirdPartyFamiliesAsync(ThirdPartyFamilyTypeEnum.SUPPLIER)).List;
            Assert.Contains(listed, f => f.Id == suppliers.Id);
            Assert.DoesNotContain(listed, f => f.Id == customers.Id);
        }

        [Fact]
        public async Task Payment_condition_keeps_its_deadline_items()
        {
            var s = _db.Service;
            var mode = Ok(await s.SavePaymentModeAsync(new PaymentMode { Name = "Chèque" }));
            var condition = Ok(await s.SavePaymentConditionAsync(new PaymentCondition { Name = "30% à 30 jours, 70% à 60 jours" }));
            // Two deadline lines share one payment mode, 30 at 30 days and 70 at 60 days, matching
            // the condition's name.
            var first = Ok(await s.SavePaymentConditionItemAsync(new PaymentConditionItem { ConditionId = condition.Id, Value = 30, NumberOfDays = 30, PaymentModeId = mode.Id }));
            Ok(await s.SavePaymentConditionItemAsync(new PaymentConditionItem { ConditionId = condition.Id, Value = 70, NumberOfDays = 60, PaymentModeId = mode.Id }));

            Assert.Equal(condition.Name, Ok(await s.GetPaymentConditionsAsync(condition.Id)).Name);
            var items = (await s.GetPaymentConditionItemsAsync(condition.Id)).List.OrderBy(i => i.NumberOfDays).ToList();
            Assert.Equal(new[] { 30.0, 70.0 }, items.Select(i => i.Value));
            Assert.Equal(new[] { 30, 60 }, items.Select(i => i.NumberOfDays));

            // The first line goes from 30 to 40, and the 60-day line (items[1] after the sort by
            // days) is deleted. Ok over the item list then yields the one line left, the updated
            // one with 40.
            first.Value = 40;
            Ok(await s.SavePaymentConditionItemAsync(first));
            Assert.True((await s.DeletePaymentConditionItemAsync(items[1].Id)).IsOperationSuccess);
            Assert.Equal(40, Ok(await s.GetPaymentConditionItemsAsync(condition.Id)).Value);

            Assert.True((await s.DeletePaymentConditionAsync(condition.Id)).IsOperationSuccess);
            Assert.DoesNotContain((await s.GetPaymentConditionsAsync()).List, c => c.Id == condition.Id);
        }

        [Fact]
        public async Task Warehouses_of_a_folder_are_saved_with_the_default_one_and_deleted()
        {
            var s = _db.Service;
            var folder = await _db.NewFolderAsync("Warehouse folder");
            var other = await _db.NewFolderAsync("Warehouse folder 2");
            // Two warehouses belong to the first folder's company, with the main one marked
            // default. A third belongs to another company, and the company filter must leave it
            // out.
            var main = Ok(await s.SaveWarehouseAsync(new Warehouse { Name = "Magasin Principal", City = "Rabat", IsDefault = true, CompanyId = folder.Company.Id }));
            var depot = Ok(await s.SaveWarehouseAsync(new Warehouse { Name = "Dépôt", City = "Salé", CompanyId = folder.Company.Id }));
            Ok(await s.SaveWarehouseAsync(new Warehouse { Name = "Ailleurs", CompanyId = other.Company.Id }));

            depot.City = "Témara";
            Ok(await s.SaveWarehouseAsync(depot));
            var listed = (await s.GetWarehousesAsync(folder.Company.Id)).List;
            // Ids are sorted before comparing, so the list must hold exactly main and depot
            // whatever order the service returns them in. Only main may be flagged default.
            Assert.Equal(new[] { main.Id, depot.Id }, listed.Select(w => w.Id).OrderBy(i => i));
            Assert.Equal(main.Id, listed.Single(w => w.IsDefault).Id);
            Assert.Equal("Témara", listed.Single(w => w.Id == depot.Id).City);

            Assert.True((await s.DeleteWarehouseAsync(depot.Id)).IsOperationSuccess);
            // Once the depot is gone, Ok over the company's list yields its one remaining
            // warehouse, main.
            Assert.Equal(main.Id, Ok(await s.GetWarehousesAsync(folder.Company.Id)).Id);
        }

        [Fact]
        public async Task A_third_party_has_addresses_and_contacts_changed_and_deleted()
        {
            var s = _db.Service;
            var folder = await _db.NewFolderAsync("Address folder");
            var customerId = folder.Customer.Id;
            // A billing address and a contact are added to the folder's customer. AddAddressAsync
            // and AddContactAsync are called again below with the returned entities to change
            // them.
            var address = Ok(await s.AddAddressAsync(new Address { AdresseLine1 = "12 rue Atlas", City = "Fès", TypeId = AddressTypeEnum.BILLING, CustomerId = customerId }));
            var contact = Ok(await s.AddContactAsync(new Contact { Name = "Karim", Function = "Achats", CustomerId = customerId }));

            address.City = "Meknès";
            Ok(await s.AddAddressAsync(address));
            contact.Phone = "0600000000";
            Ok(await s.AddContactAsync(contact));

            // Addresses are fetched by customer and contacts by the contact's own id; each
            // assertion reads the value Ok yields.
            Assert.Equal("Meknès", Ok(await s.GetAddressesAsync(customerId: customerId)).City);
            Assert.Equal("0600000000", Ok(await s.GetContactsAsync(contact.Id)).Phone);
            // Changing the contact must leave an audit entry with action ContactUpdate, filed
            // under the Customer item name and the customer's id.
            Assert.Contains((await s.GetAuditsAsync(ItemsEnum.Customer.ToString(), customerId)).List, a => a.Action == "ContactUpdate");

            Assert.True((await s.DeleteAddresssAsync(new List<int> { address.Id }, null)).IsOperationSuccess);
            Assert.True((await s.DeleteContactsAsync(new List<int> { contact.Id }, null)).IsOperationSuccess);
            Assert.Empty((await s.GetAddressesAsync(customerId: customerId)).List);
            Assert.Empty((await s.GetContactsAsync(contact.Id)).List);
            // An id that is no longer there is reported as a failure.
            Assert.False((await s.DeleteContactsAsync(new List<int> { contact.Id }, null)).IsOperationSuccess);
        }

        [Fact]
        public async Task A_unit_or_bank_in_use_is_not_deleted_and_the_program_gets_false()
        {
            var f = await GestionTradeFolder.CreateAsync(_db, "refs-unit");
            var s = f.Service;
            var unit = Ok(await s.SaveUnitAsync(new Unit { Name = "Box", Alias = "bx" }));
            var p = f.ProductA;
            // Setting the product's unit and saving the product puts the unit in use before the
            // delete is tried.
            p.UnitId = unit.Id;
            Ok(await s.SaveProductAsync(p));
            // As UnitListViewModel.RemoveItem and BankListViewModel.RemoveItem call it: false shows "… est liée à …".
            Assert.False(await MiteNia.WPF.Gestion.AppContext.Current.DeleteUnitAsync(unit.Id));
            Assert.Contains((await s.GetUnitsAsync()).List, u => u.Id == unit.Id);
            var bank = Ok(await s.SaveBankAsync(new Bank { Name = "Bank refs" }));
            // The same check runs for a bank tied to the customer: AppContext returns false and
            // the bank stays listed.
            f.Customer.BankId = bank.Id;
            Ok(await s.SaveCustomerAsync(f.Customer));
            Assert.False(await MiteNia.WPF.Gestion.AppContext.Current.DeleteBankAsync(bank.Id));
            Assert.Contains((await s.GetBanksAsync()).List, b => b.Id == bank.Id);
        }
    }
}
