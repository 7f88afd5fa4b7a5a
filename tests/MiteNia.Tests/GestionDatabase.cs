using System;
using System.Linq;
using System.Threading.Tasks;
using MiteNia.Common.Communication;
using MiteNia.Common.Configuration;
using MiteNia.Gestion.Service;
using MiteNia.Gestion.Service.Data;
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
                using (var drop = new System.Data.SqlClient.SqlCommand("DROP DATABASE IF EXISTS MITENIA_GESTION", master))
                    drop.ExecuteNonQuery();
            }
            Created = Service.CreateDatabaseIfNotExiste();
        }

        /// <summary>
        /// A company folder with its current fiscal year (this calendar year) and one customer, as the
        /// folder wizard and the customer form save them; each call makes a new folder under the given name.
        /// </summary>
        public async Task<(Company Company, CompanyExercice Exercice, Customer Customer)> NewFolderAsync(string name)
        {
            var company = Ok(await Service.SaveCompanyAsync(new Company { Name = name, Currency = "Dirham", Symbole = "DH" }));
            var year = DateTime.Today.Year;
            var exercice = Ok(await Service.SaveCompanyExerciceAsync(new CompanyExercice
            {
                CompanyId = company.Id,
                StartDate = new DateTime(year, 1, 1),
                EndDate = new DateTime(year, 12, 31),
                IsCurrent = true
            }));
            company.CurrentExcerice = exercice;
            var customer = Ok(await Service.SaveCustomerAsync(new Customer
            {
                Name = name + " customer",
                CompanyId = company.Id,
                ExerciceId = exercice.Id,
                IsEnabled = true,
                Date = DateTime.Today
            }));
            return (company, exercice, customer);
        }

        /// <summary>
        /// A screen's save, which ends on a message box: WPF is not on this machine, so the box's missing
        /// assembly is where the save stops.
        /// </summary>
        public static async Task ScreenSaveAsync(Func<Task> save)
        {
            try
            {
                await save();
            }
            catch (System.IO.FileNotFoundException e) when (e.FileName?.StartsWith("PresentationFramework") == true)
            {
            }
        }

        /// <summary>
        /// A screen's Initialize starts its load without awaiting it: this initializes the screen and waits
        /// until a change of the given property finds done() true; open, when given, starts the load instead.
        /// </summary>
        public static async Task LoadScreenAsync(MiteNia.Common.WPF.ViewModelBase screen, string property, Func<bool> done, Action open = null)
        {
            var loaded = new TaskCompletionSource<bool>();
            screen.PropertyChanged += (o, e) => { if (e.PropertyName == property && done()) loaded.TrySetResult(true); };
            (open ?? (() => screen.Initialize(null)))();
            Assert.Same(loaded.Task, await Task.WhenAny(loaded.Task, Task.Delay(TimeSpan.FromMinutes(1))));
        }

        /// <summary>The single item of a successful service answer.</summary>
        public static T Ok<T>(ServiceMessage<T> message)
        {
            Assert.True(message.IsOperationSuccess, message.ErrorMessage);
            return message.List.Single();
        }
    }

    [CollectionDefinition("Gestion")]
    public class GestionCollection : ICollectionFixture<GestionDatabase>
    {
    }
}
