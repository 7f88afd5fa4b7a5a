/*
 * Acts as the WPF client's single gateway to the payroll service. One lazily created shared
 * instance holds the session state: company, exercise, period, user, rights and setting profile.
 * Almost every other member forwards one call to IMiteNiaPaieService and checks the returned
 * ServiceMessage. It then hands back the list or its first item, or turns a failure into a MiteNia
 * exception or an on-screen alert. Session values fill in omitted arguments, so the current
 * company, exercise and profile must be chosen before data calls give meaningful results. Several
 * reference lists are cached under the "Params" category and dropped after the saves and deletes
 * that change them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using System.Threading.Tasks;
using MiteNia.Common.Cache;
using MiteNia.Common.Communication;
using MiteNia.Common.Exception;
using MiteNia.Common.Log;
using MiteNia.Common.Util;
using MiteNia.Common.WPF;
using MiteNia.Paie.Service;
using MiteNia.Paie.Service.Data;
using MiteNia.Paie.Service.Data.Enum;
using MiteNia.Paie.Service.Interface;
using MiteNia.WPF.Paie.Helper;
using MiteNia.WPF.Paie.ViewModel;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("MiteNia.Tests")]

namespace MiteNia.WPF.Paie
{
    // The CacheManager.Core library brings a global namespace CacheManager that would hide Common's class.
    using CacheManager = MiteNia.Common.Cache.CacheManager;

    /// <summary>
    /// Reached through Current. Company, user, items, current tab and the service handle are
    /// static, so they are shared no matter which instance is used. Exercise, period, rights and
    /// setting profile live on the instance, so in practice on the one Current returns.
    /// </summary>
    public class AppContext
    {

        #region Staff

        /// <summary>
        /// A static auto-property, so a single DTabItem value is shared across the whole process,
        /// whatever instance is in hand.
        /// </summary>
        public static DTabItem _currentTab { get; set; }

        /// <summary>
        /// Backing field for Exercice; it stays null until first read, when the getter puts a
        /// placeholder exercise in it.
        /// </summary>
        private CompanyExercice _exercice;

        /// <summary>
        /// Backing field for Period; the getter replaces null with an empty CompanyExercicePeriod
        /// on first read.
        /// </summary>
        private CompanyExercicePeriod _period;

        /// <summary>
        /// Static store behind the instance Company property, so the selected company is
        /// process-wide and also readable without going through Current.
        /// </summary>
        public static Company _company { get; set; }

        /// <summary>
        /// Rights of the logged-in user, one entry per company; GetUserRight reads it and treats a
        /// null list the same as having no rights. Only this assembly and the test assembly can
        /// assign it.
        /// </summary>
        public List<CompanyRight> UserRights
        {
            get;
            internal set;
        }

        /// <summary>
        /// Starts as a new SettingProfile so its Id can be read before a profile is loaded.
        /// Profile-scoped loaders fall back to this Id when no profile id is given, and several
        /// cache keys embed it.
        /// </summary>
        internal SettingProfile SettingProfile { get; set; } = new SettingProfile();

        /// <summary>
        /// Created on first read of Items; the setter refuses null, so once created the dictionary
        /// is never reset to null.
        /// </summary>
        private static Dictionary<string, object> _items;
        /// <summary>
        /// The single shared instance, created on the first read of Current and kept for the rest
        /// of the process.
        /// </summary>
        private static AppContext _current;

        /// <summary>
        /// Folder that holds the executing assembly, recomputed on every read rather than stored.
        /// </summary>
        public static string RootPath
        {
            get
            {
                // CodeBase is a file URI rather than a plain path, so it has to be parsed before
                // it can be handed to the Path helpers.
                string codeBase = Assembly.GetExecutingAssembly().CodeBase;
                UriBuilder uri = new UriBuilder(codeBase);
                // Unescaping turns encoded characters such as %20 back into the real ones. Without
                // it a folder whose name contains a space would come back in a form that doesn't
                // exist on disk.
                string path = Uri.UnescapeDataString(uri.Path);
                return System.IO.Path.GetDirectoryName(path);
            }
        }

        /// <summary>
        /// Static backing field, so the logged-in user is shared by any AppContext instance and
        /// survives independently of Current.
        /// </summary>
        private static User _user;

        public User User
        {
            get => _user;
            set => _user = value;
        }

        /// <summary>
        /// Static handle to the main AppViewModel, readable and writable from this assembly and the
        /// tests.
        /// </summary>
        internal static AppViewModel AppViewModel { get; set; }

        /// <summary>
        /// Lazy singleton: the first read creates the instance and every later read returns that
        /// same object.
        /// </summary>
        public static AppContext Current => _current ?? (_current = new AppContext());

        public CompanyExercice Exercice
        {
            // With no exercise chosen, a placeholder is created with Guid.Empty as Id. It runs
            // from today to the day before the same date a year later, a one-year span. Callers
            // that default to Current.Exercice.Id therefore never meet a null exercise. The
            // placeholder stays until Exercice is assigned.
            get => _exercice
                   ?? (_exercice = new CompanyExercice {Id = Guid.Empty, StartDate = DateTime.Today, EndDate = DateTime.Today.AddYears(1).AddDays(-1)});
            set => _exercice = value;
        }

        public CompanyExercicePeriod Period
        {
            // An empty period is created on first read so Current.Period.Id can be read before any
            // period has been picked.
            get => _period ?? (_period = new CompanyExercicePeriod {});
            set => _period = value;
        }

        public Company Company
        {
            // Reads and writes the static _company, creating an empty Company the first time none
            // is set.
            get => _company ?? (_company = new Company());
            set => _company = value;
        }

        public static Dictionary<string, object> Items
        {
            // Created empty on first read and reused from then on.
            get => _items ?? (_items = new Dictionary<string, object>());
            set
            {
                // A null assignment is ignored, which keeps the getter from ever returning null.
                if (value != null)
                {
                    _items = value;
                }

            }
        }

        /// <summary>
        /// Shared service handle: either a WCF channel to a remote host or the in-process service
        /// class, as chosen by ConfigService.
        /// </summary>
        private static IMiteNiaPaieService _miteNiaPaieService;

        public static IMiteNiaPaieService MiteNiaPaieService
        {
            get
            {
                // The first access configures the service with the default address. Later reads
                // reuse the same handle until ConfigService is called again.
                if (_miteNiaPaieService == null)
                {
                    ConfigService();
                }

                return _miteNiaPaieService;
            }
        }

        /// <summary>
        /// Decides how the client reaches the payroll service and replaces the shared handle. A
        /// second call, for example with another address, swaps the handle for every later call,
        /// including calls made through the wrapper methods below.
        /// </summary>
        internal static void ConfigService(string address = null)
        {
            if (AppHelper.IsNetwork())
            {
                // An explicit address wins; null falls back to the address AppHelper reports for
                // network mode.
                address = address ?? AppHelper.GetNetworkAddress();
                // The endpoint is plain HTTP on port 8939 under the MiteNia.Paie.Service/all/
                // path; only the host part varies.
                string url = $"http://{address}:8939/MiteNia.Paie.Service/all/";
                // The client binding has to agree with the one the host exposes at that endpoint
                // for messages to be understood.
                ChannelFactory<IMiteNiaPaieService> channelFactory = new ChannelFactory<IMiteNiaPaieService>(new BasicHttpBinding());

                channelFactory.Endpoint.Address = new EndpointAddress(url);
                // CreateChannel returns a proxy implementing IMiteNiaPaieService. The connection
                // is opened by the first operation call, not here, so a wrong address only shows
                // up on first use.
                _miteNiaPaieService = channelFactory.CreateChannel();
            }
            else
            {
                // Outside network mode the service class runs inside this process, so calls reach
                // it directly with no WCF in between.
                _miteNiaPaieService = new MiteNiaPaieService();
            }
        }

        /// <summary>
        /// Synchronous pass-through to the service's create-if-missing database call; any exception
        /// propagates unchanged.
        /// </summary>
        public void CreateDatabaseIfNotExiste()
        {
            MiteNiaPaieService.CreateDatabaseIfNotExiste();
        }

        /// <summary>
        /// Returns the service task unchanged, so the bool and any exception come straight from the
        /// service.
        /// </summary>
        public Task<bool> BackupDatabaseAsync(string filename)
        {
            return MiteNiaPaieService.BackupDatabase(filename);
        }

        public Task<bool> RestoreDatabaseAsync(string filename)
        {
            return MiteNiaPaieService.RestoreDatabase(filename);
        }

        /// <summary>
        /// Asks the service for a text backup of the session company's data, with true as the
        /// second argument, and writes it to filename.
        /// </summary>
        public async Task GenerateBackupAsync(string filename)
        {
            string content = await MiteNiaPaieService.GenerateBackupAsync(Current.Company.Id, true);
            // WriteAllText creates the file or overwrites an existing one, and runs only after the
            // service reply has arrived.
            System.IO.File.WriteAllText(filename, content);
        }

        /// <summary>
        /// Reads the whole backup into memory on the calling thread, then returns the service's
        /// restore task. dispatchProgress is handed to the service so it can report progress as a
        /// number and a text.
        /// </summary>
        public Task RestoreFromBackupAsync(string filename, Action<double, string> dispatchProgress)
        {
            // A missing or unreadable file throws here, synchronously, before the service is
            // contacted and before any task exists.
            string content = System.IO.File.ReadAllText(filename);
            return MiteNiaPaieService.RestoreFromBackupAsync(content, dispatchProgress, true);
        }

        /// <summary>
        /// Blocks the caller until the schema update completes.
        /// </summary>
        public void UpdateDatabaseSchema()
        {
            // Awaiting inside Task.Run runs the continuation on the thread pool instead of the
            // caller's synchronization context. That lets the Wait below return when called from
            // the UI thread instead of deadlocking. A service failure surfaces from Wait as an
            // AggregateException.
            Task task = Task.Run(async () => { await MiteNiaPaieService.UpdateDatabaseSchema(); });
            task.Wait();
        }

        /// <summary>
        /// Round-trip check against the service; on success it returns the first string of the
        /// reply, or null when the reply list is empty.
        /// </summary>
        public async Task<string> Bing()
        {
            try
            {

                ServiceMessage<string> message = await MiteNiaPaieService.Bing();

                // A refused reply or a missing list counts as failure and is raised here, then
                // rewrapped by the catch below.
                if (!message.IsOperationSuccess || message.List == null)
                    throw new MiteNiaNonLoadException(message.ErrorMessage);

                return message.List.FirstOrDefault();
            }
            catch (Exception exception)
            {
                // Every failure, from the transport or from the reply check, reaches the caller as
                // MiteNiaNonLoadException. It is built from the caught exception's message and
                // that exception's InnerException; the caught exception itself is not attached.
                // The same pattern is used by almost every wrapper below.
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }
        }

        /// <summary>
        /// Uploads one file. The result is true on success, and any failure, including a refused
        /// reply, becomes MiteNiaNonLoadException.
        /// </summary>
        public async Task<bool> SendFile(FileTransferRequest fileToPush)
        {
            try
            {
                var message = await MiteNiaPaieService.SendFile(fileToPush);
                // The throw expression in the false branch means this method never returns false.
                return message.IsOperationSuccess ? true : throw new MiteNiaNonLoadException(message.ErrorMessage);
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }
        }

        /// <summary>
        /// Downloads a file by name and folder. The service returns the FileTransferRequest
        /// directly, with no success flag, so only exceptions signal failure.
        /// </summary>
        public async Task<FileTransferRequest> GetFile(string fileName, string folder)
        {
            try
            {
                return await MiteNiaPaieService.GetFile(fileName, folder);
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }
        }

        /// <summary>
        /// Effective access of the logged-in user to the session company. An admin always gets
        /// Full. Otherwise the first right whose CompanyId matches the session company decides, and
        /// no match or a null UserRights gives None. User must be set before calling.
        /// </summary>
        public AccessTypeEnum GetUserRight()
        {
            // If several rights exist for the same company only the first in list order counts.
            var currentRight = UserRights?.FirstOrDefault(a => a.CompanyId == Company.Id);
            return User.IsAdmin ? AccessTypeEnum.Full : currentRight?.Access ?? AccessTypeEnum.None;
        }

        #endregion

        #region AccountBalance

        /// <summary>
        /// Account balances of a bulletin; bulletinId goes to the service unchanged, null included.
        /// </summary>
        internal async Task<List<AccountBalance>> GetAccountBalancesAsync(Guid? bulletinId)
        {
            try
            {
                ServiceMessage<AccountBalance> message = await MiteNiaPaieService.GetAccountBalancesAsync(bulletinId);

                // A refused reply and a null list both count as load failures, so callers get
                // either a list or an exception, never null.
                if (!message.IsOperationSuccess || message.List == null)
                    throw new MiteNiaNonLoadException(message.ErrorMessage);

                return message.List;
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }
        }

        /// <summary>
        /// Returns the service's copy of the saved record, which replaces the caller's reference.
        /// It is null if the reply list is empty.
        /// </summary>
        internal async Task<AccountBalance> SaveAccountBalanceAsync(AccountBalance accountBalance)
        {
            try
            {
                ServiceMessage<AccountBalance> message = await MiteNiaPaieService.SaveAccountBalanceAsync(accountBalance);

                if (!message.IsOperationSuccess || message.List == null)
                    throw new MiteNiaNonSaveException(message.ErrorMessage);

                accountBalance = message.List.FirstOrDefault();
            }
            catch (Exception exception)
            {
                // Save failures, from the reply or the transport, reach the caller as
                // MiteNiaNonSaveException.
                throw new MiteNiaNonSaveException(exception.Message, exception.InnerException);
            }

            return accountBalance;
        }

        /// <summary>
        /// Returns the service's success flag, so a refused delete gives false; only transport
        /// errors throw, as MiteNiaNonLoadException.
        /// </summary>
        internal async Task<bool> DeleteAccountBalanceAsync(Guid id)
        {
            try
            {
                ServiceMessage<AccountBalance> message = await MiteNiaPaieService.DeleteAccountBalanceAsync(id);
                return message.IsOperationSuccess;
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }
        }

        /// <summary>
        /// Loads the account journal summary for an exercise, optionally narrowed by period,
        /// employee and tag.
        /// </summary>
        internal async Task<AccountBalance> GetJournalAccountAsync(Guid? exerciceId = null, Guid? periodId = null, Guid? employeeId = null, Guid? tagId = null)
        {
            try
            {
                exerciceId = exerciceId ?? Current.Exercice.Id;
                // Guid.Empty is the no-period marker and is sent as null. Example: a call with no
                // arguments sends the session exercise id and a null period.
                periodId = periodId == Guid.Empty ? null : periodId;

                ServiceMessage<AccountBalance> message = await MiteNiaPaieService.GetJournalAccountAsync(exerciceId, periodId, employeeId, tagId);

                if (!message.IsOperationSuccess || message.List == null)
                    throw new MiteNiaNonLoadException(message.ErrorMessage);

                // Only the first entry of the reply is returned, or null when the list is empty.
                return message.List.FirstOrDefault();
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }
        }

        #endregion

        #region AdditionalHours

        /// <summary>
        /// Additional hours filtered by bulletin and employee, always within the session exercise;
        /// there is no exercise argument.
        /// </summary>
        internal async Task<List<AdditionalHours>> GetAdditionalHourssAsync(Guid? bulletinId, Guid? employeeId)
        {
            try
            {
                // Guid.Empty as bulletin means no filter and is sent as null.
                bulletinId = bulletinId == Guid.Empty ? null : bulletinId;

                ServiceMessage<AdditionalHours> message = await MiteNiaPaieService.GetAdditionalHourssAsync(bulletinId, Current.Exercice.Id, employeeId);

                // A refused reply raises MiteNiaNonSaveException here. The catch rewraps it, so
                // callers of this loader always see MiteNiaNonLoadException.
                if (!message.IsOperationSuccess || message.List == null)
                    throw new MiteNiaNonSaveException(message.ErrorMessage);

                return message.List;
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }
        }

        /// <summary>
        /// Saves one entry and returns the first item of the reply.
        /// </summary>
        internal async Task<AdditionalHours> SaveAdditionalHoursAsync(AdditionalHours additionalHours)
        {
            try
            {
                ServiceMessage<AdditionalHours> message = await MiteNiaPaieService.SaveAdditionalHoursAsync(additionalHours);

                if (!message.IsOperationSuccess || message.List == null)
                    throw new MiteNiaNonSaveException(message.ErrorMessage);

                return message.List.FirstOrDefault();
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonSaveException(exception.Message, exception.InnerException);
            }
        }

        /// <summary>
        /// Saves a whole batch in one service call. Success returns nothing and any refusal throws
        /// MiteNiaNonSaveException.
        /// </summary>
        internal async Task SaveAdditionalHoursListAsync(List<AdditionalHours> additionalHoursList)
        {
            try
            {
                var message = await MiteNiaPaieService.SaveAdditionalHoursListAsync(additionalHoursList);

                if (!message.IsOperationSuccess)
                {
                    throw new MiteNiaNonSaveException(message.ErrorMessage);
                }
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonSaveException(exception.Message, exception.InnerException);
            }
        }

        /// <summary>
        /// Deletes one entry; a refusal gives false and only transport errors throw.
        /// </summary>
        internal async Task<bool> DeleteAdditionalHoursAsync(Guid id)
        {
            try
            {
                ServiceMessage<AdditionalHours> message = await MiteNiaPaieService.DeleteAdditionalHoursAsync(id);
                return message.IsOperationSuccess;
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }
        }

        /// <summary>
        /// Deletes several entries in one call. The result is the single success flag the service
        /// returns for the whole batch.
        /// </summary>
        internal async Task<bool> DeleteAdditionalHoursListAsync(List<Guid> Ids)
        {
            try
            {
                ServiceMessage<AdditionalHours> message = await MiteNiaPaieService.DeleteAdditionalHoursListAsync(Ids);
                return message.IsOperationSuccess;
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }
        }

        #endregion

        #region AdditionalHoursType

        /// <summary>
        /// Loads every additional hours type; there is no filter.
        /// </summary>
        internal async Task<List<AdditionalHoursType>> GetAdditionalHoursTypesAsync()
        {
            // Starting value only. Success replaces it with the reply list, and every failure path
            // throws, so this empty list is not what callers receive on error.
            var list = new List<AdditionalHoursType>();
            try
            {
                ServiceMessage<AdditionalHoursType> message = await MiteNiaPaieService.GetAdditionalHoursTypesAsync();

                // Success needs both the flag and a list. Otherwise the error message becomes an
                // exception that the catch turns into MiteNiaNonLoadException.
                if (message.IsOperationSuccess && message.List != null)
                    list = message.List;
                else
                    throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }

            return list;
        }

        /// <summary>
        /// Returns the saved type as the service sent it back, replacing the caller's reference.
        /// </summary>
        internal async Task<AdditionalHoursType> SaveAdditionalHoursTypeAsync(AdditionalHoursType additionalHoursType)
        {
            try
            {
                ServiceMessage<AdditionalHoursType> message = await MiteNiaPaieService.SaveAdditionalHoursTypeAsync(additionalHoursType);

                if (message.IsOperationSuccess && message.List != null)
                    additionalHoursType = message.List.FirstOrDefault();
                else
                    throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonSaveException(exception.Message, exception.InnerException);
            }

            return additionalHoursType;
        }

        /// <summary>
        /// True on success. A refusal throws, and the catch reports it as MiteNiaNonLoadException,
        /// so false is never returned.
        /// </summary>
        internal async Task<bool> DeleteAdditionalHoursTypeAsync(Guid id)
        {
            try
            {
                ServiceMessage<AdditionalHoursType> message = await MiteNiaPaieService.DeleteAdditionalHoursTypeAsync(id);

                if (message.IsOperationSuccess)
                    return true;
                else
                    throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }
        }

        #endregion

        #region Bank

        /// <summary>
        /// Unlike most loaders here, failures are shown with Utility.AlerteError and not thrown. An
        /// empty list comes back both when there are no banks and when loading failed.
        /// </summary>
        internal async Task<List<Bank>> GetBanksAsync()
        {
            var list = new List<Bank>();
            try
            {
                ServiceMessage<Bank> message = await MiteNiaPaieService.GetBanksAsync();

                // Both the success flag and a non-null list are required before the reply replaces
                // the empty starting list.
                if (message.IsOperationSuccess && message.List != null)
                    list = message.List;
                else
                    Utility.AlerteError(message.ErrorMessage, false);
            }
            catch (Exception exception)
            {
                Utility.AlerteError(exception.Message, false);
            }

            return list;
        }

        /// <summary>
        /// On failure the alert is shown and the caller's own bank object comes back unchanged; no
        /// exception leaves this method.
        /// </summary>
        internal async Task<Bank> SaveBankAsync(Bank bank)
        {
            try
            {
                ServiceMessage<Bank> message = await MiteNiaPaieService.SaveBankAsync(bank);

                if (message.IsOperationSuccess && message.List != null)
                    bank = message.List.FirstOrDefault();
                else
                    Utility.AlerteError(message.ErrorMessage, false);
            }
            catch (Exception exception)
            {
                Utility.AlerteError(exception.Message, false);
            }

            return bank;
        }

        /// <summary>
        /// True only when the service confirms. A refusal returns false silently, and a transport
        /// error is alerted and also ends in false.
        /// </summary>
        internal async Task<bool> DeleteBankAsync(Guid id)
        {
            try
            {
                ServiceMessage<Bank> message = await MiteNiaPaieService.DeleteBankAsync(id);

                if (message.IsOperationSuccess)
                    return true;
            }
            catch (Exception exception)
            {
                Utility.AlerteError(exception.Message, false);
            }

            return false;
        }

        #endregion

        #region BulletinCnss

        /// <summary>
        /// CNSS bulletins of the session exercise, optionally narrowed to one period; a null period
        /// is sent as null.
        /// </summary>
        internal async Task<List<BulletinCnss>> GetBulletinCnsssAsync(Guid? periodId = null)
        {
            try
            {
                ServiceMessage<BulletinCnss> message = await MiteNiaPaieService.GetBulletinCnsssAsync(periodId, Current.Exercice.Id);

                if (message.IsOperationSuccess && message.List != null)
                    return message.List;
                else
                    throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }
        }

        /// <summary>
        /// On success the argument is replaced with the first item of the reply before being
        /// returned.
        /// </summary>
        internal async Task<BulletinCnss> SaveBulletinCnssAsync(BulletinCnss bulletinCnss)
        {
            try
            {
                ServiceMessage<BulletinCnss> message = await MiteNiaPaieService.SaveBulletinCnssAsync(bulletinCnss);

                if (message.IsOperationSuccess && message.List != null)
                    bulletinCnss = message.List.FirstOrDefault();
                else
                    throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonSaveException(exception.Message, exception.InnerException);
            }

            return bulletinCnss;
        }

        /// <summary>
        /// A refusal gives false; transport errors throw MiteNiaNonLoadException.
        /// </summary>
        internal async Task<bool> DeleteBulletinCnssAsync(Guid id)
        {
            try
            {
                ServiceMessage<BulletinCnss> message = await MiteNiaPaieService.DeleteBulletinCnssAsync(id);
                return message.IsOperationSuccess;
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }
        }

        #endregion

        #region BulletinPayment

        /// <summary>
        /// All four filters go to the service unchanged, nulls included; nothing is filled in from
        /// the session here.
        /// </summary>
        internal async Task<List<BulletinPayment>> GetBulletinPaymentsAsync(Guid? periodId, Guid? methodId, int? paymentTypeId, int? order)
        {
            try
            {
                ServiceMessage<BulletinPayment> message = await MiteNiaPaieService.GetBulletinPaymentsAsync(periodId, methodId, paymentTypeId, order);

                if (!message.IsOperationSuccess || message.List == null)
                    throw new MiteNiaNonLoadException(message.ErrorMessage);

                return message.List;
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }
        }

        /// <summary>
        /// Save failures, from the reply or the transport, reach the caller as
        /// MiteNiaNonSaveException.
        /// </summary>
        internal async Task<BulletinPayment> SaveBulletinPaymentAsync(BulletinPayment bulletinPayment)
        {
            try
            {
                ServiceMessage<BulletinPayment> message = await MiteNiaPaieService.SaveBulletinPaymentAsync(bulletinPayment);

                if (message.IsOperationSuccess && message.List != null)
                    bulletinPayment = message.List.FirstOrDefault();
                else
                    throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonSaveException(exception.Message, exception.InnerException);
            }

            return bulletinPayment;
        }

        /// <summary>
        /// True on success. A refusal throws and is rewrapped as MiteNiaNonLoadException, so false
        /// is never returned.
        /// </summary>
        internal async Task<bool> DeleteBulletinPaymentAsync(Guid id)
        {
            try
            {
                ServiceMessage<BulletinPayment> message = await MiteNiaPaieService.DeleteBulletinPaymentAsync(id);

                if (message.IsOperationSuccess)
                    return true;
                else
                    throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }
        }

        #endregion

        #region City

        /// <summary>
        /// Cities are requested from CacheManager under category "Params" and key "Cities", with
        /// the service call passed as the loader.
        /// </summary>
        internal async Task<List<City>> GetCitysAsync()
        {
            try
            {
                // The lambda runs only when CacheManager needs to load the list, so a repeated
                // call can return without contacting the service.
                return await CacheManager.GetAsync("Params", "Cities", async () =>
                {
                    ServiceMessage<City> message = await MiteNiaPaieService.GetCitysAsync();

                    // An exception thrown by the loader leaves through GetAsync and is rewrapped
                    // by the outer catch.
                    if (!message.IsOperationSuccess || message.List == null)
                        throw new MiteNiaNonLoadException(message.ErrorMessage);

                    return message.List;
                });
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }
        }

        /// <summary>
        /// Saves a city and invalidates the cached city list on success.
        /// </summary>
        internal async Task<City> SaveCityAsync(City city)
        {
            try
            {
                ServiceMessage<City> message = await MiteNiaPaieService.SaveCityAsync(city);

                if (message.IsOperationSuccess && message.List != null)
                {
                    // Removing the "Cities" entry after a successful save makes the next
                    // GetCitysAsync fetch a fresh list from the service.
                    CacheManager.RemoveFromCache("Params", "Cities");
                    return message.List.FirstOrDefault();
                }
                else
                    throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonSaveException(exception.Message, exception.InnerException);
            }
        }

        /// <summary>
        /// Deletes a city; a refusal returns false and leaves the cache untouched.
        /// </summary>
        internal async Task<bool> DeleteCityAsync(Guid id)
        {
            try
            {
                ServiceMessage<City> message = await MiteNiaPaieService.DeleteCityAsync(id);

                if (message.IsOperationSuccess)
                {
                    // Same cache removal as after a save, so the deleted city no longer appears in
                    // later reads.
                    CacheManager.RemoveFromCache("Params", "Cities");
                    return true;
                }
                else
                    return false;
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }
        }

        #endregion

        #region Company

        /// <summary>
        /// The id, null included, is passed to the service unchanged; nothing is defaulted from the
        /// session.
        /// </summary>
        internal async Task<List<Company>> GetCompanysAsync(Guid? id = null)
        {
            try
            {
                ServiceMessage<Company> message = await MiteNiaPaieService.GetCompanysAsync(id);

                if (!message.IsOperationSuccess || message.List == null)
                    throw new MiteNiaNonLoadException(message.ErrorMessage);

                return message.List;
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }
        }

        /// <summary>
        /// Returns the reply's first company. The session company held in Current is not replaced
        /// here.
        /// </summary>
        internal async Task<Company> SaveCompanyAsync(Company company)
        {
            try
            {
                ServiceMessage<Company> message = await MiteNiaPaieService.SaveCompanyAsync(company);

                if (message.IsOperationSuccess && message.List != null)
                    company = message.List.FirstOrDefault();
                else
                    throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonSaveException(exception.Message, exception.InnerException);
            }

            return company;
        }

        /// <summary>
        /// Errors are alerted, not thrown, and any failure or refusal ends in false.
        /// </summary>
        internal async Task<bool> DeleteCompanyAsync(Guid id)
        {
            try
            {
                ServiceMessage<Company> message = await MiteNiaPaieService.DeleteCompanyAsync(id);

                if (message.IsOperationSuccess)
                    return true;
            }
            catch (Exception exception)
            {
                Utility.AlerteError(exception.Message, false);
            }

            return false;
        }

        #endregion

        #region CompanyBank

        /// <summary>
        /// Bank accounts of the session company; there is no argument to choose another company.
        /// </summary>
        internal async Task<List<CompanyBank>> GetCompanyBanksAsync()
        {
            try
            {
                ServiceMessage<CompanyBank> message = await MiteNiaPaieService.GetCompanyBanksAsync(Company.Id);

                if (!message.IsOperationSuccess || message.List == null)
                    throw new MiteNiaNonLoadException(message.ErrorMessage);

                return message.List;
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }
        }

        /// <summary>
        /// Returns the first item of the reply; failures become MiteNiaNonSaveException.
        /// </summary>
        internal async Task<CompanyBank> SaveCompanyBankAsync(CompanyBank companyBank)
        {
            try
            {
                ServiceMessage<CompanyBank> message = await MiteNiaPaieService.SaveCompanyBankAsync(companyBank);

                if (!message.IsOperationSuccess || message.List == null)
                    throw new MiteNiaNonSaveException(message.ErrorMessage);

                return message.List.FirstOrDefault();
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonSaveException(exception.Message, exception.InnerException);
            }
        }

        /// <summary>
        /// A refusal gives false; transport errors throw MiteNiaNonLoadException.
        /// </summary>
        internal async Task<bool> DeleteCompanyBankAsync(Guid id)
        {
            try
            {
                ServiceMessage<CompanyBank> message = await MiteNiaPaieService.DeleteCompanyBankAsync(id);
                return message.IsOperationSuccess;
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }
        }

        #endregion

        #region CompanyExercice

        /// <summary>
        /// Exercises of the given company, or of the session company when none is given. current is
        /// passed through unchanged.
        /// </summary>
        internal async Task<List<CompanyExercice>> GetCompanyExercicesAsync(Guid? companyId = null, bool? current = null)
        {
            companyId = companyId ?? Current.Company.Id;

            try
            {
                ServiceMessage<CompanyExercice> message = await MiteNiaPaieService.GetCompanyExercicesAsync(companyId, current);

                if (!message.IsOperationSuccess || message.List == null)
                    throw new MiteNiaNonSaveException(message.ErrorMessage);

                return message.List;
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }
        }

        /// <summary>
        /// Default holiday list of a company, using the session company when none is given.
        /// </summary>
        internal async Task<List<SettingBasisHolidays>> GetDefaultHolidaysListAsync(Guid? companyId = null)
        {
            companyId = companyId ?? Current.Company.Id;

            try
            {
                // After the default above companyId always holds a value, so GetValueOrDefault
                // simply unwraps it.
                ServiceMessage<SettingBasisHolidays> message = await MiteNiaPaieService.GetDefaultHolidaysListAsync(companyId.GetValueOrDefault());

                if (!message.IsOperationSuccess || message.List == null)
                    throw new MiteNiaNonSaveException(message.ErrorMessage);

                return message.List;
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }
        }

        /// <summary>
        /// Returns the service's copy of the exercise, which replaces the caller's reference.
        /// </summary>
        internal async Task<CompanyExercice> SaveCompanyExerciceAsync(CompanyExercice companyExercice)
        {
            try
            {
                ServiceMessage<CompanyExercice> message = await MiteNiaPaieService.SaveCompanyExerciceAsync(companyExercice);

                if (!message.IsOperationSuccess || message.List == null)
                    throw new MiteNiaNonSaveException(message.ErrorMessage);

                companyExercice = message.List.FirstOrDefault();
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonSaveException(exception.Message, exception.InnerException);
            }

            return companyExercice;
        }

        /// <summary>
        /// Returns true or throws; a refusal is rewrapped as MiteNiaNonLoadException, so false
        /// never comes back.
        /// </summary>
        internal async Task<bool> DeleteCompanyExerciceAsync(Guid id)
        {
            try
            {
                ServiceMessage<CompanyExercice> message = await MiteNiaPaieService.DeleteCompanyExerciceAsync(id);

                if (!message.IsOperationSuccess)
                    throw new MiteNiaNonSaveException(message.ErrorMessage);

                return true;
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }
        }

        #endregion

        #region CompanyExercicePeriod

        /// <summary>
        /// Periods of an exercise, defaulting to the session exercise, with the current filter
        /// passed unchanged.
        /// </summary>
        internal async Task<List<CompanyExercicePeriod>> GetCompanyExercicePeriodsAsync(Guid? exerciceId = null, bool? current = null)
        {
            exerciceId = exerciceId ?? Exercice.Id;
            var list = new List<CompanyExercicePeriod>();

            try
            {
                ServiceMessage<CompanyExercicePeriod> message = await MiteNiaPaieService.GetCompanyExercicePeriodsAsync(exerciceId, current);

                // A refused reply is alerted and the empty starting list is returned; only
                // transport errors throw here.
                if (message.IsOperationSuccess && message.List != null)
                    list = message.List;
                else
                    Utility.AlerteError(message.ErrorMessage, false);
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }

            return list;
        }

        /// <summary>
        /// A refused save is alerted and the argument comes back unchanged; transport errors throw
        /// MiteNiaNonSaveException.
        /// </summary>
        internal async Task<CompanyExercicePeriod> SaveCompanyExercicePeriodAsync(CompanyExercicePeriod companyExercicePeriod)
        {
            try
            {
                ServiceMessage<CompanyExercicePeriod> message = await MiteNiaPaieService.SaveCompanyExercicePeriodAsync(companyExercicePeriod);

                if (message.IsOperationSuccess && message.List != null)
                    companyExercicePeriod = message.List.FirstOrDefault();
                else
                    Utility.AlerteError(message.ErrorMessage, false);
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonSaveException(exception.Message, exception.InnerException);
            }

            return companyExercicePeriod;
        }

        /// <summary>
        /// A refusal returns false without any alert; transport errors throw
        /// MiteNiaNonLoadException.
        /// </summary>
        internal async Task<bool> DeleteCompanyExercicePeriodAsync(Guid id)
        {
            try
            {
                ServiceMessage<CompanyExercicePeriod> message = await MiteNiaPaieService.DeleteCompanyExercicePeriodAsync(id);

                if (message.IsOperationSuccess)
                    return true;
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }

            return false;
        }

        #endregion

        #region CompanyRight

        /// <summary>
        /// Rights filtered by company and user.
        /// </summary>
        internal async Task<List<CompanyRight>> GetCompanyRightsAsync(Guid? companyId = null, Guid? userId = null)
        {
            try
            {
                // The session user is filled in only when neither filter is given. Example: no
                // arguments sends the current user's id with a null company. A company id alone
                // sends that company with a null user, so rights of every user of that company are
                // asked for, not only the current one.
                userId = !(companyId.HasValue || userId.HasValue) ? Current.User.Id : userId;

                ServiceMessage<CompanyRight> message = await MiteNiaPaieService.GetCompanyRightsAsync(companyId, userId);

                if (!message.IsOperationSuccess || message.List == null)
                    throw new MiteNiaNonLoadException(message.ErrorMessage);

                return message.List;
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }
        }

        /// <summary>
        /// Returns the service's copy of the right, which replaces the caller's reference.
        /// </summary>
        internal async Task<CompanyRight> SaveCompanyRightAsync(CompanyRight companyRight)
        {
            try
            {
                ServiceMessage<CompanyRight> message = await MiteNiaPaieService.SaveCompanyRightAsync(companyRight);

                if (!message.IsOperationSuccess || message.List == null)
                    throw new MiteNiaNonSaveException(message.ErrorMessage);

                companyRight = message.List.FirstOrDefault();
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonSaveException(exception.Message, exception.InnerException);
            }

            return companyRight;
        }

        /// <summary>
        /// A refusal gives false; transport errors throw MiteNiaNonLoadException.
        /// </summary>
        internal async Task<bool> DeleteCompanyRightAsync(Guid id)
        {
            try
            {
                ServiceMessage<CompanyRight> message = await MiteNiaPaieService.DeleteCompanyRightAsync(id);
                return message.IsOperationSuccess;
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }
        }

        #endregion

        #region Departement

        /// <summary>
        /// Departments of the session company. A refused reply is alerted and gives an empty list,
        /// while transport errors throw.
        /// </summary>
        internal async Task<List<Departement>> GetDepartementsAsync()
        {
            var list = new List<Departement>();
            try
            {
                ServiceMessage<Departement> message = await MiteNiaPaieService.GetDepartementsAsync(Current.Company.Id);

                if (message.IsOperationSuccess && message.List != null)
                    list = message.List;
                else
                    Utility.AlerteError(message.ErrorMessage, false);
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }

            return list;
        }

        /// <summary>
        /// A refusal is alerted and the argument is returned unchanged; transport errors throw
        /// MiteNiaNonSaveException.
        /// </summary>
        internal async Task<Departement> SaveDepartementAsync(Departement departement)
        {
            try
            {
                ServiceMessage<Departement> message = await MiteNiaPaieService.SaveDepartementAsync(departement);

                if (message.IsOperationSuccess && message.List != null)
                    departement = message.List.FirstOrDefault();
                else
                    Utility.AlerteError(message.ErrorMessage, false);
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonSaveException(exception.Message, exception.InnerException);
            }

            return departement;
        }

        /// <summary>
        /// Batch save in one call; any refusal throws MiteNiaNonSaveException.
        /// </summary>
        internal async Task SaveDepartementListAsync(List<Departement> departementList)
        {
            try
            {
                var message = await MiteNiaPaieService.SaveDepartementListAsync(departementList);

                if (!message.IsOperationSuccess)
                    throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonSaveException(exception.Message, exception.InnerException);
            }
        }

        /// <summary>
        /// Any failure ends in false: a refusal silently, a transport error after an alert.
        /// </summary>
        internal async Task<bool> DeleteDepartementAsync(Guid id)
        {
            try
            {
                ServiceMessage<Departement> message = await MiteNiaPaieService.DeleteDepartementAsync(id);

                if (message.IsOperationSuccess)
                    return true;
            }
            catch (Exception exception)
            {
                Utility.AlerteError(exception.Message, false);
            }

            return false;
        }

        #endregion

        #region Employee

        /// <summary>
        /// Employee search. Every filter except the company is passed unchanged, and details is
        /// forwarded as given.
        /// </summary>
        internal async Task<List<Employee>> GetEmployeesAsync(
            string keyWords = null,
            Guid? companyId = null,
            Guid? employeeId = null,
            int? contractId = null,
            Guid? departementId = null,
            Guid? functionId = null,
            EmployeeSituationEnum? situationId = null,
            bool details = false)
        {
            try
            {
                // A null company means the session company, so searches stay inside it unless
                // another id is given explicitly.
                companyId = companyId ?? Current.Company.Id;
      

                ServiceMessage<Employee> message = await MiteNiaPaieService.GetEmployeesAsync(keyWords, companyId, employeeId, contractId,
                    departementId, functionId, situationId, details);

                if (!message.IsOperationSuccess || message.List == null)
                    throw new MiteNiaNonLoadException(message.ErrorMessage);

                return message.List;

            }
            catch (Exception exception)
            {
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }
        }

        /// <summary>
        /// Employees of a period that have no bulletin yet for the given payment type and order,
        /// within the session company. A null period means the session period.
        /// </summary>
        internal async Task<List<Employee>> GetEmployeesWithOutBulletinAsync(Guid? periodId, PaymentTypeEnum type, int? order)
        {
            periodId = periodId ?? Current.Period.Id;

            try
            {
                ServiceMessage<Employee> message = await MiteNiaPaieService.GetEmployeesWithOutBulletinAsync(periodId, type, order, Current.Company.Id);

                if (!message.IsOperationSuccess || message.List == null)
                    throw new MiteNiaNonLoadException(message.ErrorMessage);

                return message.List;

            }
            catch (Exception exception)
            {
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }
        }


        /// <summary>
        /// Saves one employee after tying it to the session company.
        /// </summary>
        internal async Task<Employee> SaveEmployeeAsync(Employee employee)
        {
            try
            {
                // Overwrites any CompanyId the employee had. The caller's object is changed even
                // if the save then fails.
                employee.CompanyId = Current.Company.Id;
                ServiceMessage<Employee> message = await MiteNiaPaieService.SaveEmployeeAsync(employee);

                if (!message.IsOperationSuccess || message.List == null)
                    throw new MiteNiaNonSaveException(message.ErrorMessage);

                return message.List.FirstOrDefault();
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonSaveException(exception.Message, exception.InnerException);
            }
        }

        /// <summary>
        /// Batch save that stamps each employee with the session company and session setting
        /// profile before sending.
        /// </summary>
        internal async Task SaveEmployeeListAsync(List<Employee> employeeList)
        {
            try
            {
                // ForEach changes the caller's objects in place, so they keep the stamped ids
                // afterwards.
                employeeList.ForEach(a =>
                {
                    a.CompanyId = Current.Company.Id;
                    a.SettingProfileId = Current.SettingProfile.Id;
                }
                );

                // The session exercise id travels with the batch as a separate argument.
                var message = await MiteNiaPaieService.SaveEmployeeListAsync(employeeList, Current.Exercice.Id);

                if (!message.IsOperationSuccess)
                {
                    throw new MiteNiaNonSaveException(message.ErrorMessage);
                }
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonSaveException(exception.Message, exception.InnerException);
            }
        }

        /// <summary>
        /// A refusal gives false; transport errors are alerted and also give false.
        /// </summary>
        internal async Task<bool> DeleteEmployeeAsync(Guid id)
        {
            try
            {
                ServiceMessage<Employee> message = await MiteNiaPaieService.DeleteEmployeeAsync(id);
                return message.IsOperationSuccess;
            }
            catch (Exception exception)
            {
                Utility.AlerteError(exception.Message, false);
            }

            return false;
        }

        /// <summary>
        /// Navigation data for one employee, taken from the first item of the reply.
        /// </summary>
        internal async Task<Navigation> GetEmployeeNavigation(Guid employeeId)
        {
            try
            {
                ServiceMessage<Navigation> message = await MiteNiaPaieService.GetEmployeeNavigation(employeeId);

                if (!message.IsOperationSuccess || message.List == null)
                    throw new MiteNiaNonLoadException(message.ErrorMessage);

                return message.List.FirstOrDefault();
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }
        }
        /// <summary>
        /// Income tax state. Only the exercise is defaulted to the session one; the other filters
        /// go through as given.
        /// </summary>
        internal async Task<List<IncomeTaxState>> GetIncomeTaxStateAsync(Guid? employeeId = null, int? contractId = null, Guid? exerciceId = null, Guid? periodId = null, bool details = false)
        {
            try
            {
                exerciceId = exerciceId ?? Current.Exercice.Id;

                ServiceMessage<IncomeTaxState> message = await MiteNiaPaieService.GetIncomeTaxStateAsync(
                    employeeId,
                    contractId,
                    exerciceId,
                    periodId,
                    details);

                if (!message.IsOperationSuccess || message.List == null)
                    throw new MiteNiaNonLoadException(message.ErrorMessage);

                return message.List;

            }
            catch (Exception exception)
            {
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }
        }

        #endregion

        #region EmployeeBulletin

        /// <summary>
        /// Loads bulletins through one of two service calls, picked by periodId.
        /// </summary>
        internal async Task<List<EmployeeBulletin>> GetEmployeeBulletinsAsync(
             Guid? bulletinId = null,
             Guid? periodId = null,
             Guid? employeeId = null,
             PaymentTypeEnum? type = null,
             int? order = null,
             bool? validation = null,
             bool details = false,
             Guid? tagId = null,
             Guid? exerciceId = null)
        {

            // Guid.Empty as employee means no employee filter and is sent as null.
            employeeId = employeeId == Guid.Empty ? null : employeeId;

            try
            {
                exerciceId = exerciceId ?? Current.Exercice.Id;

                // Guid.Empty as period switches to the annual service call, which receives only
                // the employee, the exercise and details. Bulletin, type, order, validation and
                // tag are then ignored. Example: periodId Guid.Empty with an employee id calls
                // GetAnnualEmployeeBulletinAsync for that employee and exercise. A null period
                // takes the normal call instead.
                var message = periodId == Guid.Empty ?
                    await MiteNiaPaieService.GetAnnualEmployeeBulletinAsync(employeeId, null, null, null, exerciceId, null, details, null)
                : await MiteNiaPaieService.GetEmployeeBulletinsAsync(bulletinId, exerciceId, periodId, employeeId, type, order, validation, details, tagId);

                if (!message.IsOperationSuccess || message.List == null)
                    throw new MiteNiaNonLoadException(message.ErrorMessage);

                return message.List;

            }
            catch (Exception exception)
            {
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }
        }


        /// <summary>
        /// Annual bulletin query in which zero and Guid.Empty act as no filter.
        /// </summary>
        internal async Task<List<EmployeeBulletin>> GetAnnualEmployeeBulletinAsync(
             Guid? employeeId = null,
             int? contractId = null,
             Guid? departementId = null,
             int? months = null,
             Guid? exerciceId = null,
             Guid? periodId = null,
             bool details = false,
             Guid? tagId = null)
        {

            exerciceId = exerciceId ?? Current.Exercice.Id;
            // Example: contractId 0, months 0, periodId Guid.Empty and departementId Guid.Empty
            // are all sent as null. Any other value passes through unchanged.
            contractId = contractId == 0 ? null : contractId;
            periodId = periodId == Guid.Empty ? null : periodId;
            departementId = departementId == Guid.Empty ? null : departementId;
            months = months == 0 ? null : months;

            try
            {
                ServiceMessage<EmployeeBulletin> message = await MiteNiaPaieService.GetAnnualEmployeeBulletinAsync(employeeId, contractId, departementId, months, exerciceId, periodId, details, tagId);

                if (!message.IsOperationSuccess || message.List == null)
                    throw new MiteNiaNonLoadException(message.ErrorMessage);

                return message.List;

            }
            catch (Exception exception)
            {
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }
        }

        /// <summary>
        /// Asks the service to create bulletins from one BulletinCreation request; nothing is
        /// returned, and a refusal throws MiteNiaNonSaveException.
        /// </summary>
        internal async Task CreateEmployeeBulletinListAsync(BulletinCreation bulletinCreation)
        {
            try
            {
                var message = await MiteNiaPaieService.CreateEmployeeBulletinListAsync(bulletinCreation);

                if (!message.IsOperationSuccess)
                {
                    throw new MiteNiaNonSaveException(message.ErrorMessage);
                }
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonSaveException(exception.Message, exception.InnerException);
            }
        }

        /// <summary>
        /// The validate flag, true by default, is forwarded unchanged; a refusal throws
        /// MiteNiaNonSaveException.
        /// </summary>
        internal async Task ValidateEmployeeBulletinAsync(Guid bulletinId, bool validate = true)
        {
            try
            {
                EmptyServiceMessage message = await MiteNiaPaieService.ValidateEmployeeBulletinAsync(bulletinId, validate);

                if (!message.IsOperationSuccess)
                {
                    throw new MiteNiaNonSaveException(message.ErrorMessage);
                }
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonSaveException(exception.Message, exception.InnerException);
            }
        }


   

        /// <summary>
        /// Sends the whole id array and the nullable edit flag, true by default, in one call; a
        /// refusal throws MiteNiaNonSaveException.
        /// </summary>
        internal async Task EditBulletinsAsync(Guid[] bulletinIds, bool? edit = true)
        {
            try
            {
                EmptyServiceMessage message = await MiteNiaPaieService.EditBulletinsAsync(bulletinIds, edit);

                if (!message.IsOperationSuccess)
                {
                    throw new MiteNiaNonSaveException(message.ErrorMessage);
                }
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonSaveException(exception.Message, exception.InnerException);
            }
        }

        /// <summary>
        /// Returns the first item of the reply; failures become MiteNiaNonSaveException.
        /// </summary>
        internal async Task<EmployeeBulletin> SaveEmployeeBulletinAsync(EmployeeBulletin employeeBulletin)
        {
            try
            {
                ServiceMessage<EmployeeBulletin> message = await MiteNiaPaieService.SaveEmployeeBulletinAsync(employeeBulletin);

                if (!message.IsOperationSuccess || message.List == null)
                    throw new MiteNiaNonSaveException(message.ErrorMessage);

                return message.List.FirstOrDefault();
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonSaveException(exception.Message, exception.InnerException);
            }
        }

        /// <summary>
        /// A refusal gives false; transport errors throw MiteNiaNonLoadException.
        /// </summary>
        internal async Task<bool> DeleteEmployeeBulletinAsync(Guid id)
        {
            try
            {
                ServiceMessage<EmployeeBulletin> message = await MiteNiaPaieService.DeleteEmployeeBulletinAsync(id);
                return message.IsOperationSuccess;
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }
        }

        /// <summary>
        /// Navigation data around one bulletin, taken from the first reply item.
        /// </summary>
        internal async Task<Navigation> GetEmployeeBulletinNavigation(Guid bulletinId)
        {
            try
            {
                ServiceMessage<Navigation> message = await MiteNiaPaieService.GetEmployeeBulletinNavigation(bulletinId);

                if (!message.IsOperationSuccess || message.List == null)
                    throw new MiteNiaNonLoadException(message.ErrorMessage);

                return message.List.FirstOrDefault();
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }
        }

        #endregion

        #region EmployeeBulletinHoliday

        /// <summary>
        /// Holiday lines of bulletins, scoped to the session exercise unless another exercise is
        /// given.
        /// </summary>
        internal async Task<List<EmployeeBulletinHoliday>> GetEmployeeBulletinHolidaysAsync(Guid? employeeId = null, Guid? bulletinId = null, Guid? exerciceId = null)
        {
            try
            {
                exerciceId = exerciceId ?? Current.Exercice.Id;

                ServiceMessage<EmployeeBulletinHoliday> message = await MiteNiaPaieService.GetEmployeeBulletinHolidaysAsync(employeeId, bulletinId, exerciceId);

                if (!message.IsOperationSuccess || message.List == null)
                    throw new MiteNiaNonSaveException(message.ErrorMessage);

                return message.List;
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }
        }

        /// <summary>
        /// Replaces the argument with the saved copy from the reply before returning it.
        /// </summary>
        internal async Task<EmployeeBulletinHoliday> SaveEmployeeBulletinHolidayAsync(EmployeeBulletinHoliday employeeBulletinHoliday)
        {
            try
            {
                ServiceMessage<EmployeeBulletinHoliday> message = await MiteNiaPaieService.SaveEmployeeBulletinHolidayAsync(employeeBulletinHoliday);

                if (message.IsOperationSuccess && message.List != null)
                    employeeBulletinHoliday = message.List.FirstOrDefault();
                else
                    throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonSaveException(exception.Message, exception.InnerException);
            }

            return employeeBulletinHoliday;
        }

        /// <summary>
        /// Batch save in one call; a refusal throws MiteNiaNonSaveException.
        /// </summary>
        internal async Task SaveEmployeeBulletinHolidayListAsync(List<EmployeeBulletinHoliday> employeeBulletinHolidayList)
        {
            try
            {
                var message = await MiteNiaPaieService.SaveEmployeeBulletinHolidayListAsync(employeeBulletinHolidayList);

                if (!message.IsOperationSuccess)
                    throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonSaveException(exception.Message, exception.InnerException);
            }
        }

        /// <summary>
        /// True or an exception: a refusal throws and is rewrapped as MiteNiaNonLoadException.
        /// </summary>
        internal async Task<bool> DeleteEmployeeBulletinHolidayAsync(Guid id)
        {
            try
            {
                ServiceMessage<EmployeeBulletinHoliday> message = await MiteNiaPaieService.DeleteEmployeeBulletinHolidayAsync(id);

                if (!message.IsOperationSuccess)
                    throw new MiteNiaNonSaveException(message.ErrorMessage);

                return true;

            }
            catch (Exception exception)
            {
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }
        }

        /// <summary>
        /// Deletes several lines in one call; true or an exception, never false.
        /// </summary>
        internal async Task<bool> DeleteEmployeeBulletinHolidayListAsync(List<Guid> ids)
        {
            try
            {
                ServiceMessage<EmployeeBulletinHoliday> message = await MiteNiaPaieService.DeleteEmployeeBulletinHolidayListAsync(ids);

                if (!message.IsOperationSuccess)
                    throw new MiteNiaNonSaveException(message.ErrorMessage);

                return true;

            }
            catch (Exception exception)
            {
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }
        }


        #endregion

        #region EmployeeCategory

        /// <summary>
        /// Loads every employee category; there is no filter.
        /// </summary>
        internal async Task<List<EmployeeCategory>> GetEmployeeCategorysAsync()
        {
            var list = new List<EmployeeCategory>();
            try
            {
                ServiceMessage<EmployeeCategory> message = await MiteNiaPaieService.GetEmployeeCategorysAsync();

                if (message.IsOperationSuccess && message.List != null)
                    list = message.List;
                else
                    throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }

            return list;
        }

        /// <summary>
        /// Replaces the argument with the saved copy from the reply before returning it.
        /// </summary>
        internal async Task<EmployeeCategory> SaveEmployeeCategoryAsync(EmployeeCategory employeeCategory)
        {
            try
            {
                ServiceMessage<EmployeeCategory> message = await MiteNiaPaieService.SaveEmployeeCategoryAsync(employeeCategory);

                if (message.IsOperationSuccess && message.List != null)
                    employeeCategory = message.List.FirstOrDefault();
                else
                    throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonSaveException(exception.Message, exception.InnerException);
            }

            return employeeCategory;
        }

        /// <summary>
        /// True on success; a refusal throws and is reported as MiteNiaNonLoadException.
        /// </summary>
        internal async Task<bool> DeleteEmployeeCategoryAsync(Guid id)
        {
            try
            {
                ServiceMessage<EmployeeCategory> message = await MiteNiaPaieService.DeleteEmployeeCategoryAsync(id);

                if (message.IsOperationSuccess)
                    return true;
                else
                    throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }
        }

        #endregion

        #region EmployeeExerciceHoliday

        /// <summary>
        /// Holiday entitlements of an exercise, defaulting to the session exercise, optionally for
        /// one employee.
        /// </summary>
        internal async Task<List<EmployeeExerciceHoliday>> GetEmployeeExerciceHolidaysAsync(Guid? employeeId = null, Guid? exerciceId = null)
        {
            var list = new List<EmployeeExerciceHoliday>();
            try
            {
                exerciceId = exerciceId ?? Current.Exercice.Id;

                // The service takes the exercise first and the employee second, the reverse of
                // this method's parameter order.
                ServiceMessage<EmployeeExerciceHoliday> message = await MiteNiaPaieService.GetEmployeeExerciceHolidaysAsync(exerciceId, employeeId);

                if (message.IsOperationSuccess && message.List != null)
                    list = message.List;
                else
                    throw new MiteNiaNonLoadException(message.ErrorMessage);
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }
            return list;
        }

        /// <summary>
        /// Saves an entitlement, filling in the exercise when it is missing.
        /// </summary>
        internal async Task<EmployeeExerciceHoliday> SaveEmployeeExerciceHolidayAsync(EmployeeExerciceHoliday employeeExerciceHoliday)
        {
            try
            {
                // An exercise already set on the record is kept; only Guid.Empty is replaced by
                // the session exercise. The caller's object is changed.
                employeeExerciceHoliday.ExerciceId = employeeExerciceHoliday.ExerciceId != Guid.Empty ?
                 employeeExerciceHoliday.ExerciceId : Current.Exercice.Id;

                ServiceMessage<EmployeeExerciceHoliday> message = await MiteNiaPaieService.SaveEmployeeExerciceHolidayAsync(employeeExerciceHoliday);

                if (message.IsOperationSuccess && message.List != null)
                    employeeExerciceHoliday = message.List.FirstOrDefault();
                else
                    throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonSaveException(exception.Message, exception.InnerException);
            }

            return employeeExerciceHoliday;
        }

        /// <summary>
        /// A refusal gives false; transport errors throw MiteNiaNonLoadException.
        /// </summary>
        internal async Task<bool> DeleteEmployeeExerciceHolidayAsync(Guid id)
        {
            try
            {
                ServiceMessage<EmployeeExerciceHoliday> message = await MiteNiaPaieService.DeleteEmployeeExerciceHolidayAsync(id);
                return message.IsOperationSuccess;
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }
        }
        #endregion

        #region EmployeeHoliday

        /// <summary>
        /// Holidays within an exercise, defaulting to the session exercise, optionally for one
        /// employee and one reason id.
        /// </summary>
        internal async Task<List<EmployeeHoliday>> GetEmployeeHolidaysAsync(Guid? exerciceId = null, Guid? employeeId = null, int? raisonId = null)
        {
            var list = new List<EmployeeHoliday>();
            exerciceId = exerciceId ?? Current.Exercice.Id;
            try
            {

                ServiceMessage<EmployeeHoliday> message = await MiteNiaPaieService.GetEmployeeHolidaysAsync(exerciceId, employeeId, raisonId);

                if (message.IsOperationSuccess && message.List != null)
                    list = message.List;
                else
                    throw new MiteNiaNonLoadException(message.ErrorMessage);
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }
            return list;
        }

        /// <summary>
        /// Replaces the argument with the saved copy from the reply before returning it.
        /// </summary>
        internal async Task<EmployeeHoliday> SaveEmployeeHolidayAsync(EmployeeHoliday employeeHoliday)
        {
            try
            {
                ServiceMessage<EmployeeHoliday> message = await MiteNiaPaieService.SaveEmployeeHolidayAsync(employeeHoliday);

                if (message.IsOperationSuccess && message.List != null)
                    employeeHoliday = message.List.FirstOrDefault();
                else
                    throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonSaveException(exception.Message, exception.InnerException);
            }

            return employeeHoliday;
        }

        /// <summary>
        /// True on success; a refusal throws and is reported as MiteNiaNonLoadException.
        /// </summary>
        internal async Task<bool> DeleteEmployeeHolidayAsync(Guid id)
        {
            try
            {
                ServiceMessage<EmployeeHoliday> message = await MiteNiaPaieService.DeleteEmployeeHolidayAsync(id);

                if (message.IsOperationSuccess)
                    return true;
                else
                    throw new MiteNiaNonSaveException(message.ErrorMessage);

            }
            catch (Exception exception)
            {
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }
        }
        #endregion

        #region EmployeeHomeLoan

        /// <summary>
        /// Home loans of one employee; the employee id is required here.
        /// </summary>
        internal async Task<List<EmployeeHomeLoan>> GetEmployeeHomeLoansAsync(Guid employeeId)
        {
            try
            {
                ServiceMessage<EmployeeHomeLoan> message = await MiteNiaPaieService.GetEmployeeHomeLoansAsync(employeeId);

                if (!message.IsOperationSuccess || message.List == null)
                    throw new MiteNiaNonLoadException(message.ErrorMessage);

                return message.List;

            }
            catch (Exception exception)
            {
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }
        }

        /// <summary>
        /// Replaces the argument with the saved copy from the reply before returning it.
        /// </summary>
        internal async Task<EmployeeHomeLoan> SaveEmployeeHomeLoanAsync(EmployeeHomeLoan employeeHomeLoan)
        {
            try
            {
                ServiceMessage<EmployeeHomeLoan> message = await MiteNiaPaieService.SaveEmployeeHomeLoanAsync(employeeHomeLoan);

                if (message.IsOperationSuccess && message.List != null)
                    employeeHomeLoan = message.List.FirstOrDefault();
                else
                    throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonSaveException(exception.Message, exception.InnerException);
            }

            return employeeHomeLoan;
        }

        /// <summary>
        /// A refusal gives false; transport errors throw MiteNiaNonLoadException.
        /// </summary>
        internal async Task<bool> DeleteEmployeeHomeLoanAsync(Guid id)
        {
            try
            {
                ServiceMessage<EmployeeHomeLoan> message = await MiteNiaPaieService.DeleteEmployeeHomeLoanAsync(id);
                return message.IsOperationSuccess;
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }
        }

        #endregion

        #region EmployeeHomeLoanItem
        /// <summary>
        /// Loan items filtered by loan, employee and date range; every filter is optional and
        /// passed unchanged.
        /// </summary>
        internal async Task<List<EmployeeHomeLoanItem>> GetEmployeeHomeLoanItemsAsync(Guid? loanId = null, Guid? employeeId = null, DateTime? startDate = null, DateTime? endDate = null)
        {
            var list = new List<EmployeeHomeLoanItem>();
            try
            {
                ServiceMessage<EmployeeHomeLoanItem> message = await MiteNiaPaieService.GetEmployeeHomeLoanItemsAsync(loanId, employeeId, startDate, endDate);

                if (message.IsOperationSuccess && message.List != null)
                    list = message.List;
                else
                    throw new MiteNiaNonLoadException(message.ErrorMessage);
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }

            return list;
        }

        /// <summary>
        /// Replaces the argument with the saved copy from the reply before returning it.
        /// </summary>
        internal async Task<EmployeeHomeLoanItem> SaveEmployeeHomeLoanItemAsync(EmployeeHomeLoanItem employeeHomeLoanItem)
        {
            try
            {
                ServiceMessage<EmployeeHomeLoanItem> message = await MiteNiaPaieService.SaveEmployeeHomeLoanItemAsync(employeeHomeLoanItem);

                if (message.IsOperationSuccess && message.List != null)
                    employeeHomeLoanItem = message.List.FirstOrDefault();
                else
                    throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonSaveException(exception.Message, exception.InnerException);
            }

            return employeeHomeLoanItem;
        }

        /// <summary>
        /// A refusal gives false; transport errors throw MiteNiaNonLoadException.
        /// </summary>
        internal async Task<bool> DeleteEmployeeHomeLoanItemAsync(Guid id)
        {
            try
            {
                ServiceMessage<EmployeeHomeLoanItem> message = await MiteNiaPaieService.DeleteEmployeeHomeLoanItemAsync(id);
                return message.IsOperationSuccess;
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }
        }
        #endregion

        #region EmployeeRegime

        /// <summary>
        /// Loads every employee regime; there is no filter.
        /// </summary>
        internal async Task<List<EmployeeRegime>> GetEmployeeRegimesAsync()
        {

            try
            {
                ServiceMessage<EmployeeRegime> message = await MiteNiaPaieService.GetEmployeeRegimesAsync();

                if (!message.IsOperationSuccess || message.List == null)
                    throw new MiteNiaNonLoadException(message.ErrorMessage);

                return message.List;
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }
        }

        /// <summary>
        /// Returns the first item of the reply; failures become MiteNiaNonSaveException.
        /// </summary>
        internal async Task<EmployeeRegime> SaveEmployeeRegimeAsync(EmployeeRegime employeeRegime)
        {
            try
            {
                ServiceMessage<EmployeeRegime> message = await MiteNiaPaieService.SaveEmployeeRegimeAsync(employeeRegime);

                if (!message.IsOperationSuccess || message.List == null)
                    throw new MiteNiaNonSaveException(message.ErrorMessage);

                return message.List.FirstOrDefault();

            }
            catch (Exception exception)
            {
                throw new MiteNiaNonSaveException(exception.Message, exception.InnerException);
            }
        }

        /// <summary>
        /// A refusal gives false; transport errors throw MiteNiaNonLoadException.
        /// </summary>
        internal async Task<bool> DeleteEmployeeRegimeAsync(Guid id)
        {
            try
            {
                ServiceMessage<EmployeeRegime> message = await MiteNiaPaieService.DeleteEmployeeRegimeAsync(id);
                return message.IsOperationSuccess;
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }
        }

        #endregion

        #region EmployeeTag

        /// <summary>
        /// Loads every employee tag; a refusal or missing list throws MiteNiaNonLoadException.
        /// </summary>
        internal async Task<List<EmployeeTag>> GetEmployeeTagsAsync()
        {
            try
            {
                ServiceMessage<EmployeeTag> message = await MiteNiaPaieService.GetEmployeeTagsAsync();

                if (message.IsOperationSuccess && message.List != null)
                    return message.List;
                else
                    throw new MiteNiaNonLoadException(message.ErrorMessage);
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }
        }

        /// <summary>
        /// Replaces the argument with the saved copy from the reply before returning it.
        /// </summary>
        internal async Task<EmployeeTag> SaveEmployeeTagAsync(EmployeeTag employeeTag)
        {
            try
            {
                ServiceMessage<EmployeeTag> message = await MiteNiaPaieService.SaveEmployeeTagAsync(employeeTag);

                if (message.IsOperationSuccess && message.List != null)
                    employeeTag = message.List.FirstOrDefault();
                else
                    throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonSaveException(exception.Message, exception.InnerException);
            }

            return employeeTag;
        }

        /// <summary>
        /// A refusal gives false; transport errors throw MiteNiaNonLoadException.
        /// </summary>
        internal async Task<bool> DeleteEmployeeTagAsync(Guid id)
        {
            try
            {
                ServiceMessage<EmployeeTag> message = await MiteNiaPaieService.DeleteEmployeeTagAsync(id);

                return message.IsOperationSuccess;
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }
        }
        #endregion

        #region EmployeeWorkStoping

        /// <summary>
        /// Work stoppages within the session company, optionally for one employee, bulletin and
        /// situation id.
        /// </summary>
        internal async Task<List<EmployeeWorkStoping>> GetEmployeeWorkStopingsAsync(Guid? employeeId = null, Guid? bulletinId = null, int? situationId = null)
        {

            try
            {
                ServiceMessage<EmployeeWorkStoping> message = await MiteNiaPaieService.GetEmployeeWorkStopingsAsync(Current.Company.Id,employeeId, bulletinId, situationId);

                if (!message.IsOperationSuccess || message.List == null)
                    throw new MiteNiaNonSaveException(message.ErrorMessage);

                return message.List;
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }
        }

        /// <summary>
        /// Replaces the argument with the saved copy from the reply before returning it.
        /// </summary>
        internal async Task<EmployeeWorkStoping> SaveEmployeeWorkStopingAsync(EmployeeWorkStoping employeeWorkStoping)
        {
            try
            {
                ServiceMessage<EmployeeWorkStoping> message = await MiteNiaPaieService.SaveEmployeeWorkStopingAsync(employeeWorkStoping);

                if (message.IsOperationSuccess && message.List != null)
                    employeeWorkStoping = message.List.FirstOrDefault();
                else
                    throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonSaveException(exception.Message, exception.InnerException);
            }

            return employeeWorkStoping;
        }

        /// <summary>
        /// True or an exception: a refusal throws and is rewrapped as MiteNiaNonLoadException.
        /// </summary>
        internal async Task<bool> DeleteEmployeeWorkStopingAsync(Guid id)
        {
            try
            {
                ServiceMessage<EmployeeWorkStoping> message = await MiteNiaPaieService.DeleteEmployeeWorkStopingAsync(id);

                if (!message.IsOperationSuccess)
                    throw new MiteNiaNonSaveException(message.ErrorMessage);

                return true;

            }
            catch (Exception exception)
            {
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }
        }

        #endregion

        #region ExerciceReceipt

        /// <summary>
        /// Receipts of an exercise, defaulting to the session exercise.
        /// </summary>
        internal async Task<List<ExerciceReceipt>> GetExerciceReceiptsAsync(Guid? exerciceId = null)
        {
            exerciceId = exerciceId ?? Current.Exercice.Id;
            var list = new List<ExerciceReceipt>();

            try
            {
                ServiceMessage<ExerciceReceipt> message = await MiteNiaPaieService.GetExerciceReceiptsAsync(exerciceId);

                if (message.IsOperationSuccess && message.List != null)
                    list = message.List;
                else
                    throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }
            return list;
        }

        /// <summary>
        /// Saves a receipt into the session exercise.
        /// </summary>
        internal async Task<ExerciceReceipt> SaveExerciceReceiptAsync(ExerciceReceipt exerciceReceipt)
        {
            try
            {
                // Always overwrites ExerciceId with the session exercise, even when the receipt
                // already carried another one.
                exerciceReceipt.ExerciceId = Current.Exercice.Id;
                ServiceMessage<ExerciceReceipt> message = await MiteNiaPaieService.SaveExerciceReceiptAsync(exerciceReceipt);

                if (message.IsOperationSuccess && message.List != null)
                    exerciceReceipt = message.List.FirstOrDefault();
                else
                    throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonSaveException(exception.Message, exception.InnerException);
            }

            return exerciceReceipt;
        }

        /// <summary>
        /// Batch save in one call. Unlike the single save, the receipts' ExerciceId is not stamped
        /// here.
        /// </summary>
        internal async Task SaveExerciceReceiptListAsync(List<ExerciceReceipt> exerciceReceiptList)
        {
            try
            {
                var message = await MiteNiaPaieService.SaveExerciceReceiptListAsync(exerciceReceiptList);

                if (!message.IsOperationSuccess)
                    throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonSaveException(exception.Message, exception.InnerException);
            }
        }

        /// <summary>
        /// A refusal gives false; transport errors throw MiteNiaNonLoadException.
        /// </summary>
        internal async Task<bool> DeleteExerciceReceiptAsync(Guid id)
        {
            try
            {
                ServiceMessage<ExerciceReceipt> message = await MiteNiaPaieService.DeleteExerciceReceiptAsync(id);

                return message.IsOperationSuccess;
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }
        }

        #endregion

        #region ExerciceSaving

        /// <summary>
        /// Savings of the session exercise; there is no argument to pick another exercise.
        /// </summary>
        internal async Task<List<ExerciceSaving>> GetExerciceSavingsAsync()
        {
            var list = new List<ExerciceSaving>();

            try
            {
                // Current and Exercice are both created on demand, so this always yields the
                // session exercise id.
                ServiceMessage<ExerciceSaving> message = await MiteNiaPaieService.GetExerciceSavingsAsync(Current?.Exercice?.Id);

                if (message.IsOperationSuccess && message.List != null)
                    list = message.List;
                else
                    throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }
            return list;
        }

        /// <summary>
        /// Saved exactly as given; no exercise is stamped on the record here.
        /// </summary>
        internal async Task<ExerciceSaving> SaveExerciceSavingAsync(ExerciceSaving exerciceSaving)
        {
            try
            {

                ServiceMessage<ExerciceSaving> message = await MiteNiaPaieService.SaveExerciceSavingAsync(exerciceSaving);

                if (message.IsOperationSuccess && message.List != null)
                    exerciceSaving = message.List.FirstOrDefault();
                else
                    throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonSaveException(exception.Message, exception.InnerException);
            }

            return exerciceSaving;
        }

        /// <summary>
        /// Batch save in one call; a refusal throws MiteNiaNonSaveException.
        /// </summary>
        internal async Task SaveExerciceSavingListAsync(List<ExerciceSaving> exerciceSavingList)
        {
            try
            {
                var message = await MiteNiaPaieService.SaveExerciceSavingListAsync(exerciceSavingList);

                if (!message.IsOperationSuccess)
                    throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonSaveException(exception.Message, exception.InnerException);
            }


        }

        /// <summary>
        /// A refusal gives false; transport errors throw MiteNiaNonLoadException.
        /// </summary>
        internal async Task<bool> DeleteExerciceSavingAsync(Guid id)
        {
            try
            {
                ServiceMessage<ExerciceSaving> message = await MiteNiaPaieService.DeleteExerciceSavingAsync(id);

                return message.IsOperationSuccess;
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }
        }
        #endregion

        #region ExerciceStockOption

        /// <summary>
        /// Stock options of the session exercise; there is no argument to pick another exercise.
        /// </summary>
        internal async Task<List<ExerciceStockOption>> GetExerciceStockOptionsAsync()
        {
            var list = new List<ExerciceStockOption>();
            try
            {
                ServiceMessage<ExerciceStockOption> message = await MiteNiaPaieService.GetExerciceStockOptionsAsync(Current?.Exercice?.Id);
                if (message.IsOperationSuccess && message.List != null)
                    list = message.List;
                else
                    throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }

            return list;
        }

        /// <summary>
        /// Replaces the argument with the saved copy from the reply before returning it.
        /// </summary>
        internal async Task<ExerciceStockOption> SaveExerciceStockOptionAsync(ExerciceStockOption exerciceStockOption)
        {
            try
            {
                ServiceMessage<ExerciceStockOption> message = await MiteNiaPaieService.SaveExerciceStockOptionAsync(exerciceStockOption);

                if (message.IsOperationSuccess && message.List != null)
                    exerciceStockOption = message.List.FirstOrDefault();
                else
                    throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonSaveException(exception.Message, exception.InnerException);
            }

            return exerciceStockOption;
        }

        /// <summary>
        /// Batch save in one call; a refusal throws MiteNiaNonSaveException.
        /// </summary>
        internal async Task SaveExerciceStockOptionListAsync(List<ExerciceStockOption> exerciceStockOptionList)
        {
            try
            {
                var message = await MiteNiaPaieService.SaveExerciceStockOptionListAsync(exerciceStockOptionList);

                if (!message.IsOperationSuccess)
                    throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonSaveException(exception.Message, exception.InnerException);
            }
        }

        /// <summary>
        /// A refusal gives false; transport errors throw MiteNiaNonLoadException.
        /// </summary>
        internal async Task<bool> DeleteExerciceStockOptionAsync(Guid id)
        {
            try
            {
                ServiceMessage<ExerciceStockOption> message = await MiteNiaPaieService.DeleteExerciceStockOptionAsync(id);

                return message.IsOperationSuccess;
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }
        }

        #endregion

        #region Function
        /// <summary>
        /// Functions of the session company; a refused reply is alerted and gives an empty list.
        /// </summary>
        internal async Task<List<Function>> GetFunctionsAsync()
        {
            var list = new List<Function>();
            try
            {
                ServiceMessage<Function> message = await MiteNiaPaieService.GetFunctionsAsync(Current.Company.Id);

                if (message.IsOperationSuccess && message.List != null)
                    list = message.List;
                else
                    Utility.AlerteError(message.ErrorMessage, false);
            }
            catch (MiteNiaNonLoadException exception)
            {
                // Only MiteNiaNonLoadException is caught and alerted here; any other exception
                // from the call propagates unchanged to the caller.
                Utility.AlerteError(exception.Message, false);
            }

            return list;
        }

        /// <summary>
        /// Replaces the argument with the saved copy from the reply before returning it.
        /// </summary>
        internal async Task<Function> SaveFunctionAsync(Function function)
        {
            try
            {
                ServiceMessage<Function> message = await MiteNiaPaieService.SaveFunctionAsync(function);

                if (message.IsOperationSuccess && message.List != null)
                    function = message.List.FirstOrDefault();
                else
                    throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonSaveException(exception.Message, exception.InnerException);
            }

            return function;
        }

        /// <summary>
        /// Batch save in one call; a refusal throws MiteNiaNonSaveException.
        /// </summary>
        internal async Task SaveFunctionListAsync(List<Function> functionList)
        {
            try
            {
                var message = await MiteNiaPaieService.SaveFunctionListAsync(functionList);

                if (!message.IsOperationSuccess)
                    throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonSaveException(exception.Message, exception.InnerException);
            }
        }

        /// <summary>
        /// A refusal gives false silently; a transport error is alerted and also gives false.
        /// </summary>
        internal async Task<bool> DeleteFunctionAsync(Guid id)
        {
            try
            {
                ServiceMessage<Function> message = await MiteNiaPaieService.DeleteFunctionAsync(id);

                if (message.IsOperationSuccess)
                    return true;
            }
            catch (Exception exception)
            {
                Utility.AlerteError(exception.Message, false);
            }

            return false;
        }
        #endregion

        #region Loan

        /// <summary>
        /// Loans filtered by id, employee, refund state and bulletin; every filter is optional and
        /// passed unchanged.
        /// </summary>
        internal async Task<List<Loan>> GetLoansAsync(Guid? id = null, Guid? employeeId = null, bool? notRefunded = null, Guid? bulletinId = null)
        {
            try
            {

                ServiceMessage<Loan> message = await MiteNiaPaieService.GetLoansAsync(id, employeeId, notRefunded, bulletinId);

                if (message.IsOperationSuccess && message.List != null)
                    return message.List;
                else
                    throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }
        }

        /// <summary>
        /// Replaces the argument with the saved copy from the reply before returning it.
        /// </summary>
        internal async Task<Loan> SaveLoanAsync(Loan loan)
        {
            try
            {
                ServiceMessage<Loan> message = await MiteNiaPaieService.SaveLoanAsync(loan);

                if (message.IsOperationSuccess && message.List != null)
                    loan = message.List.FirstOrDefault();
                else
                    throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonSaveException(exception.Message, exception.InnerException);
            }

            return loan;
        }


        /// <summary>
        /// Batch save in one call; a refusal throws MiteNiaNonSaveException.
        /// </summary>
        internal async Task SaveLoanListAsync(List<Loan> loanList)
        {
            try
            {
                var message = await MiteNiaPaieService.SaveLoanListAsync(loanList);

                if (!message.IsOperationSuccess)
                    throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonSaveException(exception.Message, exception.InnerException);
            }
        }

        /// <summary>
        /// A refusal gives false; transport errors throw MiteNiaNonLoadException.
        /// </summary>
        internal async Task<bool> DeleteLoanAsync(Guid id)
        {
            try
            {
                ServiceMessage<Loan> message = await MiteNiaPaieService.DeleteLoanAsync(id);
                return message.IsOperationSuccess;
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }
        }

        #endregion

        #region LoanRefund

        /// <summary>
        /// Refunds filtered by loan and bulletin, both optional and passed unchanged.
        /// </summary>
        internal async Task<List<LoanRefund>> GetLoanRefundsAsync(Guid? loanId = null, Guid? bulletinId = null)
        {
            try
            {
                ServiceMessage<LoanRefund> message = await MiteNiaPaieService.GetLoanRefundsAsync(loanId, bulletinId);

                if (!message.IsOperationSuccess || message.List == null)
                    throw new MiteNiaNonSaveException(message.ErrorMessage);

                return message.List;
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }
        }

        /// <summary>
        /// Replaces the argument with the saved copy from the reply before returning it.
        /// </summary>
        internal async Task<LoanRefund> SaveLoanRefundAsync(
            LoanRefund loanRefund)
        {
            try
            {
                ServiceMessage<LoanRefund> message = await MiteNiaPaieService.SaveLoanRefundAsync(loanRefund);

                if (message.IsOperationSuccess && message.List != null)
                    loanRefund = message.List.FirstOrDefault();
                else
                    throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonSaveException(exception.Message, exception.InnerException);
            }

            return loanRefund;
        }

        /// <summary>
        /// True on success; a refusal throws and is reported as MiteNiaNonLoadException.
        /// </summary>
        internal async Task<bool> DeleteLoanRefundAsync(Guid id)
        {
            try
            {
                ServiceMessage<LoanRefund> message = await MiteNiaPaieService.DeleteLoanRefundAsync(id);

                if (message.IsOperationSuccess)
                    return true;
                else
                    throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }
        }

        /// <summary>
        /// Deletes several refunds in one call; true or an exception, never false.
        /// </summary>
        internal async Task<bool> DeleteLoanRefundListAsync(List<Guid> ids)
        {
            try
            {
                ServiceMessage<LoanRefund> message = await MiteNiaPaieService.DeleteLoanRefundListAsync(ids);

                if (message.IsOperationSuccess)
                    return true;
                else
                    throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }
        }
        #endregion

        #region Municipality
    

        /// <summary>
        /// Municipalities, optionally of one city, read through the Params cache.
        /// </summary>
        internal async Task<List<Municipality>> GetMunicipalitiesAsync(Guid? cityId = null)
        {
            try
            {
                // The key is "Municipalities" followed by the city id, and a null city gives the
                // bare "Municipalities" key. Each city's list and the unfiltered list are
                // therefore cached separately.
                return await CacheManager.GetAsync("Params", $"Municipalities{cityId}", async () =>
                {
                    ServiceMessage<Municipality> message = await MiteNiaPaieService.GetMunicipalitiesAsync(cityId);

                    if (!message.IsOperationSuccess || message.List == null)
                        throw new MiteNiaNonLoadException(message.ErrorMessage);

                    return message.List;
                });
            }
            catch (Exception exception)
            {
                // Only the message is carried over here; the caught exception's InnerException is
                // not passed on, unlike the other loaders.
                throw new MiteNiaNonLoadException(exception.Message);
            }
        }

        /// <summary>
        /// Saves a municipality and clears the whole parameter cache on success.
        /// </summary>
        internal async Task<Municipality> SaveMunicipalityAsync(Municipality municipality)
        {
            try
            {
                ServiceMessage<Municipality> message = await MiteNiaPaieService.SaveMunicipalityAsync(municipality);

                if (message.IsOperationSuccess && message.List != null)
                {
                    // Clearing the whole Params category removes every per-city municipality entry
                    // at once, along with the cities, settings and other lists cached there.
                    CacheManager.RemoveCategory("Params");

                    return message.List.FirstOrDefault();
                }
                else
                    throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonSaveException(exception.Message, exception.InnerException);
            }
        }

        /// <summary>
        /// Deletes a municipality; a refusal returns false and leaves the cache untouched.
        /// </summary>
        internal async Task<bool> DeleteMunicipalityAsync(Guid id)
        {
            try
            {
                ServiceMessage<Municipality> message = await MiteNiaPaieService.DeleteMunicipalityAsync(id);

                if (message.IsOperationSuccess)
                {
                    // Same full category clear as after a save, since the removed municipality may
                    // sit in any per-city entry.
                    CacheManager.RemoveCategory("Params");
                    return true;
                }
                else
                    return false;
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonSaveException(exception.Message, exception.InnerException);
            }
        }
        #endregion

        #region PaymentMethod

        /// <summary>
        /// Loads every payment method; failures reach the caller as MiteNiaNonLoadException.
        /// </summary>
        internal async Task<List<PaymentMethod>> GetPaymentMethodsAsync()
        {
            try
            {
                ServiceMessage<PaymentMethod> message = await MiteNiaPaieService.GetPaymentMethodsAsync();

                if (!message.IsOperationSuccess || message.List == null)
                    throw new MiteNiaNonSaveException(message.ErrorMessage);

                return message.List;
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }
        }

        /// <summary>
        /// Returns the first item of the reply; failures become MiteNiaNonSaveException.
        /// </summary>
        internal async Task<PaymentMethod> SavePaymentMethodAsync(PaymentMethod paymentMethod)
        {
            try
            {
                ServiceMessage<PaymentMethod> message = await MiteNiaPaieService.SavePaymentMethodAsync(paymentMethod);

                if (!message.IsOperationSuccess || message.List == null)
                    throw new MiteNiaNonSaveException(message.ErrorMessage);

                return message.List.FirstOrDefault();
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonSaveException(exception.Message, exception.InnerException);
            }
        }

        /// <summary>
        /// True or an exception: a refusal throws and is rewrapped as MiteNiaNonLoadException.
        /// </summary>
        internal async Task<bool> DeletePaymentMethodAsync(Guid id)
        {
            try
            {
                ServiceMessage<PaymentMethod> message = await MiteNiaPaieService.DeletePaymentMethodAsync(id);

                if (!message.IsOperationSuccess)
                    throw new MiteNiaNonSaveException(message.ErrorMessage);

                return true;

            }
            catch (Exception exception)
            {
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }
        }

        #endregion

        #region SettingBasis

        /// <summary>
        /// Setting bases of a profile, read through the Params cache.
        /// </summary>
        internal async Task<List<SettingBasis>> GetSettingBasissAsync(Guid? profileId = null)
        {
            try
            {
                // A null profile means the session profile held by Current.
                profileId = profileId ?? Current.SettingProfile.Id;

                // Cached per profile: the key is "SettingBasis" followed by the profile id.
                return await CacheManager.GetAsync("Params", $"SettingBasis{profileId}", async () =>
                {
                    ServiceMessage<SettingBasis> message = await MiteNiaPaieService.GetSettingBasissAsync(profileId);

                    if (!message.IsOperationSuccess || message.List == null)
                        throw new MiteNiaNonLoadException(message.ErrorMessage);

                    return message.List;
                });
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }
        }

        internal async Task<SettingBasis> SaveSettingBasisAsync(SettingBasis settingBasis)
        {
            try
            {
                ServiceMessage<SettingBasis> message = await MiteNiaPaieService.SaveSettingBasisAsync(settingBasis);

                if (message.IsOperationSuccess && message.List != null)
                {
                    // Clears the cached list of the session profile so the next read reloads it.
                    CacheManager.RemoveFromCache("Params", $"SettingBasis{Current.SettingProfile.Id}");
                    return message.List.FirstOrDefault();
                }
                else
                    throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonSaveException(exception.Message, exception.InnerException);
            }
        }


        /// <summary>
        /// True on success and the session profile's cached list is cleared; a refusal throws and
        /// is reported as MiteNiaNonLoadException.
        /// </summary>
        internal async Task<bool> DeleteSettingBasisAsync(Guid id)
        {
            try
            {
                ServiceMessage<SettingBasis> message = await MiteNiaPaieService.DeleteSettingBasisAsync(id);

                if (message.IsOperationSuccess)
                {
                    // Same key as the save above, built from the session profile.
                    CacheManager.RemoveFromCache("Params", $"SettingBasis{Current.SettingProfile.Id}");
                    return true;
                }
                else
                    throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }
        }

        #endregion

        #region SettingBasisHoliday

        /// <summary>
        /// Holiday settings of an exercise, defaulting to the session exercise, read through the
        /// Params cache.
        /// </summary>
        internal async Task<List<SettingBasisHolidays>> GetSettingBasisHolidayssAsync(Guid? exerciceId = null)
        {

            exerciceId = exerciceId ?? Current.Exercice.Id;

            try
            {
                // The key is "SettingBasisHolidays" followed by the exercise id, the same key that
                // save and delete clear for the session exercise.
                return await CacheManager.GetAsync("Params", $"SettingBasisHolidays{exerciceId}", async () =>
                {
                    ServiceMessage<SettingBasisHolidays> message = await MiteNiaPaieService.GetSettingBasisHolidayssAsync(exerciceId.Value);

                    if (!message.IsOperationSuccess || message.List == null)
                        throw new MiteNiaNonLoadException(message.ErrorMessage);

                    return message.List;
                });

            }
            catch (Exception exception)
            {
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }
        }

        internal async Task<SettingBasisHolidays> SaveSettingBasisHolidaysAsync(SettingBasisHolidays settingBasisHolidays)
        {
            try
            {
                // The record is always tied to the session exercise before saving, overwriting any
                // exercise it carried. It therefore belongs under the cache key cleared below.
                settingBasisHolidays.ExerciceId = Current.Exercice.Id;

                ServiceMessage<SettingBasisHolidays> message = await MiteNiaPaieService.SaveSettingBasisHolidaysAsync(settingBasisHolidays);

                if (message.IsOperationSuccess && message.List != null)
                {
                    // Clears the session exercise's entry so the next read reloads it.
                    CacheManager.RemoveFromCache("Params", $"SettingBasisHolidays{Current.Exercice.Id}");
                    return message.List.FirstOrDefault();
                }
                else
                    throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonSaveException(exception.Message, exception.InnerException);
            }
        }

        /// <summary>
        /// True on success with the session exercise's entry cleared; a refusal throws and is
        /// reported as MiteNiaNonLoadException.
        /// </summary>
        internal async Task<bool> DeleteSettingBasisHolidaysAsync(Guid id)
        {
            try
            {
                ServiceMessage<SettingBasisHolidays> message = await MiteNiaPaieService.DeleteSettingBasisHolidaysAsync(id);

                if (message.IsOperationSuccess)
                {
                    CacheManager.RemoveFromCache("Params", $"SettingBasisHolidays{Current.Exercice.Id}");
                    return true;
                }
                else
                    throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }
        }
        #endregion

        #region SettingCnss

        /// <summary>
        /// CNSS settings of a profile, defaulting to the session profile.
        /// </summary>
        internal async Task<List<SettingCnss>> GetSettingCnsssAsync(Guid? profileId = null)
        {
            profileId = profileId ?? Current.SettingProfile.Id;
            try
            {
                // Cached per profile: the key is "SettingCnsss" followed by the profile id.
                return await CacheManager.GetAsync("Params", $"SettingCnsss{profileId}", async () =>
                {
                    ServiceMessage<SettingCnss> message = await MiteNiaPaieService.GetSettingCnsssAsync(profileId);

                    if (!message.IsOperationSuccess || message.List == null)
                        throw new MiteNiaNonLoadException(message.ErrorMessage);

                    return message.List;
                });
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }
        }

        /// <summary>
        /// Saves a CNSS setting and returns the reply's first item.
        /// </summary>
        internal async Task<SettingCnss> SaveSettingCnssAsync(SettingCnss settingCnss)
        {
            try
            {
                ServiceMessage<SettingCnss> message = await MiteNiaPaieService.SaveSettingCnssAsync(settingCnss);

                if (message.IsOperationSuccess && message.List != null)
                {
                    // Clears the whole Params category rather than only this profile's entry.
                    CacheManager.RemoveCategory("Params");
                    return message.List.FirstOrDefault();
                }
                else
                    throw new MiteNiaNonLoadException(message.ErrorMessage);
            }
            catch (Exception exception)
            {
                // A refused save raises MiteNiaNonLoadException inside the try, but this catch
                // hands callers MiteNiaNonSaveException.
                throw new MiteNiaNonSaveException(exception.Message, exception.InnerException);
            }
        }

        /// <summary>
        /// On success the Params category is cleared and true returned. A refusal and a transport
        /// error both reach the caller as MiteNiaNonLoadException.
        /// </summary>
        internal async Task<bool> DeleteSettingCnssAsync(Guid id)
        {
            try
            {
                ServiceMessage<SettingCnss> message = await MiteNiaPaieService.DeleteSettingCnssAsync(id);

                if (message.IsOperationSuccess)
                {
                    CacheManager.RemoveCategory("Params");
                    return true;
                }
                else
                    throw new MiteNiaNonLoadException(message.ErrorMessage);
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }
        }

        #endregion

        #region SettingIncomeTaxParams

        /// <summary>
        /// Income tax parameters of a profile, defaulting to the session profile. This list is
        /// fetched on every call, without the cache.
        /// </summary>
        internal async Task<List<SettingIncomeTaxParams>> GetIncomeTaxParamsAsync(Guid? profileId = null)
        {

            try
            {
                profileId = profileId ?? Current.SettingProfile.Id; 

                ServiceMessage<SettingIncomeTaxParams> message = await MiteNiaPaieService.GetSettingIncomeTaxParamsAsync(profileId);

                if (!message.IsOperationSuccess || message.List == null)
                    throw new MiteNiaNonSaveException(message.ErrorMessage);

                return message.List;
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }
        }

        /// <summary>
        /// Replaces the argument with the saved copy from the reply before returning it.
        /// </summary>
        internal async Task<SettingIncomeTaxParams> SaveIncomeTaxParamsAsync(SettingIncomeTaxParams incomeTaxParams)
        {
            try
            {
                ServiceMessage<SettingIncomeTaxParams> message = await MiteNiaPaieService.SaveSettingIncomeTaxParamsAsync(incomeTaxParams);

                if (message.IsOperationSuccess && message.List != null)
                    incomeTaxParams = message.List.FirstOrDefault();
                else
                    throw new MiteNiaNonSaveException(message.ErrorMessage);

            }
            catch (Exception exception)
            {
                throw new MiteNiaNonSaveException(exception.Message, exception.InnerException);
            }

            return incomeTaxParams;
        }

        /// <summary>
        /// A refusal returns false; transport errors throw MiteNiaNonLoadException.
        /// </summary>
        internal async Task<bool> DeleteIncomeTaxParamsAsync(Guid id)
        {
            try
            {
                ServiceMessage<SettingIncomeTaxParams> message = await MiteNiaPaieService.DeleteSettingIncomeTaxParamsAsync(id);

                if (message.IsOperationSuccess)
                    return true;
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }

            return false;
        }

        #endregion

        #region SettingIncomeTaxRateBand

        /// <summary>
        /// Income tax rate bands of a profile, reduced to those valid over the whole session
        /// exercise.
        /// </summary>
        internal async Task<List<SettingIncomeTaxRateBand>> GetSettingIncomeTaxRateBandsAsync(Guid? profileId)
        {
            try
            {
                // Uses this instance's SettingProfile, which through Current is the session
                // profile.
                profileId = profileId ?? SettingProfile.Id;

                // The key combines profile and exercise because the filtered result depends on
                // both. Selecting another exercise therefore reads, or fills, a different entry.
                return await CacheManager.GetAsync("Params", $"IncomeTaxRateBands_{profileId}_{Current.Exercice.Id}", async () =>
                {
                    ServiceMessage<SettingIncomeTaxRateBand> message = await
                        MiteNiaPaieService.GetSettingIncomeTaxRateBandsAsync(profileId);

                    if (!message.IsOperationSuccess || message.List == null)
                        throw new MiteNiaNonLoadException(message.ErrorMessage);

                    var result = message.List;

                    // A band is kept only if it starts on or before the exercise start and ends on
                    // or after the exercise end. Example: for an exercise covering one calendar
                    // year, a band that begins mid-year is dropped even though it overlaps the
                    // year. A band that started earlier and ends later is kept.
                    return result.Where(a => a.From <= Current.Exercice.StartDate && a.To >= Current.Exercice.EndDate).ToList();
                });
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }
        }

        /// <summary>
        /// Saves one band and returns the reply's first item.
        /// </summary>
        internal async Task<SettingIncomeTaxRateBand> SaveSettingIncomeTaxRateBandAsync(SettingIncomeTaxRateBand settingIncomeTaxRateBand)
        {
            try
            {
                ServiceMessage<SettingIncomeTaxRateBand> message = await MiteNiaPaieService.SaveSettingIncomeTaxRateBandAsync(settingIncomeTaxRateBand);

                if (message.IsOperationSuccess && message.List != null)
                {
                    // Clears only the entry of the session profile and session exercise.
                    CacheManager.RemoveFromCache("Params", $"IncomeTaxRateBands_{SettingProfile.Id}_{Current.Exercice.Id}");

                    return message.List.FirstOrDefault();
                }
                else
                    throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonSaveException(exception.Message, exception.InnerException);
            }
        }

        /// <summary>
        /// Batch save of bands in one call.
        /// </summary>
        internal async Task SaveSettingIncomeTaxRateBandListAsync(List<SettingIncomeTaxRateBand> settingIncomeTaxRateBandList)
        {
            // A null or empty list returns at once, with no service call and no cache change.
            if (settingIncomeTaxRateBandList == null || settingIncomeTaxRateBandList.Count == 0)
                return;

            try
            {
                ServiceMessage<SettingIncomeTaxRateBand> message = await MiteNiaPaieService.SaveSettingIncomeTaxRateBandListAsync(settingIncomeTaxRateBandList);

                if (message.IsOperationSuccess)
                {
                    CacheManager.RemoveFromCache("Params", $"IncomeTaxRateBands_{SettingProfile.Id}_{Current.Exercice.Id}");
                }
                else
                    throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonSaveException(exception.Message, exception.InnerException);
            }
        }

        /// <summary>
        /// True on success with the session entry cleared; a refusal throws and is reported as
        /// MiteNiaNonLoadException.
        /// </summary>
        internal async Task<bool> DeleteSettingIncomeTaxRateBandAsync(Guid id)
        {
            try
            {
                ServiceMessage<SettingIncomeTaxRateBand> message = await MiteNiaPaieService.DeleteSettingIncomeTaxRateBandAsync(id);

                if (message.IsOperationSuccess)
                {
                    CacheManager.RemoveFromCache("Params", $"IncomeTaxRateBands_{SettingProfile.Id}_{Current.Exercice.Id}");
                    return true;
                }
                else
                    throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }
        }

        /// <summary>
        /// Deletes several bands in one call. True on success; a refusal or transport error reaches
        /// the caller as MiteNiaNonSaveException.
        /// </summary>
        internal async Task<bool> DeleteSettingIncomeTaxRateBandListAsync(List<Guid> ids)
        {
            try
            {
                ServiceMessage<SettingIncomeTaxRateBand> message = await MiteNiaPaieService.DeleteSettingIncomeTaxRateBandListAsync(ids);

                if (message.IsOperationSuccess)
                {
                    CacheManager.RemoveFromCache("Params", $"IncomeTaxRateBands_{SettingProfile.Id}_{Current.Exercice.Id}");
                    return true;
                }
                else
                    throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonSaveException(exception.Message, exception.InnerException);
            }
        }

        #endregion

        #region SettingIndemnity

        /// <summary>
        /// Indemnity and bonus settings of a profile, defaulting to the session profile.
        /// </summary>
        internal async Task<List<SettingIndemnityBonus>> GetSettingIndemnityBonussAsync(Guid? profileId = null)
        {
            try
            {
                profileId = profileId ?? SettingProfile.Id;

                // Cached per profile: the key is "IndemnityBonus" followed by the profile id.
                return await CacheManager.GetAsync("Params", $"IndemnityBonus{profileId}", async () =>
                {
                    ServiceMessage<SettingIndemnityBonus> message = await MiteNiaPaieService.GetSettingIndemnityBonussAsync(profileId);

                    if (!message.IsOperationSuccess || message.List == null)
                        throw new MiteNiaNonLoadException(message.ErrorMessage);

                    return message.List;
                });

            }
            catch (Exception exception)
            {
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }
        }

        /// <summary>
        /// Saves one setting, clears the session profile's cached list and returns the reply's
        /// first item.
        /// </summary>
        internal async Task<SettingIndemnityBonus> SaveSettingIndemnityBonusAsync(SettingIndemnityBonus settingIndemnityBonus)
        {
            try
            {
                ServiceMessage<SettingIndemnityBonus> message = await MiteNiaPaieService.SaveSettingIndemnityBonusAsync(settingIndemnityBonus);

                if (message.IsOperationSuccess && message.List != null)
                {
                    CacheManager.RemoveFromCache("Params", $"IndemnityBonus{SettingProfile.Id}");
                    return message.List.FirstOrDefault();
                }
                else
                    throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonSaveException(exception.Message, exception.InnerException);
            }
        }

        /// <summary>
        /// Returns the whole reply list, unlike the single saves that return only the first item.
        /// </summary>
        internal async Task<List<SettingIndemnityBonus>> SaveSettingIndemnityBonusListAsync(List<SettingIndemnityBonus> settingIndemnityBonusList)
        {
            try
            {
                ServiceMessage<SettingIndemnityBonus> message = await MiteNiaPaieService.SaveSettingIndemnityBonusListAsync(settingIndemnityBonusList);

                if (message.IsOperationSuccess && message.List != null)
                {
                    CacheManager.RemoveFromCache("Params", $"IndemnityBonus{SettingProfile.Id}");
                    return message.List;
                }
                else
                    throw new MiteNiaNonSaveException(message.ErrorMessage);

            }
            catch (Exception exception)
            {
                throw new MiteNiaNonSaveException(exception.Message, exception.InnerException);
            }
        }

        /// <summary>
        /// On success the session profile's entry is cleared and true returned. A refusal and a
        /// transport error both become MiteNiaNonLoadException.
        /// </summary>
        internal async Task<bool> DeleteSettingIndemnityBonusAsync(Guid id)
        {
            try
            {
                ServiceMessage<SettingIndemnityBonus> message = await MiteNiaPaieService.DeleteSettingIndemnityBonusAsync(id);

                if (message.IsOperationSuccess)
                {
                    CacheManager.RemoveFromCache("Params", $"IndemnityBonus{SettingProfile.Id}");
                    return true;
                }
                else
                    throw new MiteNiaNonLoadException(message.ErrorMessage);
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }
        }

        /// <summary>
        /// Deletes several settings in one call and clears the session profile's cached list on
        /// success.
        /// </summary>
        internal async Task<bool> DeleteSettingIndemnityBonusListAsync(List<Guid> ids)
        {
            try
            {
                ServiceMessage<SettingIndemnityBonus> message = await MiteNiaPaieService.DeleteSettingIndemnityBonusListAsync(ids);

                if (message.IsOperationSuccess)
                {
                    CacheManager.RemoveFromCache("Params", $"IndemnityBonus{SettingProfile.Id}");
                    return true;
                }
                else
                    throw new MiteNiaNonLoadException(message.ErrorMessage);
            }
            catch (Exception exception)
            {
                // This catch both alerts the user and throws, so callers get a message box and the
                // exception.
                Utility.AlerteError(exception.Message, false);
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }
        }

        #endregion

        #region SettingIndemnityBonusEmployee

        /// <summary>
        /// Indemnity and bonus lines of a bulletin; the bulletin id is passed unchanged.
        /// </summary>
        internal async Task<List<SettingIndemnityBonusEmployee>> GetSettingIndemnityBonusEmployeesAsync(Guid? bulletinId)
        {
            try
            {
                ServiceMessage<SettingIndemnityBonusEmployee> message = await MiteNiaPaieService.GetSettingIndemnityBonusEmployeesAsync(bulletinId);

                if (!message.IsOperationSuccess || message.List == null)
                    throw new MiteNiaNonSaveException(message.ErrorMessage);

                return message.List;
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }
        }

        /// <summary>
        /// Returns the first item of the reply; failures become MiteNiaNonSaveException.
        /// </summary>
        internal async Task<SettingIndemnityBonusEmployee> SaveSettingIndemnityBonusEmployeeAsync(SettingIndemnityBonusEmployee settingIndemnityBonusEmployee)
        {
            try
            {
                ServiceMessage<SettingIndemnityBonusEmployee> message = await MiteNiaPaieService.SaveSettingIndemnityBonusEmployeeAsync(settingIndemnityBonusEmployee);

                if (!message.IsOperationSuccess || message.List == null)
                    throw new MiteNiaNonSaveException(message.ErrorMessage);

                return message.List.FirstOrDefault();
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonSaveException(exception.Message, exception.InnerException);
            }
        }

        /// <summary>
        /// Batch save in one call; a refusal throws MiteNiaNonSaveException.
        /// </summary>
        internal async Task SaveSettingIndemnityBonusEmployeeListAsync(List<SettingIndemnityBonusEmployee> settingIndemnityBonusEmployeeList)
        {
            try
            {
                ServiceMessage<SettingIndemnityBonusEmployee> message = await MiteNiaPaieService.SaveSettingIndemnityBonusEmployeeListAsync(settingIndemnityBonusEmployeeList);

                if (!message.IsOperationSuccess)
                    throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonSaveException(exception.Message, exception.InnerException);
            }
        }

        /// <summary>
        /// A refusal gives false; transport errors throw MiteNiaNonLoadException.
        /// </summary>
        internal async Task<bool> DeleteSettingIndemnityBonusEmployeeAsync(Guid id)
        {
            try
            {
                ServiceMessage<SettingIndemnityBonusEmployee> message = await MiteNiaPaieService.DeleteSettingIndemnityBonusEmployeeAsync(id);
                return message.IsOperationSuccess;
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }
        }

        /// <summary>
        /// Exemptions for an employee and exercise. Neither id is defaulted from the session, so
        /// nulls reach the service as nulls.
        /// </summary>
        internal async Task<List<Exempt>> GetIndmnityBonusExempts(Guid? employeeId, Guid? exerciceId)
        {
            try
            {
                ServiceMessage<Exempt> message = await MiteNiaPaieService.GetIndmnityBonusExempts(employeeId, exerciceId);

                if (!message.IsOperationSuccess || message.List == null)
                    throw new MiteNiaNonSaveException(message.ErrorMessage);

                return message.List;
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }
        }

        /// <summary>
        /// Indemnity journal. A null exercise means the session exercise, and Guid.Empty as period
        /// is sent as null.
        /// </summary>
        internal async Task<List<JournalIndemnity>> GetJournalIndemnitiesAsync(Guid? periodId = null, Guid? exerciceId = null, Guid? bulletinId = null, Guid? tagId = null)
        {
            try
            {
                exerciceId = exerciceId ?? Current.Exercice.Id;
                periodId = periodId == Guid.Empty ? null : periodId;

                var message = await MiteNiaPaieService.GetJournalIndemnitiesAsync(exerciceId, periodId, bulletinId, tagId);

                if (!message.IsOperationSuccess || message.List == null)
                    throw new MiteNiaNonSaveException(message.ErrorMessage);

                return message.List;
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }
        }

        #endregion

        #region SettingOptions

        /// <summary>
        /// Options of a profile, defaulting to the session profile, fetched on every call without
        /// the cache.
        /// </summary>
        internal async Task<List<SettingOptions>> GetSettingOptionssAsync(Guid? profileId = null)
        {
            profileId = profileId ?? Current.SettingProfile.Id;

            try
            {
                ServiceMessage<SettingOptions> message = await MiteNiaPaieService.GetSettingOptionssAsync(profileId);

                if (!message.IsOperationSuccess || message.List == null)
                    throw new MiteNiaNonSaveException(message.ErrorMessage);

                return message.List;
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }
        }

        /// <summary>
        /// Replaces the argument with the saved copy from the reply before returning it.
        /// </summary>
        internal async Task<SettingOptions> SaveSettingOptionsAsync(SettingOptions settingOptions)
        {
            try
            {
                ServiceMessage<SettingOptions> message = await MiteNiaPaieService.SaveSettingOptionsAsync(settingOptions);

                if (!message.IsOperationSuccess || message.List == null)
                    throw new MiteNiaNonSaveException(message.ErrorMessage);

                settingOptions = message.List.FirstOrDefault();
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonSaveException(exception.Message, exception.InnerException);
            }

            return settingOptions;
        }

        /// <summary>
        /// A refusal gives false; transport errors throw MiteNiaNonLoadException.
        /// </summary>
        internal async Task<bool> DeleteSettingOptionsAsync(Guid id)
        {
            try
            {
                ServiceMessage<SettingOptions> message = await MiteNiaPaieService.DeleteSettingOptionsAsync(id);
                return message.IsOperationSuccess;
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }
        }

        #endregion

        #region SettingProfile

        /// <summary>
        /// Setting profiles of the session company.
        /// </summary>
        internal async Task<List<SettingProfile>> GetSettingProfilesAsync()
        {
            try
            {
                ServiceMessage<SettingProfile> message = await MiteNiaPaieService.GetSettingProfilesAsync(Current.Company.Id);

                if (!message.IsOperationSuccess || message.List == null)
                    throw new MiteNiaNonLoadException(message.ErrorMessage);

                return message.List;
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }
        }

        /// <summary>
        /// Saves a profile and returns the reply's first item.
        /// </summary>
        internal async Task<SettingProfile> SaveSettingProfileAsync(SettingProfile settingProfile)
        {
            try
            {
                // The service receives true as a second argument alongside the profile.
                var message = await MiteNiaPaieService.SaveSettingProfileAsync(settingProfile, true);

                if (!message.IsOperationSuccess || message.List == null)
                    throw new MiteNiaNonLoadException(message.ErrorMessage);

                return message.List.FirstOrDefault();
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonSaveException(exception.Message, exception.InnerException);
            }
        }

        /// <summary>
        /// True or an exception: a refusal and a transport error both reach the caller as
        /// MiteNiaNonLoadException.
        /// </summary>
        internal async Task<bool> DeleteSettingProfileAsync(Guid id)
        {
            try
            {
                var message = await MiteNiaPaieService.DeleteSettingProfileAsync(id);

                if (!message.IsOperationSuccess)
                    throw new MiteNiaNonLoadException(message.ErrorMessage);

                return true;
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }
        }

        #endregion

        #region SettingProRateBand

        /// <summary>
        /// Pro-rata bands of a profile; the id is required and there is no session default here.
        /// </summary>
        internal async Task<List<SettingProRateBand>> GetSettingProRateBandsAsync(Guid profileId)
        {
            try
            {
                ServiceMessage<SettingProRateBand> message = await MiteNiaPaieService.GetSettingProRateBandsAsync(profileId);

                if (!message.IsOperationSuccess || message.List == null)
                    throw new MiteNiaNonLoadException(message.ErrorMessage);

                return message.List;
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }
        }

        /// <summary>
        /// Returns the first item of the reply; failures become MiteNiaNonSaveException.
        /// </summary>
        internal async Task<SettingProRateBand> SaveSettingProRateBandAsync(SettingProRateBand settingProRateBand)
        {
            try
            {
                ServiceMessage<SettingProRateBand> message = await MiteNiaPaieService.SaveSettingProRateBandAsync(settingProRateBand);

                if (!message.IsOperationSuccess || message.List == null)
                    throw new MiteNiaNonSaveException(message.ErrorMessage);

                return message.List.FirstOrDefault();
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonSaveException(exception.Message, exception.InnerException);
            }
        }

        /// <summary>
        /// A refusal gives false; transport errors throw MiteNiaNonLoadException.
        /// </summary>
        internal async Task<bool> DeleteSettingProRateBandAsync(Guid id)
        {
            try
            {
                ServiceMessage<SettingProRateBand> message = await MiteNiaPaieService.DeleteSettingProRateBandAsync(id);
                return message.IsOperationSuccess;
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }
        }
        #endregion

        #region SettingSocialOrganization

        /// <summary>
        /// Social organisations of a profile, defaulting to this instance's SettingProfile, read
        /// through the Params cache.
        /// </summary>
        internal async Task<List<SettingSocialOrganization>> GetSettingSocialOrganizationsAsync(Guid? profileId = null)
        {
            try
            {
                profileId = profileId ?? SettingProfile.Id;

                // Cached per profile: the key is "SocialOrganizations_" followed by the profile
                // id.
                return await CacheManager.GetAsync("Params", $"SocialOrganizations_{profileId}", async () =>
                {
                    var message = await MiteNiaPaieService.GetSettingSocialOrganizationsAsync(profileId);

                    if (!message.IsOperationSuccess || message.List == null)
                        throw new MiteNiaNonLoadException(message.ErrorMessage);

                    return message.List;
                });
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }
        }

        /// <summary>
        /// Organisation statements of the session company between from and to, optionally for one
        /// organisation and one employee.
        /// </summary>
        internal async Task<List<OrganisationsState>> GetOrganisationsStatesAsync(DateTime from, DateTime to, Guid? organizmeId = null,Guid? employeeId = null)
        {
            try
            {
                ServiceMessage<OrganisationsState> message = await MiteNiaPaieService.GetOrganisationsStatesAsync(Current.Company.Id,from,to,organizmeId, employeeId);

                if (!message.IsOperationSuccess || message.List == null)
                    throw new MiteNiaNonLoadException(message.ErrorMessage);

                return message.List;
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }
        }

        /// <summary>
        /// Saves one organisation and clears the whole Params category on success.
        /// </summary>
        internal async Task<SettingSocialOrganization> SaveSettingSocialOrganizationAsync(SettingSocialOrganization settingSocialOrganization)
        {
            try
            {
                ServiceMessage<SettingSocialOrganization> message = await MiteNiaPaieService.SaveSettingSocialOrganizationAsync(settingSocialOrganization);

                if (message.IsOperationSuccess && message.List != null)
                {
                    // The full category clear covers every profile's cached organisation list at
                    // once.
                    CacheManager.RemoveCategory("Params");
                    return message.List.FirstOrDefault();
                }
                else
                    throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonSaveException(exception.Message, exception.InnerException);
            }
        }

        /// <summary>
        /// Batch save in one call, clearing the Params category on success and throwing
        /// MiteNiaNonSaveException otherwise.
        /// </summary>
        internal async Task SaveSettingSocialOrganizationListAsync(List<SettingSocialOrganization> settingSocialOrganizationList)
        {
            try
            {
                var message = await MiteNiaPaieService.SaveSettingSocialOrganizationListAsync(settingSocialOrganizationList);

                if (message.IsOperationSuccess)
                {
                    CacheManager.RemoveCategory("Params");
                }

                else
                    throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonSaveException(exception.Message, exception.InnerException);
            }
        }

        /// <summary>
        /// True on success with the Params category cleared; a refusal throws and is reported as
        /// MiteNiaNonLoadException.
        /// </summary>
        internal async Task<bool> DeleteSettingSocialOrganizationAsync(Guid id)
        {
            try
            {
                ServiceMessage<SettingSocialOrganization> message = await MiteNiaPaieService.DeleteSettingSocialOrganizationAsync(id);

                if (message.IsOperationSuccess)
                {
                    CacheManager.RemoveCategory("Params");
                    return true;
                }
                else
                    throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }
        }

        /// <summary>
        /// Deletes several organisations in one call; true or an exception, never false.
        /// </summary>
        internal async Task<bool> DeleteSettingSocialOrganizationListAsync(List<Guid> ids)
        {
            try
            {
                ServiceMessage<SettingSocialOrganization> message = await MiteNiaPaieService.DeleteSettingSocialOrganizationListAsync(ids);

                if (message.IsOperationSuccess)
                {
                    CacheManager.RemoveCategory("Params");
                    return true;
                }
                else
                    throw new MiteNiaNonSaveException(message.ErrorMessage);

            }
            catch (Exception exception)
            {
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }
        }

        #endregion

        #region SettingSocialOrganizationEmployee

        /// <summary>
        /// Social organisation lines of a bulletin; the bulletin id is passed unchanged.
        /// </summary>
        internal async Task<List<SettingSocialOrganizationEmployee>> GetSettingSocialOrganizationEmployeesAsync(Guid? bulletinId)
        {
            try
            {
                ServiceMessage<SettingSocialOrganizationEmployee> message = await MiteNiaPaieService.GetSettingSocialOrganizationEmployeesAsync(bulletinId);

                if (!message.IsOperationSuccess || message.List == null)
                    throw new MiteNiaNonLoadException(message.ErrorMessage);

                return message.List;
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }
        }

        /// <summary>
        /// Returns the first item of the reply; failures become MiteNiaNonSaveException.
        /// </summary>
        internal async Task<SettingSocialOrganizationEmployee> SaveSettingSocialOrganizationEmployeeAsync(SettingSocialOrganizationEmployee settingSocialOrganizationEmployee)
        {
            try
            {
                ServiceMessage<SettingSocialOrganizationEmployee> message = await MiteNiaPaieService.SaveSettingSocialOrganizationEmployeeAsync(settingSocialOrganizationEmployee);

                if (!message.IsOperationSuccess || message.List == null)
                    throw new MiteNiaNonSaveException(message.ErrorMessage);

                return message.List.FirstOrDefault();
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonSaveException(exception.Message, exception.InnerException);
            }
        }

        /// <summary>
        /// Batch save in one call; a refusal throws MiteNiaNonSaveException.
        /// </summary>
        internal async Task SaveSettingSocialOrganizationEmployeeListAsync(List<SettingSocialOrganizationEmployee> settingSocialOrganizationEmployeeList)
        {
            try
            {
                ServiceMessage<SettingSocialOrganizationEmployee> message = await MiteNiaPaieService.SaveSettingSocialOrganizationEmployeeListAsync(settingSocialOrganizationEmployeeList);

                if (!message.IsOperationSuccess)
                    throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonSaveException(exception.Message, exception.InnerException);
            }
        }

        /// <summary>
        /// A refusal gives false; transport errors throw MiteNiaNonLoadException.
        /// </summary>
        internal async Task<bool> DeleteSettingSocialOrganizationEmployeeAsync(Guid id)
        {
            try
            {
                ServiceMessage<SettingSocialOrganizationEmployee> message = await MiteNiaPaieService.DeleteSettingSocialOrganizationEmployeeAsync(id);
                return message.IsOperationSuccess;
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }
        }

        /// <summary>
        /// Social journal. A null exercise means the session exercise, and Guid.Empty as period is
        /// sent as null.
        /// </summary>
        internal async Task<List<JournalSocial>> GetJournalSocialsAsync(
            Guid? exerciceId = null,
            Guid? periodId = null,
            Guid? bulletinId = null,
            Guid? tagId = null)
        {
            try
            {
                exerciceId = exerciceId ?? Current.Exercice.Id;
                periodId = periodId == Guid.Empty ? null : periodId;

                var message = await MiteNiaPaieService.GetJournalSocialsAsync(exerciceId, periodId, bulletinId, tagId);

                if (!message.IsOperationSuccess || message.List == null)
                    throw new MiteNiaNonLoadException(message.ErrorMessage);

                return message.List;
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }
        }

        #endregion

        #region Staff

        /// <summary>
        /// Statistics of an exercise, defaulting to the session exercise; isValidated, true by
        /// default, is forwarded unchanged.
        /// </summary>
        public async Task<List<Statics>> GetStaticsAsync(Guid? exerciceId = null, bool isValidated=true)
        {
            try
            {
                exerciceId = exerciceId ?? Current.Exercice.Id;
                // Value unwraps the exercise id resolved on the line above.
                var message = await MiteNiaPaieService.GetStaticsAsync(exerciceId.Value, isValidated);

                // Only the success flag is checked, so a successful reply without a list hands
                // null to the caller.
                if (!message.IsOperationSuccess)
                    throw new MiteNiaNonLoadException(message.ErrorMessage);

                return message.List;

            }
            catch (Exception exception)
            {
                // The failure is written to the log under the WPF payroll project before being
                // rewrapped and thrown.
                Logger.TraceLog(LProjectEnum.PAIE_WPF, exception);
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }
        }

        /// <summary>
        /// Statistics of a period within an exercise. A null period stays null, and only the
        /// exercise falls back to the session one.
        /// </summary>
        public async Task<List<AllStaticsItem>> GetAllStaticsAsync(Guid? periodId = null, Guid? exerciceId = null)
        {
            try
            {
                exerciceId = exerciceId ?? Current.Exercice.Id;
                var message = await MiteNiaPaieService.GetAllStaticsAsync(periodId, exerciceId);

                if (!message.IsOperationSuccess)
                    throw new MiteNiaNonLoadException(message.ErrorMessage);

                return message.List;

            }
            catch (Exception exception)
            {
                Logger.TraceLog(LProjectEnum.PAIE_WPF, exception);
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }
        }

        #endregion

        #region User

        /// <summary>
        /// Loads every user; failures reach the caller as MiteNiaNonLoadException.
        /// </summary>
        internal async Task<List<User>> GetUsersAsync()
        {
            try
            {
                ServiceMessage<User> message = await MiteNiaPaieService.GetUsersAsync();

                if (!message.IsOperationSuccess || message.List == null)
                    throw new MiteNiaNonLoadException(message.ErrorMessage);

                return message.List;
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }
        }

        /// <summary>
        /// Returns the first item of the reply; failures become MiteNiaNonSaveException.
        /// </summary>
        internal async Task<User> SaveUserAsync(User user)
        {
            try
            {
                ServiceMessage<User> message = await MiteNiaPaieService.SaveUserAsync(user);

                if (!message.IsOperationSuccess || message.List == null)
                    throw new MiteNiaNonSaveException(message.ErrorMessage);

                return message.List.FirstOrDefault();

            }
            catch (Exception exception)
            {
                throw new MiteNiaNonSaveException(exception.Message, exception.InnerException);
            }
        }

        /// <summary>
        /// A refusal gives false; transport errors throw MiteNiaNonLoadException.
        /// </summary>
        internal async Task<bool> DeleteUserAsync(Guid id)
        {
            try
            {
                ServiceMessage<User> message = await MiteNiaPaieService.DeleteUserAsync(id);
                return message.IsOperationSuccess;
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }
        }



        /// <summary>
        /// Sends the login and password to the service and returns the first user of the reply. A
        /// refused reply throws MiteNiaNonLoadException with the service's error message, and a
        /// successful reply with an empty list returns null.
        /// </summary>
        internal async Task<User> CheckLogin(string login, string password)
        {
            try
            {
                ServiceMessage<User> message = await MiteNiaPaieService.CheckLogin(login, password);

                if (!message.IsOperationSuccess || message.List == null)
                    throw new MiteNiaNonLoadException(message.ErrorMessage);

                return message.List.FirstOrDefault();
            }
            catch (Exception exception)
            {
                throw new MiteNiaNonLoadException(exception.Message, exception.InnerException);
            }
        }

        #endregion
    }
}
