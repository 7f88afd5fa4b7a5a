/*
 * Drives the folder-level jobs of the Gestion service and of some screens against one shared
 * database. Each test creates its own company folder with a distinct name, so tests can run in any
 * order without seeing each other's rows. Most tests save through the service, read the rows back
 * and assert on them. The schema test writes upgrade scripts to disk, lowers the stored version,
 * and checks that the scripts ran in date order.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using MiteNia.Common.Configuration;
using MiteNia.Common.Cryptography;
using MiteNia.Gestion.Service.Data;
using MiteNia.Gestion.Service.Data.Enum;
using MiteNia.WPF.Gestion.ViewModel;
using Xunit;
using static MiteNia.Tests.GestionDatabase;

namespace MiteNia.Tests
{
    /// <summary>
    /// Company folders and fiscal years, users and rights, document numbers, audit trail,
    /// attachments and the schema version, through MiteNiaGestionService as the app calls it.
    /// </summary>
    [Collection("Gestion")]
    public class GestionFoldersTests
    {
        /// <summary>
        /// A single instance is shared by every test in the Gestion collection and handed in
        /// through the constructor, so rows left by one test stay visible to the others.
        /// </summary>
        private readonly GestionDatabase _db;

        public GestionFoldersTests(GestionDatabase db)
        {
            _db = db;
        }

        [Fact]
        public async Task CreateDatabaseIfNotExiste_restores_the_shipped_database_once()
        {
            // The fixture already created the database. Calling CreateDatabaseIfNotExiste a second
            // time still returns true, and the company saved just before is still listed, so the
            // existing database was not replaced.
            Assert.True(_db.Created);
            Assert.True(DBConfig.CheckDatabaseExists("MITENIA_GESTION"));
            var company = Ok(await _db.Service.SaveCompanyAsync(new Company { Name = "Kept folder", Currency = "Dirham", Symbole = "DH" }));

            Assert.True(_db.Service.CreateDatabaseIfNotExiste());
            Assert.Contains((await _db.Service.GetCompanysAsync()).List, c => c.Id == company.Id);
        }

        [Fact]
        public void Network_mode_builds_a_channel_over_the_whole_contract()
        {
            // AppContext.ConfigService's network branch; nothing answers on port 1.
            var factory = new System.ServiceModel.ChannelFactory<MiteNia.Gestion.Service.Interface.IMiteNiaGestionService>(
                new System.ServiceModel.BasicHttpBinding(), new System.ServiceModel.EndpointAddress("http://127.0.0.1:1/MiteNiaGestionService.svc"));
            // CreateChannel only builds the proxy and sends nothing, so this passes with no server
            // running. It fails if the contract interface cannot be turned into a channel.
            Assert.NotNull(factory.CreateChannel());
        }

        [Fact]
        public async Task Folder_is_created_with_its_fiscal_year_listed_and_deleted()
        {
            var s = _db.Service;
            var company = Ok(await s.SaveCompanyAsync(new Company { Name = "Folder job", Currency = "Dirham", Symbole = "DH" }));
            // IsCurrent marks this as the year that GetCompanyExercicesAsync returns when asked
            // for the current one with true.
            var exercice = Ok(await s.SaveCompanyExerciceAsync(new CompanyExercice
            { CompanyId = company.Id, StartDate = new DateTime(2026, 1, 1), EndDate = new DateTime(2026, 12, 31), IsCurrent = true }));

            Assert.Contains((await s.GetCompanysAsync()).List, c => c.Id == company.Id && c.Name == "Folder job");
            var current = Ok(await s.GetCompanyExercicesAsync(company.Id, true));
            Assert.Equal(exercice.Id, current.Id);
            Assert.Equal(new DateTime(2026, 12, 31), current.EndDate);
            var preferences = await s.GetCompanyPreferencessAsync(company.Id);
            Assert.True(preferences.IsOperationSuccess, preferences.ErrorMessage);
            // Saving the company also gave it exactly one preferences row.
            Assert.Single(preferences.List);

            // This folder has only a fiscal year and no customers, so deletion is allowed, unlike
            // the folder with customers tested further down.
            Assert.True((await s.DeleteCompanyAsync(company.Id)).IsOperationSuccess);
            Assert.DoesNotContain((await s.GetCompanysAsync()).List, c => c.Id == company.Id);
        }

        [Fact]
        public async Task The_company_card_saves_an_edited_field()
        {
            var folder = await _db.NewFolderAsync("Card folder");
            // The card is built with no company argument, so the folder's company is placed on
            // AppContext.Current before the view model is created.
            MiteNia.WPF.Gestion.AppContext.Current.Company = folder.Company;
            var card = new CompanyViewModel();
            // The load is treated as done once HasChanged is false, so the edit below is the only
            // change the save sees.
            await LoadScreenAsync(card, nameof(card.HasChanged), () => !card.HasChanged);

            card.Company.ICE = "001525874000088";
            Assert.True(card.SaveCommand.CanExecute(null));
            await ScreenSaveAsync(card.Save);
            // The new ICE is read back through the service, which proves the save reached the
            // database and not just the view model.
            Assert.Equal("001525874000088", (await _db.Service.GetCompanysAsync()).List.Single(c => c.Id == folder.Company.Id).ICE);
        }

        [Fact]
        public async Task Open_a_fiscal_year_lists_every_year_of_the_folder_only()
        {
            var s = _db.Service;
            var folder = await _db.NewFolderAsync("Years folder");
            // A second folder exists only so the listing below has to leave out its fiscal year.
            await _db.NewFolderAsync("Years folder 2");
            var past = Ok(await s.SaveCompanyExerciceAsync(new CompanyExercice
            { CompanyId = folder.Company.Id, StartDate = new DateTime(2020, 1, 1), EndDate = new DateTime(2020, 12, 31) }));
            // Passing null instead of true asks for every year. The 2020 year, although earlier,
            // is listed after the folder's own year, which was saved first.
            var years = (await s.GetCompanyExercicesAsync(folder.Company.Id, null)).List;
            Assert.Equal(new[] { folder.Exercice.Id, past.Id }, years.Select(e => e.Id));
        }

        [Fact]
        public async Task Folder_with_customers_is_not_deleted()
        {
            var folder = await _db.NewFolderAsync("Busy folder");
            // The folder from NewFolderAsync comes with a customer, so deletion is refused and the
            // company stays listed.
            Assert.False((await _db.Service.DeleteCompanyAsync(folder.Company.Id)).IsOperationSuccess);
            Assert.Contains((await _db.Service.GetCompanysAsync()).List, c => c.Id == folder.Company.Id);
        }

        [Fact]
        public async Task User_logs_in_with_the_right_password_only_gets_rights_and_is_deleted()
        {
            var s = _db.Service;
            var folder = await _db.NewFolderAsync("Users folder");
            // The salt is derived from the login and the email, and only the salted hash is
            // stored. CheckLogin gets the plain password, so a match depends on the stored salt.
            var salt = Hash.GenerateSHA256String("amina" + "amina@x.ma");
            var user = Ok(await s.SaveUserAsync(new User
            {
                Login = "amina", Name = "Amina", Email = "amina@x.ma", Salt = salt, Password = Hash.GenerateSHA256String("s3cret", salt),
                CompanyIds = new System.Collections.Generic.List<int> { folder.Company.Id }
            }));

            var logged = Ok(await s.CheckLogin("amina", "s3cret"));
            Assert.Equal(user.Id, logged.Id);
            Assert.Equal(new[] { folder.Company.Id }, logged.CompanyIds);
            Assert.False((await s.CheckLogin("amina", "wrong")).IsOperationSuccess);
            // A wrong password and an unknown login both fail in the same way.
            Assert.False((await s.CheckLogin("nobody", "s3cret")).IsOperationSuccess);

            var feature = (await s.GetFeaturesAsync()).List.Single(x => x.Name == "CustomerInvoice"); // shipped with the database
            Ok(await s.SaveFeatureRightAsync(new FeatureRight { FeatureId = feature.Id, UserId = user.Id, Read = true, Edit = true }));
            var right = Ok(await s.GetFeatureRightsAsync(user.Id));
            // Delete was never set, so it comes back false next to the Read and Edit that were
            // saved.
            Assert.True(right.Read && right.Edit && !right.Delete);

            // Edited as the user list edits it: the user as listed, saved back; the password still holds.
            user = (await s.GetUsersAsync()).List.Single(u => u.Id == user.Id);
            user.Function = "Comptable";
            Ok(await s.SaveUserAsync(user));
            // Saving the user as listed keeps both the password and the company links, since login
            // still works and returns the same company.
            Assert.Equal(new[] { folder.Company.Id }, Ok(await s.CheckLogin("amina", "s3cret")).CompanyIds);

            user.IsBlocked = true;
            Ok(await s.SaveUserAsync(user));
            // A blocked user is refused even with the right password.
            Assert.False((await s.CheckLogin("amina", "s3cret")).IsOperationSuccess);

            Assert.True((await s.DeleteUserAsync(user.Id)).IsOperationSuccess);
            Assert.DoesNotContain((await s.GetUsersAsync()).List, u => u.Id == user.Id);
        }

        [Fact]
        public async Task References_are_consecutive_per_kind_with_their_prefix()
        {
            var folder = await _db.NewFolderAsync("Numbers folder");
            var s = _db.Service;
            // Today's two-digit year and month, so March 2026 gives 2603 and the first invoice is
            // FAC2603-0001.
            var yymm = DateTime.Today.ToString("yyMM");
            var e = folder.Exercice.Id;
            var c = folder.Company.Id;

            Assert.Equal($"FAC{yymm}-0001", await s.GetReference(ItemsEnum.CustomerInvoice, e, c));
            Assert.Equal($"FAC{yymm}-0002", await s.GetReference(ItemsEnum.CustomerInvoice, e, c));
            // Each kind has its own counter: invoices have reached 0002 while quotations start at
            // 0001.
            Assert.Equal($"DVC{yymm}-0001", await s.GetReference(ItemsEnum.Quotation, e, c));
            // The customer number (no date part, per company) was taken by the folder's customer.
            Assert.Equal("CL0002", await s.GetReference(ItemsEnum.Customer, null, c));

            // Documents count again from 1 in the folder's next fiscal year.
            var next = Ok(await s.SaveCompanyExerciceAsync(new CompanyExercice
            { CompanyId = c, StartDate = folder.Exercice.StartDate.AddYears(1), EndDate = folder.Exercice.EndDate.AddYears(1) }));
            // The new fiscal year starts its invoices at 0001 again, yet the prefix still uses
            // today's month and not the year's dates.
            Assert.Equal($"FAC{yymm}-0001", await s.GetReference(ItemsEnum.CustomerInvoice, next.Id, c));
            // The first year's counter was not touched by the other year and goes on to 0003.
            Assert.Equal($"FAC{yymm}-0003", await s.GetReference(ItemsEnum.CustomerInvoice, e, c));
        }

        [Fact]
        public async Task An_audited_save_is_listed()
        {
            var folder = await _db.NewFolderAsync("Audit folder");
            var customer = folder.Customer;
            customer.Phone = "0522000000";
            Ok(await _db.Service.SaveCustomerAsync(customer));

            var audits = await _db.Service.GetAuditsAsync(ItemsEnum.Customer.ToString(), customer.Id);
            Assert.True(audits.IsOperationSuccess, audits.ErrorMessage);
            // Changing only the phone produces one Update entry, and its items name the Phone
            // field.
            var update = audits.List.Single(a => a.Action == "Update");
            Assert.Contains(update.Items, i => i.Name == nameof(Customer.Phone));
        }

        [Fact]
        public async Task A_file_is_attached_to_a_document_listed_and_deleted()
        {
            var s = _db.Service;
            var folder = await _db.NewFolderAsync("Attach folder");
            var attach = Ok(await s.SaveItemAttachAsync(new ItemAttach
            { Name = "scan", Extension = ".pdf", Date = DateTime.Today, ItemTypeId = ItemsEnum.Customer, ItemId = folder.Customer.Id }));
            // The attachment id is assigned on save, and the stored file is named from it plus the
            // extension.
            Assert.NotEqual(Guid.Empty, attach.Id);
            var sent = await s.SendFile(new FileTransferRequest { Folder = "Attachments", FileName = attach.Id + attach.Extension, Content = new byte[] { 1, 2, 3 } });
            Assert.True(sent.IsOperationSuccess, sent.ErrorMessage);

            Assert.Equal(attach.Id, Ok(await s.GetItemAttachsAsync(folder.Customer.Id, ItemsEnum.Customer)).Id);
            Assert.Equal(new byte[] { 1, 2, 3 }, (await s.GetFile(attach.Id + attach.Extension, "Attachments")).Content);
            // A folder of .. is refused.
            Assert.False((await s.SendFile(new FileTransferRequest { Folder = "..", FileName = "x.pdf", Content = new byte[0] })).IsOperationSuccess);

            Assert.True((await s.DeleteItemAttachAsync(attach.Id)).IsOperationSuccess);
            // Deleting the attachment leaves the customer with no attachments listed.
            Assert.Empty((await s.GetItemAttachsAsync(folder.Customer.Id, ItemsEnum.Customer)).List);
        }
    
        [Fact]
        public async Task Schema_update_applies_nothing_at_the_current_version_and_the_scripts_by_date_below_it()
        {
            Assert.True(await _db.Service.UpdateDatabaseSchema());
            // GROUP_CONCAT over every row gives just 1.0.0, so running the update at the current
            // version added no version row.
            Assert.Equal("1.0.0", Sql("SELECT GROUP_CONCAT(Number) FROM smg_database_version"));

            // Upgrade scripts are read from DbScript under the test's base directory. Their names
            // carry a date and a version after the first dot, with underscores in place of the
            // date's and version's separators.
            var dir = Path.Combine(AppContext.BaseDirectory, "DbScript");
            Directory.CreateDirectory(dir);
            try
            {
                // By name and by version the insert comes first; by date the table is created first.
                File.WriteAllText(Path.Combine(dir, "a.2026_03_01.0_9_5.sql"), "INSERT INTO smg_upgrade_check (Step) VALUES ('second')");
                File.WriteAllText(Path.Combine(dir, "b.2026_01_10.0_9_9.sql"), "CREATE TABLE smg_upgrade_check (Step VARCHAR(20))");
                // With the version lowered to 0.9.0, both scripts (0.9.5 and 0.9.9) fall between
                // it and 1.0.0, so both must run. The insert can only succeed if the create ran
                // first.
                Sql("UPDATE smg_database_version SET Number = '0.9.0' WHERE IsCurrent = 1");

                Assert.True(await _db.Service.UpdateDatabaseSchema());
                Assert.Equal("second", Sql("SELECT Step FROM smg_upgrade_check"));
                Assert.Equal("1.0.0", Sql("SELECT Number FROM smg_database_version WHERE IsCurrent = 1"));
            }
            finally
            {
                // The scripts and their table are removed even on failure, so later schema updates
                // in the shared database find neither.
                Directory.Delete(dir, true);
                Sql("DROP TABLE IF EXISTS smg_upgrade_check");
            }
        }

        /// <summary>
        /// Returns the first column of the first row as text, or null when the query gives no
        /// value.
        /// </summary>
        private static string Sql(string sql)
        {
            using (var connection = DBConfig.GetSqlConnection("MITENIA_GESTION"))
            {
                connection.Open();
                using (var command = new System.Data.SqlClient.SqlCommand(sql, connection))
                    return command.ExecuteScalar()?.ToString();
            }
        }
    }
}
