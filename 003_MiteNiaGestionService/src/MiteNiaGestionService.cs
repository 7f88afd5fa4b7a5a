/*
 * Exposes a WCF service's management operations as thin wrappers over a data-layer service. Each
 * public operation calls Initialize, makes one data-layer call, converts between service objects
 * and DAO objects through Assembler, and returns the result in a ServiceMessage. Failures are
 * logged through Logger and come back as IsOperationSuccess false with the exception text rather
 * than being thrown. The database maintenance methods and Transfer are the exceptions: their
 * errors reach the caller. Save operations treat Id 0 as a new record, copy the created Id back
 * onto the caller's object and return that same object.
 */
using MiteNia.Common.Communication;
using MiteNia.Common.Log;
using MiteNia.Common.Pattern;
using MiteNia.Common.Util;
using MiteNia.Gestion.Dal;
using MiteNia.Gestion.Dal.Dao;
using MiteNia.Gestion.Service.Assembler;
using MiteNia.Gestion.Service.Data;
using MiteNia.Gestion.Service.Data.Enum;
using MiteNia.Gestion.Service.Interface;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;

namespace MiteNia.Gestion.Service
{
	/// <summary>
	/// Implémentation du service WCF
	/// </summary>
	[ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, ConcurrencyMode = ConcurrencyMode.Multiple)]
	public partial class MiteNiaGestionService : IMiteNiaGestionService
	{
		/// <summary>
		/// Set only after the instance manager and the prefix table are both ready, so the setup
		/// runs once per service instance. With PerSession instancing, that is once per client
		/// session.
		/// </summary>
		private bool _initialized;

		/// <summary>
		/// Data-layer access goes through this instance manager; every operation calls Initialize
		/// before using Instance.
		/// </summary>
		private SMServiceInstanceManager<MiteNiaGestionDalService> _miteNiaGestionDalService;

		/// <summary>
		/// Static, so one table serves every session. It maps each document or master-data kind to
		/// the short code that starts its generated numbers; for example, CustomerInvoice maps to
		/// FAC.
		/// </summary>
		private static Dictionary<ItemsEnum, string> prefixs;

		/// <summary>
		/// Called before every operation: creates the data-layer instance manager once per service
		/// instance and fills the built-in document number prefixes (GetReference adds "YYMM-" to
		/// them, except for master data).
		/// </summary>
		private void Initialize()
		{
			// Every operation passes through here, so after the first call this check is all the
			// work Initialize does.
			if (!_initialized)
			{
				// A new manager per service instance; operations reach the data layer only through
				// its Instance property.
				_miteNiaGestionDalService = new SMServiceInstanceManager<MiteNiaGestionDalService>();
				// The table is static and may already exist from an earlier session, so it is
				// built only while still null.
				if (prefixs == null)
				{
					prefixs = new Dictionary<ItemsEnum, string>
					{
						{ ItemsEnum.SupplierOrder, "BCF" },
						{ ItemsEnum.SupplierInvoice, "FAF" },
						{ ItemsEnum.GoodReceipt, "BR" },
						{ ItemsEnum.SupplierHave, "AVF" },
						{ ItemsEnum.SupplierDeposite, "ACF" },
						{ ItemsEnum.SupplierRegulation, "RGF" },
						{ ItemsEnum.Quotation, "DVC" },
						{ ItemsEnum.CustomerOrder, "BCC" },
						{ ItemsEnum.CustomerInvoice, "FAC" },
						{ ItemsEnum.GoodDelivery, "BL" },
						{ ItemsEnum.CustomerHave, "AVC" },
						{ ItemsEnum.CustomerDeposite, "ACC" },
						{ ItemsEnum.CustomerRegulation, "RGC" },
						{ ItemsEnum.Customer, "CL" },
						{ ItemsEnum.Supplier, "FR" },
						{ ItemsEnum.Commercial, "COM" },
						{ ItemsEnum.StockMouvment, "MVT" },
						{ ItemsEnum.Product, "ART" },
						{ ItemsEnum.Project, "PRJ" }
					};
				}
				// The flag is set last, so if creating the manager throws, it stays false and the
				// next operation tries the setup again.
				_initialized = true;
			}
		}

		/// <summary>
		/// Returns the projects from the data layer, passing id through unchanged, and converts
		/// them with Assembler. On failure List is not assigned and ErrorMessage carries the
		/// exception text.
		/// </summary>
		public async Task<ServiceMessage<Project>> GetProjetsAsync(int? id = null)
		{
			ServiceMessage<Project> message = new ServiceMessage<Project>();

			try
			{
				Initialize();
				// Success is marked before the work, and the catch resets it, so the flag stays
				// true only if no step threw; every operation in this class follows this order.
				message.IsOperationSuccess = true;
				message.List = Assembler.Assembler.ToProjetsList(await this._miteNiaGestionDalService.Instance.GetProjetsAsync(id));
			}
			catch (Exception ex)
			{
				Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
				message.IsOperationSuccess = false;
				message.ErrorMessage = ex.Message;
			}
			return message;
		}
		public async Task<ServiceMessage<Project>> SaveProjetAsync(Project projet)
		{
			ServiceMessage<Project> message = new ServiceMessage<Project>();

			try
			{
				Initialize();
				message.IsOperationSuccess = true;
				// Id 0 marks a project not yet stored, so it is created; any other Id is treated
				// as an existing row and updated.
				if (projet.Id == 0)
				{
					// A number is generated only for a new project that has none. A number
					// supplied by the caller is kept, and updates never renumber.
					if (string.IsNullOrWhiteSpace(projet.Number))
					{
						// The project's CompanyId is handed to GetReference, so it should be set
						// before a new project is saved.
						projet.Number = await GetReference(ItemsEnum.Project, companyId: projet.CompanyId);
					}

					// Only the Id is read back from the created DAO. The caller's object, now
					// holding its Id and any generated Number, is what gets returned.
					projet.Id = (await _miteNiaGestionDalService.Instance.CreateProjetAsync(Assembler.Assembler.ToProjetDao(projet))).Id;
				}
				else
				{
					await _miteNiaGestionDalService.Instance.UpdateProjetAsync(Assembler.Assembler.ToProjetDao(projet));
				}

				// The list holds the very instance the caller sent, not a copy reloaded from the
				// data layer.
				message.List = new List<Project>() { projet };
			}
			catch (Exception ex)
			{
				Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
				message.IsOperationSuccess = false;
				message.ErrorMessage = ex.Message;
			}
			return message;
		}
		/// <summary>
		/// No entity comes back, only the flag and, on failure, the error text; IsOperationSuccess
		/// says whether the delete call threw.
		/// </summary>
		public async Task<ServiceMessage<Project>> DeleteProjetAsync(int id)
		{
			ServiceMessage<Project> message = new ServiceMessage<Project>();

			try
			{
				Initialize();
				message.IsOperationSuccess = true;
				await _miteNiaGestionDalService.Instance.DeleteProjetAsync(id);
			}
			catch (Exception ex)
			{
				Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
				message.IsOperationSuccess = false;
				message.ErrorMessage = ex.Message;
			}
			return message;
		}
		public async Task<ServiceMessage<Address>> GetAddressesAsync(int? id = null, int? customerId = null, int? supplierId = null)
		{
			// Unlike most operations, Initialize runs before the try here, so an exception from it
			// reaches the caller instead of coming back as a failed message.
			Initialize();
			ServiceMessage<Address> message = new ServiceMessage<Address>();
			try
			{
				message.IsOperationSuccess = true;
				// The three optional filters go to the data layer unchanged.
				message.List = Assembler.Assembler.ToAddressesList(await this._miteNiaGestionDalService.Instance.GetAddressesAsync(id, customerId, supplierId));
			}
			catch (Exception ex)
			{
				Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
				message.IsOperationSuccess = false;
				message.ErrorMessage = ex.Message;
			}
			return message;
		}
		/// <summary>
		/// Builds the audit subject from the new address only: customer when CustomerId is set,
		/// otherwise supplier. newValue must not be null, since its properties are read directly;
		/// oldValue is only passed on.
		/// </summary>
		private async Task AddAudit(string action, Address oldValue, Address newValue)
		{
			string type = newValue.CustomerId != null ? ItemsEnum.Customer.ToString() : ItemsEnum.Supplier.ToString();
			// For example, an address with CustomerId null and SupplierId 7 gives type Supplier
			// and id 7. With both ids null, the id becomes 0 on the next line.
			int? id = newValue.CustomerId != null ? newValue.CustomerId : newValue.SupplierId;
			// A missing UserId is recorded as user 1.
			await AddAudit(action, type, id ?? default(int), newValue.UserId ?? 1, oldValue, newValue);
		}

		public async Task<ServiceMessage<Audit>> GetAuditsAsync(string type, int typeId)
		{
			ServiceMessage<Audit> message = new ServiceMessage<Audit>();
			try
			{
				Initialize();
				message.IsOperationSuccess = true;
				message.List = Assembler.Assembler.ToAuditsList(await _miteNiaGestionDalService.Instance.GetAuditsAsync(type, typeId));
				// Content holds the serialized audit items. It is expanded into Items on each
				// audit, and a null Content leaves Items null instead of failing.
				message.List.ForEach(a => a.Items = a.Content == null ? null : Utility.Deserialize<List<AuditItem>>(a.Content));
			}
			catch (Exception ex)
			{
				Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
				message.IsOperationSuccess = false;
				message.ErrorMessage = ex.Message;
			}
			return message;
		}
		public async Task<ServiceMessage<Audit>> SaveAuditAsync(Audit audit)
		{
			ServiceMessage<Audit> message = new ServiceMessage<Audit>();
			try
			{
				Initialize();
				message.IsOperationSuccess = true;
				// Same save rule as the other entities: Id 0 creates and keeps the new Id, any
				// other Id updates.
				if (audit.Id == 0)
				{
					audit.Id = (await _miteNiaGestionDalService.Instance.CreateAuditAsync(Assembler.Assembler.ToAuditDao(audit))).Id;
				}
				else
				{
					await _miteNiaGestionDalService.Instance.UpdateAuditAsync(Assembler.Assembler.ToAuditDao(audit));
				}
				message.List = new List<Audit>() { audit };
			}
			catch (Exception ex)
			{
				Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
				message.IsOperationSuccess = false;
				message.ErrorMessage = ex.Message;
			}
			return message;
		}
		public async Task<ServiceMessage<Audit>> DeleteAuditAsync(int Id)
		{
			ServiceMessage<Audit> message = new ServiceMessage<Audit>();
			try
			{
				Initialize();
				message.IsOperationSuccess = true;
				// Nothing is returned but the flag; the deleted audit is not reloaded.
				await _miteNiaGestionDalService.Instance.DeleteAuditAsync(Id);
			}
			catch (Exception ex)
			{
				Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
				message.IsOperationSuccess = false;
				message.ErrorMessage = ex.Message;
			}
			return message;
		}
		public async Task<ServiceMessage<Bank>> GetBanksAsync()
		{
			ServiceMessage<Bank> message = new ServiceMessage<Bank>();
			try
			{
				Initialize();
				message.IsOperationSuccess = true;
				// There is no filter, so the whole list from the data layer is converted and
				// returned.
				message.List = Assembler.Assembler.ToBanksList(await _miteNiaGestionDalService.Instance.GetBanksAsync());
			}
			catch (Exception ex)
			{
				Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
				message.IsOperationSuccess = false;
				message.ErrorMessage = ex.Message;
			}
			return message;
		}
		public async Task<ServiceMessage<Bank>> SaveBankAsync(Bank bank)
		{
			ServiceMessage<Bank> message = new ServiceMessage<Bank>();
			try
			{
				Initialize();
				message.IsOperationSuccess = true;
				// A new bank gets its Id from the created DAO; an existing one is updated in place
				// and returned unchanged.
				if (bank.Id == 0)
				{
					bank.Id = (await _miteNiaGestionDalService.Instance.CreateBankAsync(Assembler.Assembler.ToBankDao(bank))).Id;
				}
				else
				{
					await _miteNiaGestionDalService.Instance.UpdateBankAsync(Assembler.Assembler.ToBankDao(bank));
				}
				message.List = new List<Bank>() { bank };
			}
			catch (Exception ex)
			{
				Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
				message.IsOperationSuccess = false;
				message.ErrorMessage = ex.Message;
			}
			return message;
		}
		public async Task<ServiceMessage<Bank>> DeleteBankAsync(int Id)
		{
			ServiceMessage<Bank> message = new ServiceMessage<Bank>();
			try
			{
				Initialize();
				message.IsOperationSuccess = true;
				// Only the Id reaches the data layer.
				await _miteNiaGestionDalService.Instance.DeleteBankAsync(Id);
			}
			catch (Exception ex)
			{
				Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
				message.IsOperationSuccess = false;
				message.ErrorMessage = ex.Message;
			}
			return message;
		}
		public async Task<ServiceMessage<Commercial>> GetCommercialsAsync(int? id = null, int? companyId = null)
		{
			ServiceMessage<Commercial> message = new ServiceMessage<Commercial>();
			try
			{
				Initialize();
				message.IsOperationSuccess = true;
				// Both filters are optional and passed through as they are.
				message.List = Assembler.Assembler.ToCommercialsList(await _miteNiaGestionDalService.Instance.GetCommercialsAsync(id, companyId));
			}
			catch (Exception ex)
			{
				Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
				message.IsOperationSuccess = false;
				message.ErrorMessage = ex.Message;
			}
			return message;
		}
		public async Task<ServiceMessage<Commercial>> SaveCommercialAsync(Commercial commercial)
		{
			ServiceMessage<Commercial> message = new ServiceMessage<Commercial>();
			try
			{
				Initialize();
				message.IsOperationSuccess = true;
				if (commercial.Id == 0)
				{
					commercial.Id = (await _miteNiaGestionDalService.Instance.CreateCommercialAsync(Assembler.Assembler.ToCommercialDao(commercial))).Id;
				}
				else
				{
					await _miteNiaGestionDalService.Instance.UpdateCommercialAsync(Assembler.Assembler.ToCommercialDao(commercial));
				}
				message.List = new List<Commercial>() { commercial };
			}
			catch (Exception ex)
			{
				Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
				message.IsOperationSuccess = false;
				message.ErrorMessage = ex.Message;
			}
			return message;
		}
		public async Task<ServiceMessage<Commercial>> DeleteCommercialAsync(int Id)
		{
			ServiceMessage<Commercial> message = new ServiceMessage<Commercial>();
			try
			{
				Initialize();
				message.IsOperationSuccess = true;
				await _miteNiaGestionDalService.Instance.DeleteCommercialAsync(Id);
			}
			catch (Exception ex)
			{
				Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
				message.IsOperationSuccess = false;
				message.ErrorMessage = ex.Message;
			}
			return message;
		}
		public async Task<ServiceMessage<Company>> GetCompanysAsync()
		{
			ServiceMessage<Company> message = new ServiceMessage<Company>();
			try
			{
				Initialize();
				message.IsOperationSuccess = true;
				// The DAO list is kept in a local and then converted; both steps sit inside the
				// try, so a conversion error also becomes a failed message.
				List<CompanyDao> companysDao = await _miteNiaGestionDalService.Instance.GetCompanysAsync(null);
				message.List = Assembler.Assembler.ToCompanysList(companysDao);
			}
			catch (Exception ex)
			{
				Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
				message.IsOperationSuccess = false;
				message.ErrorMessage = ex.Message;
			}
			return message;
		}
		public async Task<ServiceMessage<Company>> SaveCompanyAsync(Company company)
		{
			ServiceMessage<Company> message = new ServiceMessage<Company>();
			try
			{
				Initialize();
				message.IsOperationSuccess = true;
				// Id 0 creates the company and stores the new Id on the object passed in.
				if (company.Id == 0)
				{
					company.Id = (await _miteNiaGestionDalService.Instance.CreateCompanyAsync(Assembler.Assembler.ToCompanyDao(company))).Id;
				}
				else
				{
					await _miteNiaGestionDalService.Instance.UpdateCompanyAsync(Assembler.Assembler.ToCompanyDao(company));
				}
				message.List = new List<Company>() { company };
			}
			catch (Exception ex)
			{
				Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
				message.IsOperationSuccess = false;
				message.ErrorMessage = ex.Message;
			}
			return message;
		}
		public async Task<ServiceMessage<Company>> DeleteCompanyAsync(int Id)
		{
			ServiceMessage<Company> message = new ServiceMessage<Company>();
			try
			{
				Initialize();
				message.IsOperationSuccess = true;
				// Deletion goes straight to the data layer by Id, with no check here that the
				// company exists.
				await _miteNiaGestionDalService.Instance.DeleteCompanyAsync(Id);
			}
			catch (Exception ex)
			{
				Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
				message.IsOperationSuccess = false;
				message.ErrorMessage = ex.Message;
			}
			return message;
		}
		public async Task<ServiceMessage<CompanyExercice>> GetCompanyExercicesAsync(int? companyId, bool? current)
		{
			ServiceMessage<CompanyExercice> message = new ServiceMessage<CompanyExercice>();
			try
			{
				Initialize();
				message.IsOperationSuccess = true;
				// companyId and current go through as given, including null.
				message.List = Assembler.Assembler.ToCompanyExercicesList(await _miteNiaGestionDalService.Instance.GetCompanyExercicesAsync(companyId, current));
			}
			catch (Exception ex)
			{
				Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
				message.IsOperationSuccess = false;
				message.ErrorMessage = ex.Message;
			}
			return message;
		}

		/// <summary>
		/// Creates the exercice when its Id is 0, otherwise updates it.
		/// </summary>
		public async Task<ServiceMessage<CompanyExercice>> SaveCompanyExerciceAsync(CompanyExercice companyExercice)
		{
			ServiceMessage<CompanyExercice> message = new ServiceMessage<CompanyExercice>();
			try
			{
				Initialize();
				message.IsOperationSuccess = true;
				// Each branch of this if/else is the single statement under it, since neither has
				// braces.
				if (companyExercice.Id == 0)
					companyExercice.Id = (await _miteNiaGestionDalService.Instance.CreateCompanyExerciceAsync(Assembler.Assembler.ToCompanyExerciceDao(companyExercice))).Id;
				else
					await _miteNiaGestionDalService.Instance.UpdateCompanyExerciceAsync(Assembler.Assembler.ToCompanyExerciceDao(companyExercice));
				message.List = new List<CompanyExercice>() { companyExercice };
			}
			catch (Exception ex)
			{
				Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
				message.IsOperationSuccess = false;
				message.ErrorMessage = ex.Message;
			}
			return message;
		}

		/// <summary>
		/// Preferences of one company.
		/// </summary>
		public async Task<ServiceMessage<CompanyPreferences>> GetCompanyPreferencessAsync(int companyId)
		{
			ServiceMessage<CompanyPreferences> message = new ServiceMessage<CompanyPreferences>();
			try
			{
				Initialize();
				message.IsOperationSuccess = true;
				// companyId is required here, unlike the optional filters elsewhere.
				message.List = Assembler.Assembler.ToCompanyPreferencessList(await _miteNiaGestionDalService.Instance.GetCompanyPreferencessAsync(companyId));
			}
			catch (Exception ex)
			{
				Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
				message.IsOperationSuccess = false;
				message.ErrorMessage = ex.Message;
			}
			return message;
		}

		/// <summary>
		/// Every contact title.
		/// </summary>
		public async Task<ServiceMessage<ContactTitle>> GetContactsTitlesAsync()
		{
			ServiceMessage<ContactTitle> message = new ServiceMessage<ContactTitle>();
			try
			{
				Initialize();
				message.IsOperationSuccess = true;
				// The data-layer call is GetContactTitlesAsync, while the conversion is
				// ToContactsTitlesList.
				message.List = Assembler.Assembler.ToContactsTitlesList(await _miteNiaGestionDalService.Instance.GetContactTitlesAsync());
			}
			catch (Exception ex)
			{
				Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
				message.IsOperationSuccess = false;
				message.ErrorMessage = ex.Message;
			}
			return message;
		}

		/// <summary>
		/// Creates the title when its Id is 0, otherwise updates it.
		/// </summary>
		public async Task<ServiceMessage<ContactTitle>> SaveContactTitleAsync(ContactTitle contactTitle)
		{
			ServiceMessage<ContactTitle> message = new ServiceMessage<ContactTitle>();
			try
			{
				Initialize();
				message.IsOperationSuccess = true;
				// Id 0 creates the title; otherwise the existing row is updated.
				if (contactTitle.Id == 0)
					contactTitle.Id = (await _miteNiaGestionDalService.Instance.CreateContactTitleAsync(Assembler.Assembler.ToContactTitleDao(contactTitle))).Id;
				else
					await _miteNiaGestionDalService.Instance.UpdateContactTitleAsync(Assembler.Assembler.ToContactTitleDao(contactTitle));
				message.List = new List<ContactTitle>() { contactTitle };
			}
			catch (Exception ex)
			{
				Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
				message.IsOperationSuccess = false;
				message.ErrorMessage = ex.Message;
			}
			return message;
		}

		#region Database

		/// <summary>
		/// The database methods have no try/catch, so errors reach the caller rather than being
		/// wrapped in a ServiceMessage.
		/// </summary>
		public bool CreateDatabaseIfNotExiste()
		{
			Initialize();
			// This is the one synchronous operation; it returns the data layer's answer unchanged.
			return _miteNiaGestionDalService.Instance.CreateDatabaseIfNotExiste();
		}

		public Task<bool> UpdateDatabaseSchema()
		{
			Initialize();
			// The Task is returned without await, so an exception raised inside the asynchronous
			// work surfaces when the caller awaits it.
			return _miteNiaGestionDalService.Instance.UpdateDatabaseSchema();
		}

		public Task<bool> BackupDatabase(string filename)
		{
			Initialize();
			// filename goes to the data layer unchanged.
			return _miteNiaGestionDalService.Instance.BackupDatabase(filename);
		}

		public Task<bool> RestoreDatabase(string filename)
		{
			Initialize();
			// Like the backup, the Task is returned directly, and its result is whatever the data
			// layer reports.
			return _miteNiaGestionDalService.Instance.RestoreDatabase(filename);
		}

		#endregion Database

		/// <summary>
		/// Turns document id of type source into a document of type target, through the transfer
		/// written for that source. Returns the confirmation message first and the new document id
		/// last; a source with no transfer returns null.
		/// </summary>
		public async Task<List<string>> Transfer(int id, ItemsEnum source, ItemsEnum target, int userId)
		{
			// Transfer has no catch of its own, so an exception from Initialize, or one that a
			// transfer method lets escape, reaches the caller.
			Initialize();
			switch (source)
			{
				case ItemsEnum.Quotation:
					return await TransferQuotation(id, target, userId);
				case ItemsEnum.CustomerOrder:
					// Customer orders are dispatched to BatchDocuments rather than to a
					// Transfer-named method.
					return await BatchDocuments(id, target, userId);
				case ItemsEnum.GoodDelivery:
					return await TransferGoodDelivery(id, target, userId);
				case ItemsEnum.CustomerInvoice:
					return await TransferCustomerInvoice(id, target, userId);
				case ItemsEnum.SupplierOrder:
					// This method takes userId before target, unlike the other transfer calls.
					return await TransfertOrderToSuppleirInvoice(id, userId, target);
				case ItemsEnum.GoodReceipt:
					return await TransferGoodReceipt(id, target, userId);
				case ItemsEnum.SupplierInvoice:
					return await TransferSupplierInvoice(id, target, userId);
			}
			// Any source not listed above lands here, such as SupplierHave, CustomerHave or a
			// master-data kind.
			return null;
		}
	}
}
