/*
 * Gives the rest of the program one object for reading and writing the gestion database. Each
 * public method first calls Initialize, which builds every repository once from the
 * MITENIA_GESTION connection string. The method then hands its arguments to one repository and
 * returns that repository's result; a few methods call two. All calls on one instance share that
 * single set of repository fields. Data methods catch only SqlException: they log it under
 * GESTION_DAL and rethrow a plain Exception with the same message, and any other exception passes
 * through untouched. The create, backup, restore and schema-update methods instead catch every
 * exception, log it and return false; before running dated scripts from the DbScript folder, the
 * schema update compares the stored version with the Version app setting.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using Dapper;
using MiteNia.Common.Configuration;
using MiteNia.Common.Log;
using MiteNia.Common.Pattern;
using MiteNia.Common.Util;
using MiteNia.Gestion.Dal.Dao;
using MiteNia.Gestion.Dal.Dao.Enum;
using MiteNia.Gestion.Dal.Interface;
using MiteNia.Gestion.Dal.Repository;

namespace MiteNia.Gestion.Dal
{
    /// <summary>
    /// Implements several service interfaces at once, so the same instance can be handed out under
    /// any of them, and every interface reaches the same repository fields and the same one-time
    /// Initialize step.
    /// </summary>
    public class MiteNiaGestionDalService : IMiteNiaGestionDalService, IProjectDalService, IUserComanyDalService, IMiteNiaService, IDisposable
    {
        /// <summary>
        /// Stays false until Initialize has assigned every repository field. It is set only after
        /// the last assignment, so a constructor that throws partway leaves it false and the next
        /// call rebuilds the whole set.
        /// </summary>
        bool _initialized = false;
        /// <summary>
        /// Used only by the schema methods: GetCurrentVersion supplies the stored version row and
        /// CreateAsync records a new one after scripts have run.
        /// </summary>
        DatabaseVersionRepository _databaseVersionRepository;
        /// <summary>
        /// Public like several fields below, yet null until some method on this instance has run
        /// Initialize; code that reads it directly must make a service call first.
        /// </summary>
        public CompanyRepository _companyRepository;
        BankRepository _bankRepository;
        CustomerRepository _customerRepository;
        ProductFamilyRepository _productFamilyRepository;
        LegalStatusRepository _legalStatusRepository;
        SupplierRepository _supplierRepository;
        ThirdPartyFamilyRepository _thirdPartyFamilyRepository;
        ContactTitleRepository _contactTitleRepository;
        ContactRepository _contactRepository;
        AddressRepository _addressRepository;
        TavTaxRepository _tavTaxRepository;
        PackagingRepository _packagingRepository;
        UnitRepository _unitRepository;
        ProductRepository _productRepository;
        WarehouseRepository _warehouseRepository;
        ProductWarehouseRepository _productWarehouseRepository;
        ProductSupplierRepository _productSupplierRepository;
        CustomerOrderRepository _customerOrderRepository;
        CustomerOrderItemRepository _customerOrderItemRepository;
        SupplierOrderRepository _supplierOrderRepository;
        SupplierOrderItemRepository _supplierOrderItemRepository;
        PaymentModeRepository _paymentModeRepository;
        SupplierInvoiceRepository _supplierInvoiceRepository;
        SupplierInvoiceItemRepository _supplierInvoiceItemRepository;
        GoodReceiptRepository _goodReceiptRepository;
        GoodReceiptItemRepository _goodReceiptItemRepository;
        CompanyExerciceRepository _companyExerciceRepository;
        CustomerInvoiceRepository _customerInvoiceRepository;
        CustomerInvoiceItemRepository _customerInvoiceItemRepository;
        GoodDeliveryRepository _goodDeliveryRepository;
        GoodDeliveryItemRepository _goodDeliveryItemRepository;
        QuotationRepository _quotationRepository;
        QuotationItemRepository _quotationItemRepository;
        ShippingModeRepository _shippingModeRepository;
        CustomerAdvanceRepository _customerAdvanceRepository;
        CustomerHaveRepository _customerHaveRepository;
        CustomerHaveItemRepository _customerHaveItemRepository;
        CustomerPaymentRepository _customerPaymentRepository;
        SupplierAdvanceRepository _supplierAdvanceRepository;
        SupplierPaymentRepository _supplierPaymentRepository;
        SupplierHaveRepository _supplierHaveRepository;
        SupplierHaveItemRepository _supplierHaveItemRepository;
        PaymentConditionRepository _paymentConditionRepository;
        PaymentConditionItemRepository _paymentConditionItemRepository;
        CommercialRepository _commercialRepository;
        ProductPriceRepository _productPriceRepository;
        CounterRepository _counterRepository;
        StockMovementRepository _stockMovementRepository;
        SalesStateRepository _salesStateRepository;
        UserRepository _userRepository;
        FeatureRepository _featureRepository;
        FeatureRightRepository _featureRightRepository;
        CustomerInvoiceOtherTaxeRepository _customerInvoiceOtherTaxeRepository;
        /// <summary>
        /// From here on most repository fields are public, but the same rule holds: Initialize
        /// assigns each one once, and each is null before that.
        /// </summary>
        public OtherTaxeRepository _otherTaxeRepository;
        public SupplierInvoiceOtherTaxeRepository _supplierInvoiceOtherTaxeRepository;
        public ProductAttachRepository _productAttachRepository;
        public ProductSuggestionRepository _productSuggestionRepository;
        public ProductStaticsRepository _productStaticsRepository;
        public StaticsRepository _staticsRepository;
        public QuotationStaticsRepository _quotationStaticsRepository;
        public TradeCommissionRepository _tradeCommissionRepository;
        public TradeCommissionItemRepository _tradeCommissionItemRepository;
        public CompanyPreferencesRepository _companyPreferencesRepository;
        public ItemAttachRepository _itemAttachRepository;
        public AuditRepository _auditRepository;
        public PaymentItemRepository _paymentItemRepository;
        public OtherExpenseRepository _otherExpenseRepository;
        public CustomerInvoiceOtherExpenseRepository _customerInvoiceOtherExpenseRepository;
        public CurrencyRepository _currencyRepository;
        public PaymentDeadlineRepository _paymentDeadlineRepository;
        /// <summary>
        /// These repositories serve the project, user-company, tax-state, serial-number and
        /// stock-movement-item methods further down; Initialize builds them last.
        /// </summary>
        ProjectRepository _projectRepository;
        TavRasStateRepository _tavRasStateRepository;
        UserCompanyRepository _userCompanyRepository;
        ProductSerialNumberRepository _productSerialNumberRepository;
        StockMovementItemRepository _stockMovementItemRepository;

        #region Address

        /// <summary>
        /// Each filter is nullable and goes to the repository unchanged, so how a null id, customer
        /// or supplier widens the query is the repository's rule; nothing here requires at least
        /// one filter.
        /// </summary>
        public async Task<List<AddressDao>> GetAddressesAsync(int? id, int? customerId, int? supplierId)
        {
            try
            {
                // Must come before the repository field is read, because that field is still null
                // on an instance whose first call this is.
                Initialize();

                return await _addressRepository.GetAllAsync(id, customerId, supplierId);
            }
            catch (SqlException e)
            {
                // The failure is logged here, before the rethrow, so one SQL error is logged once
                // even when the new Exception travels on through other methods of this class.
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                // The new Exception carries only the message text. The SqlException type, its
                // error number and its stack are not attached as an inner exception, so callers
                // cannot catch SqlException from this class.
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Stores the address and writes the key from CreateAsync onto the caller's own object,
        /// which is then returned as the same reference.
        /// </summary>
        public async Task<AddressDao> CreateAddressAsync(AddressDao addressDao)
        {
            try
            {
                Initialize();

                // For example, an AddressDao sent with Id 0 comes back as that same instance, with
                // Id now holding the key the repository returned.
                addressDao.Id = await _addressRepository.CreateAsync(addressDao);

                return addressDao;
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Returns whatever object the repository hands back rather than the argument; this method
        /// changes no field of the argument itself.
        /// </summary>
        public async Task<AddressDao> UpdateAddressAsync(AddressDao addressDao)
        {
            try
            {
                Initialize();

                return await _addressRepository.UpdateAsync(addressDao);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// The boolean comes straight from the repository; the id gets no check here, so zero or
        /// negative values reach the repository as given.
        /// </summary>
        public async Task<bool> DeleteAddressAsync(int id)
        {
            try
            {
                Initialize();

                return await _addressRepository.DeleteAsync(id);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        #endregion Address

        #region Audit

        /// <summary>
        /// Audits are found by a type string plus the id within that type; both are required, and
        /// the string is passed on without trimming or case change.
        /// </summary>
        public async Task<List<AuditDao>> GetAuditsAsync(string type, int typeId)
        {
            try
            {
                Initialize();

                return await _auditRepository.GetAllAsync(type, typeId);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// The new audit's key is copied onto auditDao.Id, so the instance the caller holds is the
        /// one that gains the key.
        /// </summary>
        public async Task<AuditDao> CreateAuditAsync(AuditDao auditDao)
        {
            try
            {
                Initialize();

                auditDao.Id = await _auditRepository.CreateAsync(auditDao);

                return auditDao;
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Passes the whole audit object to the repository and returns the object it gives back.
        /// </summary>
        public async Task<AuditDao> UpdateAuditAsync(AuditDao auditDao)
        {
            try
            {
                Initialize();

                return await _auditRepository.UpdateAsync(auditDao);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Removes one audit by its own key and relays the repository's boolean; other audits for
        /// the same type and typeId are not touched here.
        /// </summary>
        public async Task<bool> DeleteAuditAsync(int id)
        {
            try
            {
                Initialize();

                return await _auditRepository.DeleteAsync(id);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        #endregion Audit

        #region Bank

        /// <summary>
        /// Takes no filter and no paging, so the repository's full list of banks comes back in one
        /// call.
        /// </summary>
        public async Task<List<BankDao>> GetBanksAsync()
        {
            try
            {
                Initialize();

                return await _bankRepository.GetAllAsync();
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Writes the bank and copies the generated key onto bankDao before returning that same
        /// object.
        /// </summary>
        public async Task<BankDao> CreateBankAsync(BankDao bankDao)
        {
            try
            {
                Initialize();

                bankDao.Id = await _bankRepository.CreateAsync(bankDao);

                return bankDao;
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Relays the repository's updated bank. A SqlException, such as one raised by a
        /// constraint, is logged and becomes a plain Exception.
        /// </summary>
        public async Task<BankDao> UpdateBankAsync(BankDao bankDao)
        {
            try
            {
                Initialize();

                return await _bankRepository.UpdateAsync(bankDao);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Deletes by key and returns the repository's answer with no further check.
        /// </summary>
        public async Task<bool> DeleteBankAsync(int id)
        {
            try
            {
                Initialize();

                return await _bankRepository.DeleteAsync(id);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        #endregion Bank

        #region Commercial

        /// <summary>
        /// Both filters default to null, so a call with no arguments asks the repository for
        /// commercials without narrowing by id or company.
        /// </summary>
        public async Task<List<CommercialDao>> GetCommercialsAsync(int? id = null, int? companyId = null)
        {
            try
            {
                Initialize();

                return await _commercialRepository.GetAllAsync(id, companyId);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// The new commercial's key is written onto the argument, and the argument is then
        /// returned.
        /// </summary>
        public async Task<CommercialDao> CreateCommercialAsync(CommercialDao commercialDao)
        {
            try
            {
                Initialize();

                commercialDao.Id = await _commercialRepository.CreateAsync(commercialDao);

                return commercialDao;
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Sends the commercial to the repository's UpdateAsync and returns its result unchanged.
        /// </summary>
        public async Task<CommercialDao> UpdateCommercialAsync(CommercialDao commercialDao)
        {
            try
            {
                Initialize();

                return await _commercialRepository.UpdateAsync(commercialDao);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Relays the repository's boolean for removing the commercial with this key.
        /// </summary>
        public async Task<bool> DeleteCommercialAsync(int id)
        {
            try
            {
                Initialize();

                return await _commercialRepository.DeleteAsync(id);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        #endregion Commercial

        #region Company

        /// <summary>
        /// A null id is passed through as null. The result is a list either way, even when a single
        /// id is asked for.
        /// </summary>
        public async Task<List<CompanyDao>> GetCompanysAsync(int? id = null)
        {
            try
            {
                Initialize();

                return await _companyRepository.GetAllAsync(id);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Creating a company also creates its preferences row, in that order, so every company
        /// made through this method starts with one preferences record.
        /// </summary>
        public async Task<CompanyDao> CreateCompanyAsync(CompanyDao companyDao)
        {
            try
            {
                Initialize();

                // The key must be on companyDao before the next line, because the preferences
                // object takes its CompanyId from it.
                companyDao.Id = await _companyRepository.CreateAsync(companyDao);
                // Goes through this class's own CreateCompanyPreferencesAsync, which logs and
                // rewraps a SqlException itself. The plain Exception it throws is not a
                // SqlException, so the catch below does not log it a second time. The company row
                // is already written by then and is not removed here.
                await CreateCompanyPreferencesAsync(new CompanyPreferencesDao { CompanyId = companyDao.Id });

                return companyDao;
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Updates only the company row; its preferences are changed separately through
        /// UpdateCompanyPreferencesAsync.
        /// </summary>
        public async Task<CompanyDao> UpdateCompanyAsync(CompanyDao companyDao)
        {
            try
            {
                Initialize();

                return await _companyRepository.UpdateAsync(companyDao);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Deletes the company by key. This method does not remove its preferences row; whatever
        /// happens to it is up to the repository or the database.
        /// </summary>
        public async Task<bool> DeleteCompanyAsync(int id)
        {
            try
            {
                Initialize();

                return await _companyRepository.DeleteAsync(id);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        #endregion Company

        #region CompanyExercice

        /// <summary>
        /// Fetches a single exercice through GetAsync, unlike the list method below; what comes
        /// back for an unknown id is whatever the repository returns.
        /// </summary>
        public async Task<CompanyExerciceDao> GetCompanyExerciceById(int id)
        {
            try
            {
                Initialize();

                return await _companyExerciceRepository.GetAsync(id);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }

        }

        /// <summary>
        /// Both the company and the current flag are nullable and reach GetAllByCompanyAsync as
        /// given, so a null leaves that condition to the repository.
        /// </summary>
        public async Task<List<CompanyExerciceDao>> GetCompanyExercicesAsync(int? companyId, bool? current)
        {
            try
            {
                Initialize();

                return await _companyExerciceRepository.GetAllByCompanyAsync(companyId, current);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Stores the exercice and copies its new key onto the argument before returning it.
        /// </summary>
        public async Task<CompanyExerciceDao> CreateCompanyExerciceAsync(CompanyExerciceDao companyExerciceDao)
        {
            try
            {
                Initialize();

                companyExerciceDao.Id = await _companyExerciceRepository.CreateAsync(companyExerciceDao);

                return companyExerciceDao;
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Returns the repository's result for the updated exercice.
        /// </summary>
        public async Task<CompanyExerciceDao> UpdateCompanyExerciceAsync(CompanyExerciceDao companyExerciceDao)
        {
            try
            {
                Initialize();

                return await _companyExerciceRepository.UpdateAsync(companyExerciceDao);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Relays whether the repository removed the exercice with this key.
        /// </summary>
        public async Task<bool> DeleteCompanyExerciceAsync(int id)
        {
            try
            {
                Initialize();

                return await _companyExerciceRepository.DeleteAsync(id);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        #endregion CompanyExercice

        #region CompanyPreferences

        /// <summary>
        /// Takes a required company id and returns a list, although CreateCompanyAsync creates only
        /// one preferences row for each company it makes.
        /// </summary>
        public async Task<List<CompanyPreferencesDao>> GetCompanyPreferencessAsync(int companyId)
        {
            try
            {
                Initialize();

                return await _companyPreferencesRepository.GetByCompanyId(companyId);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Besides direct callers, CreateCompanyAsync calls this with a new object carrying only
        /// CompanyId; every other property keeps its default value.
        /// </summary>
        public async Task<CompanyPreferencesDao> CreateCompanyPreferencesAsync(CompanyPreferencesDao companyPreferencesDao)
        {
            try
            {
                Initialize();

                companyPreferencesDao.Id = await _companyPreferencesRepository.CreateAsync(companyPreferencesDao);

                return companyPreferencesDao;
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Forwards the preferences object and returns the repository's copy.
        /// </summary>
        public async Task<CompanyPreferencesDao> UpdateCompanyPreferencesAsync(CompanyPreferencesDao companyPreferencesDao)
        {
            try
            {
                Initialize();

                return await _companyPreferencesRepository.UpdateAsync(companyPreferencesDao);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Deletes one preferences row by its own key, not by company id.
        /// </summary>
        public async Task<bool> DeleteCompanyPreferencesAsync(int id)
        {
            try
            {
                Initialize();

                return await _companyPreferencesRepository.DeleteAsync(id);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        #endregion CompanyPreferences

        #region Contact

        /// <summary>
        /// This overload takes no arguments and calls the repository's GetAllAsync without filters.
        /// </summary>
        public async Task<List<ContactDao>> GetContactsAsync()
        {
            try
            {
                Initialize();

                return await _contactRepository.GetAllAsync();
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }
        /// <summary>
        /// This filtered overload is chosen whenever three arguments are given, even if all three
        /// are null; each goes to the repository unchanged.
        /// </summary>
        public async Task<List<ContactDao>> GetContactsAsync(int? id, int? customerId, int? supplierId)
        {
            try
            {
                Initialize();

                return await _contactRepository.GetAllAsync(id, customerId, supplierId);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// The contact's new key is written back onto contactDao, the same object that is returned.
        /// </summary>
        public async Task<ContactDao> CreateContactAsync(ContactDao contactDao)
        {
            try
            {
                Initialize();

                contactDao.Id = await _contactRepository.CreateAsync(contactDao);

                return contactDao;
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Returns the repository's updated contact.
        /// </summary>
        public async Task<ContactDao> UpdateContactAsync(ContactDao contactDao)
        {
            try
            {
                Initialize();

                return await _contactRepository.UpdateAsync(contactDao);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Relays the repository's result for deleting the contact with this key.
        /// </summary>
        public async Task<bool> DeleteContactAsync(int id)
        {
            try
            {
                Initialize();

                return await _contactRepository.DeleteAsync(id);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        #endregion Contact

        #region ContactTitle

        /// <summary>
        /// Returns the full list of contact titles, with no filter.
        /// </summary>
        public async Task<List<ContactTitleDao>> GetContactTitlesAsync()
        {
            try
            {
                Initialize();

                return await _contactTitleRepository.GetAllAsync();
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Stores the title and sets its Id from the generated key.
        /// </summary>
        public async Task<ContactTitleDao> CreateContactTitleAsync(ContactTitleDao contactTitleDao)
        {
            try
            {
                Initialize();

                contactTitleDao.Id = await _contactTitleRepository.CreateAsync(contactTitleDao);

                return contactTitleDao;
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Passes the title to UpdateAsync and returns its result.
        /// </summary>
        public async Task<ContactTitleDao> UpdateContactTitleAsync(ContactTitleDao contactTitleDao)
        {
            try
            {
                Initialize();

                return await _contactTitleRepository.UpdateAsync(contactTitleDao);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Deletes a title by key and relays the boolean.
        /// </summary>
        public async Task<bool> DeleteContactTitleAsync(int id)
        {
            try
            {
                Initialize();

                return await _contactTitleRepository.DeleteAsync(id);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        #endregion ContactTitle

        #region Counter

        /// <summary>
        /// typeId is a nullable ItemsEnumDao, and the exercice and company filters default to null;
        /// all three reach the repository unchanged.
        /// </summary>
        public async Task<List<CounterDao>> GetCountersAsync(ItemsEnumDao? typeId, int? exerciceId = null, int? companyId = null)
        {
            try
            {
                Initialize();

                return await _counterRepository.GetAllAsync(typeId, exerciceId, companyId);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }
        /// <summary>
        /// Leaves the number check, scoped by exercice and company, to the repository. The string
        /// is not trimmed or validated here, and the boolean is returned as is.
        /// </summary>
        public async Task<bool> CheckNumberAsync(int? exerciceId, int? companyId, string number)
        {
            try
            {
                Initialize();

                return await _counterRepository.CheckNumberAsync(exerciceId, companyId, number);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Stores the counter and copies the new key onto counterDao.
        /// </summary>
        public async Task<CounterDao> CreateCounterAsync(CounterDao counterDao)
        {
            try
            {
                Initialize();

                counterDao.Id = await _counterRepository.CreateAsync(counterDao);

                return counterDao;
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Returns the repository's updated counter.
        /// </summary>
        public async Task<CounterDao> UpdateCounterAsync(CounterDao counterDao)
        {
            try
            {
                Initialize();

                return await _counterRepository.UpdateAsync(counterDao);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Deletes one counter by key.
        /// </summary>
        public async Task<bool> DeleteCounterAsync(int id)
        {
            try
            {
                Initialize();

                return await _counterRepository.DeleteAsync(id);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        #endregion Counter

        #region Database

        /// <summary>
        /// Looked up from configuration on every read under the MITENIA_GESTION key. Repositories
        /// keep the string they got during Initialize, so a later configuration change does not
        /// reach an instance that is already initialized.
        /// </summary>
        private string ConnectionString
        {
            get { return SMConfigurationManager.GetConnectionString("MITENIA_GESTION").ConnectionString; }            
        }

        /// <summary>
        /// Returns true both when the database already existed and when it was just created. Any
        /// failure, including a configuration problem, is logged and returned as false instead of
        /// thrown.
        /// </summary>
        public bool CreateDatabaseIfNotExiste()
        {
            try
            {
                Initialize();

                // The existence check and the create step use the same key as the connection
                // string, so both act on the same configured database.
                if (!DBConfig.CheckDatabaseExists("MITENIA_GESTION"))
                {
                    // Runs only when the check reports no database. It creates the database and
                    // restores its content in one DBConfig call.
                    DBConfig.CreateAndRestoreDatabase("MITENIA_GESTION");
                }

                return true;
            }
            catch (Exception e)
            {
                // Unlike the data methods, this catches every exception type, logs it and reports
                // false, so a caller never sees the exception itself.
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                return false;
            }
        }
        
        /// <summary>
        /// Backs up the MITENIA_GESTION database to the given file name. Success is true; any
        /// exception is logged and gives false.
        /// </summary>
        public async Task<bool> BackupDatabase(string filename)
        {
            try
            {
                Initialize();

                // filename is passed straight through; where the file is written, and whether an
                // existing file is replaced, is left to DBConfig.
                DBConfig.BackupDatabase(filename, "MITENIA_GESTION");

                return true;
            }
            catch (Exception e)
            {
                // The error is logged with the same project tag as the data methods before false
                // is returned.
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);

                return false;
            }
        }
        /// <summary>
        /// Like BackupDatabase, this runs synchronously. The database is named by the
        /// MITENIA_GESTION key, which is the same key the connection string uses. Any failure is
        /// logged and reported as false.
        /// </summary>
        public async Task<bool> RestoreDatabase(string filename)
        {
            try
            {
                Initialize();

                // The file name is handed on without any check that it exists.
                DBConfig.RestoreDatabase(filename, "MITENIA_GESTION");

                return true;
            }
            catch (Exception e)
            {
                // Logs the failure before returning false, the same way the backup method does.
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);

                return false;
            }
        }
        /// <summary>
        /// Brings the schema up to the app's Version setting. True means either the database was
        /// already current or the scripts ran and a new version row was written; false means
        /// something threw.
        /// </summary>
        public async Task<bool> UpdateDatabaseSchema()
        {
            try
            {
                Initialize();

                // IsLastVersion never throws, so a failed version lookup counts as not current and
                // the script path is tried.
                var isLast = await IsLastVersion();

                if (!isLast)
                {
                    // The scripts are looked for in a DbScript subfolder next to the running
                    // assembly.
                    var dir = System.IO.Path.Combine(Utility.GetAssemblyDirectory(), "DbScript");
                    var files = Utility.GetDirectoryFiles(dir);

                    // If no scripts are found, nothing runs and no version row is written, yet the
                    // method still returns true.
                    if (files != null && files.Count > 0)
                    {
                        var currentVersionNumber = SMConfigurationManager.GetAppSettingsToString("Version", "1.0.0");
                        var currentVersion = new Version(currentVersionNumber);
                        // If there is no current version row, dversionDao is null and reading
                        // Number on the next line throws. The outer catch logs that, and the
                        // method returns false.
                        var dversionDao = await _databaseVersionRepository.GetCurrentVersion();
                        var dversion = new Version(dversionDao.Number);
                        var versions = new List<Common.Util.DbVersion>();

                        // Builds one DbVersion for each file with Utility.GetDbVersion; the filter
                        // and ordering below read its Version and Date.
                        files.ForEach(file => versions.Add(Utility.GetDbVersion(file)));

                        // Keeps the scripts whose version compares as Earlier against the database
                        // version. They run in Date order, not in version-number order. If two
                        // scripts are dated out of step with their versions, they still run by
                        // date.
                        var versionsLeft = versions.Where(a => Utility.CompareVersions(dversion, a.Version) == VersionEnum.Earlier).OrderBy(a => a.Date).ToList();
                        
                        // All remaining scripts go to DBConfig in one call, as the text that
                        // GetVersionsSqlScript builds from the date-ordered list.
                        DBConfig.UpdateSchema("MITENIA_GESTION", Utility.GetVersionsSqlScript(versionsLeft));

                        // The number stored is the app's Version setting, not the highest script
                        // version. For example, with a row at 1.0.0 and a setting of 1.2.0, the
                        // scripts run and a row 1.2.0 with IsCurrent true is added; if
                        // GetCurrentVersion then returns that row, the next call stops at the
                        // IsLastVersion check.
                        await _databaseVersionRepository.CreateAsync(new DatabaseVersionDao()
                        {
                            Number = currentVersionNumber,
                            IsCurrent = true
                        });
                    }
                }

                // Also reached when the database was already current and nothing ran.
                return true;
            }
            catch (Exception e)
            {
                // Any failure, including a script error inside UpdateSchema, is logged and
                // reported as false. Scripts that ran before the failure are not rolled back by
                // this method.
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);

                return false;
            }
        }
        /// <summary>
        /// True only when a current version row exists and its number compares Same to the
        /// application setting. For example, a database at "1.2.0" with the setting "1.2.0" gives
        /// true, while a setting of "1.3.0" gives false. A missing row or any exception gives
        /// false.
        /// </summary>
        private async Task<bool> IsLastVersion()
        {
            try
            {
                // Called again here so the method also works when reached directly; when
                // UpdateDatabaseSchema calls it, the flag is already set and this costs one check.
                Initialize();

                var current = SMConfigurationManager.GetAppSettingsToString("Version", "1.0.0");
                var dversion = await _databaseVersionRepository.GetCurrentVersion();

                return dversion != null && Utility.CompareVersions(dversion.Number, current) == VersionEnum.Same;
            }
            catch (Exception)
            {
                // Swallowed without logging, unlike the other database methods, so to
                // UpdateDatabaseSchema a failed lookup looks the same as an out-of-date database.
                return false;
            }
        }
        
        #endregion Database

        #region Project

        /// <summary>
        /// The Projet methods use _projectRepository; a null id is passed through to the
        /// repository.
        /// </summary>
        public async Task<List<ProjectDao>> GetProjetsAsync(int? id = null)
        {
            try
            {
                Initialize();

                return await _projectRepository.GetAllAsync(id);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Stores the project and writes the new key onto projetDao before returning it.
        /// </summary>
        public async Task<ProjectDao> CreateProjetAsync(ProjectDao projetDao)
        {
            try
            {
                Initialize();

                projetDao.Id = await _projectRepository.CreateAsync(projetDao);

                return projetDao;
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Returns the repository's updated project.
        /// </summary>
        public async Task<ProjectDao> UpdateProjetAsync(ProjectDao projetDao)
        {
            try
            {
                Initialize();

                return await _projectRepository.UpdateAsync(projetDao);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Deletes a project by key and relays the boolean.
        /// </summary>
        public async Task<bool> DeleteProjetAsync(int id)
        {
            try
            {
                Initialize();

                return await _projectRepository.DeleteAsync(id);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        #endregion Project

        #region UserCompany

        /// <summary>
        /// Reads the user's company links and keeps only their CompanyId values. ToList runs the
        /// projection before the method returns, so the caller gets a finished list typed as
        /// IEnumerable.
        /// </summary>
        public async Task<IEnumerable<int>> GetUserCompaniesIdsAsync(int userId)
        {
            try
            {
                Initialize();

                // For a user linked to companies 2 and 5, the result holds 2 and 5, in the order
                // the repository returned the links.
                return (await _userCompanyRepository.GetAllByUserAsync(userId)).Select(a => a.CompanyId).ToList();
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Adds a link row for each company id given. Existing links are kept;
        /// DeleteUserCompaniesAsync is the method that clears a user's links.
        /// </summary>
        public async Task SaveUserCompaniesAsync(int userId, IEnumerable<int> companyIds)
        {
            try
            {
                Initialize();

                // Both null and an empty sequence throw ArgumentNullException. That type is not a
                // SqlException, so it reaches the caller without being logged.
                if (companyIds == null || !companyIds.Any())
                    throw new ArgumentNullException(nameof(companyIds));

                // One CreateAsync for each id, awaited in turn, with no transaction opened here.
                // If the third insert fails, the first two stay written, and a repeated id is sent
                // to the repository again.
                foreach (var companyId in companyIds)
                    await _userCompanyRepository.CreateAsync(userId, companyId);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Removes all of this user's company links in one repository call and returns nothing.
        /// </summary>
        public async Task DeleteUserCompaniesAsync(int userId)
        {
            try
            {
                Initialize();

                await _userCompanyRepository.DeleteByUserAsync(userId);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        #endregion UserCompany

        #region TavRasState

        /// <summary>
        /// Needs an exercice id and a third-party family type; the third party and the start and
        /// end dates are optional and reach the repository unchanged.
        /// </summary>
        public async Task<List<TavRasStateDao>> GetTvaRasStatesAsync(int exerciceId, ThirdPartyFamilyTypeEnumDao type, int? thirdId, DateTime? start, DateTime? end)
        {
            try
            {
                Initialize();

                return await _tavRasStateRepository.GetAllAsync(exerciceId, type, thirdId, start, end);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        #endregion TavRasState

        #region ProductSerialNumber

        /// <summary>
        /// number defaults to null. A given number is passed as is, with no trimming.
        /// </summary>
        public async Task<List<ProductSerialNumberDao>> GetProductSerialNumbersAsync(string number = null)
        {
            try
            {
                Initialize();

                return await _productSerialNumberRepository.GetAllAsync(number);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Stores a serial number and copies its generated key onto the argument; this class has no
        /// update or delete for serial numbers.
        /// </summary>
        public async Task<ProductSerialNumberDao> CreateProductSerialNumberAsync(ProductSerialNumberDao productSerialNumberDao)
        {
            try
            {
                Initialize();

                productSerialNumberDao.Id = await _productSerialNumberRepository.CreateAsync(productSerialNumberDao);

                return productSerialNumberDao;
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        #endregion ProductSerialNumber

        #region StockMovementItem

        /// <summary>
        /// Filters by item id, movement id, both or neither, as the repository reads the nulls.
        /// </summary>
        public async Task<List<StockMovementItemDao>> GetStockMovementItemsAsync(int? id, int? movementId)
        {
            try
            {
                Initialize();

                return await _stockMovementItemRepository.GetAllAsync(id, movementId);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// This class gives movement items only this delete and the list read above, with no create
        /// or update.
        /// </summary>
        public async Task<bool> DeleteStockMovementItemAsync(int id)
        {
            try
            {
                Initialize();

                return await _stockMovementItemRepository.DeleteAsync(id);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        #endregion StockMovementItem

        #region Others

        /// <summary>
        /// Creates every repository field from the connection string the first time any method
        /// runs. After that it only checks the flag.
        /// </summary>
        void Initialize()
        {
            if (!_initialized)
            {
                // Each constructor gets its own read of ConnectionString, so configuration is
                // queried once for each repository during this pass.
                _bankRepository = new BankRepository(ConnectionString);
                _customerRepository = new CustomerRepository(ConnectionString);
                _productFamilyRepository = new ProductFamilyRepository(ConnectionString);
                _legalStatusRepository = new LegalStatusRepository(ConnectionString);
                _supplierRepository = new SupplierRepository(ConnectionString);
                _thirdPartyFamilyRepository = new ThirdPartyFamilyRepository(ConnectionString);
                _contactTitleRepository = new ContactTitleRepository(ConnectionString);
                _contactRepository = new ContactRepository(ConnectionString);
                _addressRepository = new AddressRepository(ConnectionString);
                _tavTaxRepository = new TavTaxRepository(ConnectionString);
                _packagingRepository = new PackagingRepository(ConnectionString);
                _productRepository = new ProductRepository(ConnectionString);
                _unitRepository = new UnitRepository(ConnectionString);
                _warehouseRepository = new WarehouseRepository(ConnectionString);
                _productWarehouseRepository = new ProductWarehouseRepository(ConnectionString);
                _productSupplierRepository = new ProductSupplierRepository(ConnectionString);
                _customerOrderRepository = new CustomerOrderRepository(ConnectionString);
                _customerOrderItemRepository = new CustomerOrderItemRepository(ConnectionString);
                _supplierOrderRepository = new SupplierOrderRepository(ConnectionString);
                _supplierOrderItemRepository = new SupplierOrderItemRepository(ConnectionString);
                _paymentModeRepository = new PaymentModeRepository(ConnectionString);
                _supplierInvoiceRepository = new SupplierInvoiceRepository(ConnectionString);
                _supplierInvoiceItemRepository = new SupplierInvoiceItemRepository(ConnectionString);
                _goodReceiptRepository = new GoodReceiptRepository(ConnectionString);
                _goodReceiptItemRepository = new GoodReceiptItemRepository(ConnectionString);
                _companyExerciceRepository = new CompanyExerciceRepository(ConnectionString);
                _customerInvoiceRepository = new CustomerInvoiceRepository(ConnectionString);
                _customerInvoiceItemRepository = new CustomerInvoiceItemRepository(ConnectionString);
                _goodDeliveryRepository = new GoodDeliveryRepository(ConnectionString);
                _goodDeliveryItemRepository = new GoodDeliveryItemRepository(ConnectionString);
                _quotationRepository = new QuotationRepository(ConnectionString);
                _quotationItemRepository = new QuotationItemRepository(ConnectionString);
                _shippingModeRepository = new ShippingModeRepository(ConnectionString);
                _companyRepository = new CompanyRepository(ConnectionString);
                _customerAdvanceRepository = new CustomerAdvanceRepository(ConnectionString);
                _customerHaveRepository = new CustomerHaveRepository(ConnectionString);
                _customerHaveItemRepository = new CustomerHaveItemRepository(ConnectionString);
                _customerPaymentRepository = new CustomerPaymentRepository(ConnectionString);
                _supplierAdvanceRepository = new SupplierAdvanceRepository(ConnectionString);
                _supplierPaymentRepository = new SupplierPaymentRepository(ConnectionString);
                _supplierHaveRepository = new SupplierHaveRepository(ConnectionString);
                _supplierHaveItemRepository = new SupplierHaveItemRepository(ConnectionString);
                _databaseVersionRepository = new DatabaseVersionRepository(ConnectionString);
                _paymentConditionRepository = new PaymentConditionRepository(ConnectionString);
                _paymentConditionItemRepository = new PaymentConditionItemRepository(ConnectionString);
                _commercialRepository = new CommercialRepository(ConnectionString);
                _productPriceRepository = new ProductPriceRepository(ConnectionString);
                _counterRepository = new CounterRepository(ConnectionString);
                _stockMovementRepository = new StockMovementRepository(ConnectionString);
                _salesStateRepository = new SalesStateRepository(ConnectionString);
                _userRepository = new UserRepository(ConnectionString);
                _featureRepository = new FeatureRepository(ConnectionString);
                _featureRightRepository = new FeatureRightRepository(ConnectionString);
                _customerInvoiceOtherTaxeRepository = new CustomerInvoiceOtherTaxeRepository(ConnectionString);
                _otherTaxeRepository = new OtherTaxeRepository(ConnectionString);
                _supplierInvoiceOtherTaxeRepository = new SupplierInvoiceOtherTaxeRepository(ConnectionString);
                _productAttachRepository = new ProductAttachRepository(ConnectionString);
                _productSuggestionRepository = new ProductSuggestionRepository(ConnectionString);
                _productStaticsRepository = new ProductStaticsRepository(ConnectionString);
                _staticsRepository = new StaticsRepository(ConnectionString);
                _quotationStaticsRepository = new QuotationStaticsRepository(ConnectionString);
                _tradeCommissionRepository = new TradeCommissionRepository(ConnectionString);
                _tradeCommissionItemRepository = new TradeCommissionItemRepository(ConnectionString);
                _companyPreferencesRepository = new CompanyPreferencesRepository(ConnectionString);
                _itemAttachRepository = new ItemAttachRepository(ConnectionString);
                _auditRepository = new AuditRepository(ConnectionString);
                _paymentItemRepository = new PaymentItemRepository(ConnectionString);
                _otherExpenseRepository = new OtherExpenseRepository(ConnectionString);
                _customerInvoiceOtherExpenseRepository = new CustomerInvoiceOtherExpenseRepository(ConnectionString);
                _currencyRepository = new CurrencyRepository(ConnectionString);
                _paymentDeadlineRepository = new PaymentDeadlineRepository(ConnectionString);
                _projectRepository = new ProjectRepository(ConnectionString);
                _tavRasStateRepository = new TavRasStateRepository(ConnectionString);
                _userCompanyRepository = new UserCompanyRepository(ConnectionString);
                _productSerialNumberRepository = new ProductSerialNumberRepository(ConnectionString);
                _stockMovementItemRepository = new StockMovementItemRepository(ConnectionString);

                // Set only after the last constructor has returned; if one throws, the flag stays
                // false and the next call builds the whole set again.
                _initialized = true;
            }
        }

        /// <summary>
        /// Releases nothing. The instance stays usable after Dispose, and later calls keep using
        /// the repositories already built.
        /// </summary>
        public void Dispose()
        {
            
        }

        #endregion Others

        #region Currency

        /// <summary>
        /// A null id is passed through; the result is a list either way.
        /// </summary>
        public async Task<List<CurrencyDao>> GetCurrencysAsync(int? id = null)
        {
            try
            {
                Initialize();

                return await _currencyRepository.GetAllAsync(id);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Stores the currency and writes the new key onto currencyDao.
        /// </summary>
        public async Task<CurrencyDao> CreateCurrencyAsync(CurrencyDao currencyDao)
        {
            try
            {
                Initialize();

                currencyDao.Id = await _currencyRepository.CreateAsync(currencyDao);

                return currencyDao;
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Returns the repository's updated currency.
        /// </summary>
        public async Task<CurrencyDao> UpdateCurrencyAsync(CurrencyDao currencyDao)
        {
            try
            {
                Initialize();

                return await _currencyRepository.UpdateAsync(currencyDao);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Deletes a currency by key and relays the boolean.
        /// </summary>
        public async Task<bool> DeleteCurrencyAsync(int id)
        {
            try
            {
                Initialize();

                return await _currencyRepository.DeleteAsync(id);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }


        #endregion Currency


        #region Customer

        /// <summary>
        /// Paginated: page and size default to 1 and 200 and are not range-checked here, so page 0
        /// or a negative size reaches the repository as given. With no arguments, this asks for
        /// page 1 with size 200 and no filters.
        /// </summary>
        public async Task<PaginatedResult<CustomerDao>> GetCustomersAsync(int? id = null, string keyword = null, int? companyId = null, bool? enabled = null, ThirdTypeEnumDao? type = null, int? parentId = null, int page = 1, int size = 200)
        {
            try
            {
                Initialize();

                // Uses the repository's GetByAsync, not a GetAllAsync, and passes all eight
                // arguments in the same order they were received.
                return await _customerRepository.GetByAsync(id, keyword, companyId, enabled, type, parentId, page, size);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Stores the customer and copies the new key onto the caller's object before returning it.
        /// </summary>
        public async Task<CustomerDao> CreateCustomerAsync(CustomerDao customerDao)
        {
            try
            {
                Initialize();

                customerDao.Id = await _customerRepository.CreateAsync(customerDao);

                return customerDao;
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Returns the repository's updated customer instead of the argument.
        /// </summary>
        public async Task<CustomerDao> UpdateCustomerAsync(CustomerDao customerDao)
        {
            try
            {
                Initialize();

                return await _customerRepository.UpdateAsync(customerDao);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Deletes a customer by key and relays the boolean.
        /// </summary>
        public async Task<bool> DeleteCustomerAsync(int id)
        {
            try
            {
                Initialize();

                return await _customerRepository.DeleteAsync(id);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        #endregion Customer

        #region CustomerAdvance

        /// <summary>
        /// All twelve parameters are optional. The date range and the order, delivery, invoice,
        /// payment and customer links each narrow the result, and paging defaults to page 1 of 200.
        /// </summary>
        public async Task<PaginatedResult<CustomerAdvanceDao>> GetCustomerAdvancesAsync(int? id = null, string keyword = null, DateTime? startDate = null, DateTime? endDate = null, int? exerciceId = null, int? orderId = null, int? deliveryId = null, int? invoiceId = null, int? paymentId = null, int? customerId = null, int page = 1, int size = 200)
        {
            try
            {
                Initialize();

                return await _customerAdvanceRepository.GetAllAsync(id, keyword, startDate, endDate, exerciceId, orderId, deliveryId, invoiceId, paymentId, customerId, page, size);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Stores the advance and sets its Id from the key that CreateAsync returns.
        /// </summary>
        public async Task<CustomerAdvanceDao> CreateCustomerAdvanceAsync(CustomerAdvanceDao customerAdvanceDao)
        {
            try
            {
                Initialize();

                customerAdvanceDao.Id = await _customerAdvanceRepository.CreateAsync(customerAdvanceDao);

                return customerAdvanceDao;
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Forwards the advance to UpdateAsync and returns its result.
        /// </summary>
        public async Task<CustomerAdvanceDao> UpdateCustomerAdvanceAsync(CustomerAdvanceDao customerAdvanceDao)
        {
            try
            {
                Initialize();

                return await _customerAdvanceRepository.UpdateAsync(customerAdvanceDao);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Deletes one advance by key.
        /// </summary>
        public async Task<bool> DeleteCustomerAdvanceAsync(int id)
        {
            try
            {
                Initialize();

                return await _customerAdvanceRepository.DeleteAsync(id);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        #endregion CustomerAdvance

        #region CustomerHave

        /// <summary>
        /// Filters include status, exercice, invoice and company along with the date range; page
        /// and size go through unchanged.
        /// </summary>
        public async Task<PaginatedResult<CustomerHaveDao>> GetCustomerHavesAsync(int? id = null, string keyword = null, DateTime? startDate = null, DateTime? endDate = null, int? customerId = null, int? statusId = null, int? exerciceId = null, int? invoiceId = null, int? companyId = null, int page = 1, int size = 200)
        {
            try
            {
                Initialize();

                return await _customerHaveRepository.GetAllAsync(id, keyword, startDate, endDate, customerId, statusId, exerciceId, invoiceId, companyId, page, size);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Stores the customer have and copies the generated key onto the argument.
        /// </summary>
        public async Task<CustomerHaveDao> CreateCustomerHaveAsync(CustomerHaveDao customerHaveDao)
        {
            try
            {
                Initialize();

                customerHaveDao.Id = await _customerHaveRepository.CreateAsync(customerHaveDao);

                return customerHaveDao;
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Returns the repository's updated have.
        /// </summary>
        public async Task<CustomerHaveDao> UpdateCustomerHaveAsync(CustomerHaveDao customerHaveDao)
        {
            try
            {
                Initialize();

                return await _customerHaveRepository.UpdateAsync(customerHaveDao);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Deletes the have by key. Any effect on its items is left to the repository or the
        /// database.
        /// </summary>
        public async Task<bool> DeleteCustomerHaveAsync(int id)
        {
            try
            {
                Initialize();

                return await _customerHaveRepository.DeleteAsync(id);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        #endregion CustomerHave

        #region CustomerHaveItem

        /// <summary>
        /// Both filters default to null; haveId selects the items of one have.
        /// </summary>
        public async Task<List<CustomerHaveItemDao>> GetCustomerHaveItemsAsync(int? id = null, int? haveId = null)
        {
            try
            {
                Initialize();

                return await _customerHaveItemRepository.GetAllAsync(id, haveId);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Stores one item and writes its new key onto customerHaveItemDao.
        /// </summary>
        public async Task<CustomerHaveItemDao> CreateCustomerHaveItemAsync(CustomerHaveItemDao customerHaveItemDao)
        {
            try
            {
                Initialize();

                customerHaveItemDao.Id = await _customerHaveItemRepository.CreateAsync(customerHaveItemDao);

                return customerHaveItemDao;
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Returns the repository's updated item.
        /// </summary>
        public async Task<CustomerHaveItemDao> UpdateCustomerHaveItemAsync(CustomerHaveItemDao customerHaveItemDao)
        {
            try
            {
                Initialize();

                return await _customerHaveItemRepository.UpdateAsync(customerHaveItemDao);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Deletes one have item by its own key.
        /// </summary>
        public async Task<bool> DeleteCustomerHaveItemAsync(int id)
        {
            try
            {
                Initialize();

                return await _customerHaveItemRepository.DeleteAsync(id);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        #endregion CustomerHaveItem

        #region CustomerInvoice

        /// <summary>
        /// Has the widest filter set of the sales reads: date range, customer, commercial, status,
        /// exercice, the source quotation, order and delivery, and company, plus paging.
        /// </summary>
        public async Task<PaginatedResult<CustomerInvoiceDao>> GetCustomerInvoicesAsync(int? id = null, string keyword = null, DateTime? startDate = null, DateTime? endDate = null, int? customerId = null, int? commercialId = null, int? statusId = null, int? exerciceId = null, int? quotationId = null, int? orderId = null, int? deliveryId = null, int? companyId = null, int page = 1, int size = 200)
        {
            try
            {
                Initialize();

                // The arguments are forwarded in the order declared above, so a new filter must be
                // added at the same position here and in the repository.
                return await _customerInvoiceRepository.GetAllAsync(id, keyword, startDate, endDate, customerId, commercialId, statusId, exerciceId, quotationId, orderId, deliveryId, companyId, page, size);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Stores the invoice header and copies the new key onto it; lines, other taxes and
        /// expenses are saved through their own methods.
        /// </summary>
        public async Task<CustomerInvoiceDao> CreateCustomerInvoiceAsync(CustomerInvoiceDao customerInvoiceDao)
        {
            try
            {
                Initialize();

                customerInvoiceDao.Id = await _customerInvoiceRepository.CreateAsync(customerInvoiceDao);

                return customerInvoiceDao;
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Returns the repository's updated invoice.
        /// </summary>
        public async Task<CustomerInvoiceDao> UpdateCustomerInvoiceAsync(CustomerInvoiceDao customerInvoiceDao)
        {
            try
            {
                Initialize();

                return await _customerInvoiceRepository.UpdateAsync(customerInvoiceDao);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Deletes an invoice by key and relays the boolean.
        /// </summary>
        public async Task<bool> DeleteCustomerInvoiceAsync(int id)
        {
            try
            {
                Initialize();

                return await _customerInvoiceRepository.DeleteAsync(id);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        #endregion CustomerInvoice

        #region CustomerInvoiceItem

        /// <summary>
        /// Leave invoiceId null and pass id to read one line, or the reverse to read every line of
        /// one invoice.
        /// </summary>
        public async Task<List<CustomerInvoiceItemDao>> GetCustomerInvoiceItemsAsync(int? id = null, int? invoiceId = null)
        {
            try
            {
                Initialize();

                return await _customerInvoiceItemRepository.GetAllAsync(id, invoiceId);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Stores one invoice line and sets its Id from the returned key.
        /// </summary>
        public async Task<CustomerInvoiceItemDao> CreateCustomerInvoiceItemAsync(CustomerInvoiceItemDao customerInvoiceItemDao)
        {
            try
            {
                Initialize();

                customerInvoiceItemDao.Id = await _customerInvoiceItemRepository.CreateAsync(customerInvoiceItemDao);

                return customerInvoiceItemDao;
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Returns the repository's updated line.
        /// </summary>
        public async Task<CustomerInvoiceItemDao> UpdateCustomerInvoiceItemAsync(CustomerInvoiceItemDao customerInvoiceItemDao)
        {
            try
            {
                Initialize();

                return await _customerInvoiceItemRepository.UpdateAsync(customerInvoiceItemDao);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Deletes one invoice line by key.
        /// </summary>
        public async Task<bool> DeleteCustomerInvoiceItemAsync(int id)
        {
            try
            {
                Initialize();

                return await _customerInvoiceItemRepository.DeleteAsync(id);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        #endregion CustomerInvoiceItem

        #region CustomerInvoiceOtherExpense

        /// <summary>
        /// Reads extra expenses attached to customer invoices, filtered by line id or invoice id.
        /// </summary>
        public async Task<List<CustomerInvoiceOtherExpenseDao>> GetCustomerInvoiceOtherExpensesAsync(int? id = null, int? invoiceId = null)
        {
            try
            {
                Initialize();

                return await _customerInvoiceOtherExpenseRepository.GetAllAsync(id, invoiceId);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Stores the expense link and writes the new key onto the argument.
        /// </summary>
        public async Task<CustomerInvoiceOtherExpenseDao> CreateCustomerInvoiceOtherExpenseAsync(CustomerInvoiceOtherExpenseDao customerInvoiceOtherExpenseDao)
        {
            try
            {
                Initialize();

                customerInvoiceOtherExpenseDao.Id = await _customerInvoiceOtherExpenseRepository.CreateAsync(customerInvoiceOtherExpenseDao);

                return customerInvoiceOtherExpenseDao;
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Returns the repository's result for the updated expense link.
        /// </summary>
        public async Task<CustomerInvoiceOtherExpenseDao> UpdateCustomerInvoiceOtherExpenseAsync(CustomerInvoiceOtherExpenseDao customerInvoiceOtherExpenseDao)
        {
            try
            {
                Initialize();

                return await _customerInvoiceOtherExpenseRepository.UpdateAsync(customerInvoiceOtherExpenseDao);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Deletes one expense link by key.
        /// </summary>
        public async Task<bool> DeleteCustomerInvoiceOtherExpenseAsync(int id)
        {
            try
            {
                Initialize();

                return await _customerInvoiceOtherExpenseRepository.DeleteAsync(id);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        #endregion CustomerInvoiceOtherExpense

        #region CustomerInvoiceOtherTaxe

        /// <summary>
        /// Reads the other-tax rows attached to customer invoices, filtered like the expense rows
        /// above.
        /// </summary>
        public async Task<List<CustomerInvoiceOtherTaxeDao>> GetCustomerInvoiceOtherTaxesAsync(int? id = null, int? invoiceId = null)
        {
            try
            {
                Initialize();

                return await _customerInvoiceOtherTaxeRepository.GetAllAsync(id, invoiceId);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Stores the tax row and copies its key onto the argument.
        /// </summary>
        public async Task<CustomerInvoiceOtherTaxeDao> CreateCustomerInvoiceOtherTaxeAsync(CustomerInvoiceOtherTaxeDao customerInvoiceOtherTaxeDao)
        {
            try
            {
                Initialize();

                customerInvoiceOtherTaxeDao.Id = await _customerInvoiceOtherTaxeRepository.CreateAsync(customerInvoiceOtherTaxeDao);

                return customerInvoiceOtherTaxeDao;
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Returns the repository's updated tax row.
        /// </summary>
        public async Task<CustomerInvoiceOtherTaxeDao> UpdateCustomerInvoiceOtherTaxeAsync(CustomerInvoiceOtherTaxeDao customerInvoiceOtherTaxeDao)
        {
            try
            {
                Initialize();

                return await _customerInvoiceOtherTaxeRepository.UpdateAsync(customerInvoiceOtherTaxeDao);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Deletes one tax row by key.
        /// </summary>
        public async Task<bool> DeleteCustomerInvoiceOtherTaxeAsync(int id)
        {
            try
            {
                Initialize();

                return await _customerInvoiceOtherTaxeRepository.DeleteAsync(id);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        #endregion CustomerInvoiceOtherTaxe

        #region CustomerOrder

        /// <summary>
        /// Filters orders by date range, customer, commercial, status, exercice and source
        /// quotation, with paging that defaults to page 1 of 200.
        /// </summary>
        public async Task<PaginatedResult<CustomerOrderDao>> GetCustomerOrdersAsync(int? id = null, string keyword = null, DateTime? startDate = null, DateTime? endDate = null, int? customerId = null, int? commercialId = null, int? statusId = null, int? exerciceId = null, int? quotationId = null, int page = 1, int size = 200)
        {
            try
            {
                Initialize();

                return await _customerOrderRepository.GetAllAsync(id, keyword, startDate, endDate, customerId, commercialId, statusId, exerciceId, quotationId, page, size);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Returns OrderStateDao rows from the order repository's GetOrderState; every filter is
        /// optional, and the arguments go on in the order declared.
        /// </summary>
        public async Task<List<OrderStateDao>> GetCustomerOrderSatesAsync(int? commercialId = null, int? customerId = null, int? productId= null, DateTime? start = null, DateTime? end = null, int? exerciceId = null)
        {
            try
            {
                Initialize();

                return await _customerOrderRepository.GetOrderState(commercialId, customerId, productId, start, end, exerciceId);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }
        
        /// <summary>
        /// Stores the order header and writes its new key onto customerOrderDao.
        /// </summary>
        public async Task<CustomerOrderDao> CreateCustomerOrderAsync(CustomerOrderDao customerOrderDao)
        {
            try
            {
                Initialize();

                customerOrderDao.Id = await _customerOrderRepository.CreateAsync(customerOrderDao);

                return customerOrderDao;
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Returns the repository's updated order.
        /// </summary>
        public async Task<CustomerOrderDao> UpdateCustomerOrderAsync(CustomerOrderDao customerOrderDao)
        {
            try
            {
                Initialize();

                return await _customerOrderRepository.UpdateAsync(customerOrderDao);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Deletes an order by key and relays the boolean.
        /// </summary>
        public async Task<bool> DeleteCustomerOrderAsync(int id)
        {
            try
            {
                Initialize();

                return await _customerOrderRepository.DeleteAsync(id);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        #endregion CustomerOrder

        #region CustomerOrderItem

        /// <summary>
        /// Reads order lines by line id, order id, or neither.
        /// </summary>
        public async Task<List<CustomerOrderItemDao>> GetCustomerOrderItemsAsync(int? id = null, int? orderId = null)
        {
            try
            {
                Initialize();

                return await _customerOrderItemRepository.GetAllAsync(id, orderId);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Stores one order line and sets its Id.
        /// </summary>
        public async Task<CustomerOrderItemDao> CreateCustomerOrderItemAsync(CustomerOrderItemDao customerOrderItemDao)
        {
            try
            {
                Initialize();

                customerOrderItemDao.Id = await _customerOrderItemRepository.CreateAsync(customerOrderItemDao);

                return customerOrderItemDao;
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Returns the repository's updated order line.
        /// </summary>
        public async Task<CustomerOrderItemDao> UpdateCustomerOrderItemAsync(CustomerOrderItemDao customerOrderItemDao)
        {
            try
            {
                Initialize();

                return await _customerOrderItemRepository.UpdateAsync(customerOrderItemDao);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Deletes one order line by key.
        /// </summary>
        public async Task<bool> DeleteCustomerOrderItemAsync(int id)
        {
            try
            {
                Initialize();

                return await _customerOrderItemRepository.DeleteAsync(id);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        #endregion CustomerOrderItem

        #region CustomerPayment

        /// <summary>
        /// Has two separate date ranges, one for the payment date and one for the deadline, besides
        /// payment mode, exercice, invoice and customer; paging defaults to page 1 of 200.
        /// </summary>
        public async Task<PaginatedResult<CustomerPaymentDao>> GetCustomerPaymentsAsync(int? id = null, string keyword = null, DateTime? startDate = null, DateTime? endDate = null, DateTime? deadLineStartDate = null, DateTime? deadLineEndDate = null, int? paymentModeId = null, int? exerciceId = null, int? invoiceId = null, int? customerId = null, int page = 1, int size = 200)
        {
            try
            {
                Initialize();

                return await _customerPaymentRepository.GetAllAsync(id, keyword, startDate, endDate, deadLineStartDate, deadLineEndDate, paymentModeId, exerciceId, invoiceId, customerId, page, size);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Stores the payment and copies the new key onto the argument. The invoices it covers are
        /// linked through CreatePaymentItemAsync.
        /// </summary>
        public async Task<CustomerPaymentDao> CreateCustomerPaymentAsync(CustomerPaymentDao customerPaymentDao)
        {
            try
            {
                Initialize();

                customerPaymentDao.Id = await _customerPaymentRepository.CreateAsync(customerPaymentDao);

                return customerPaymentDao;
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Returns the repository's updated payment.
        /// </summary>
        public async Task<CustomerPaymentDao> UpdateCustomerPaymentAsync(CustomerPaymentDao customerPaymentDao)
        {
            try
            {
                Initialize();

                return await _customerPaymentRepository.UpdateAsync(customerPaymentDao);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Deletes a payment by key. Its payment items are removed separately through
        /// DeletePaymentItemAsync.
        /// </summary>
        public async Task<bool> DeleteCustomerPaymentAsync(int id)
        {
            try
            {
                Initialize();

                return await _customerPaymentRepository.DeleteAsync(id);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        #endregion CustomerPayment

        #region Feature

        /// <summary>
        /// Returns every feature, with no filter.
        /// </summary>
        public async Task<List<FeatureDao>> GetFeaturesAsync()
        {
            try
            {
                Initialize();

                return await _featureRepository.GetAllAsync();
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Stores the feature and sets its Id from the generated key.
        /// </summary>
        public async Task<FeatureDao> CreateFeatureAsync(FeatureDao featureDao)
        {
            try
            {
                Initialize();

                featureDao.Id = await _featureRepository.CreateAsync(featureDao);

                return featureDao;
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Returns the repository's updated feature.
        /// </summary>
        public async Task<FeatureDao> UpdateFeatureAsync(FeatureDao featureDao)
        {
            try
            {
                Initialize();

                return await _featureRepository.UpdateAsync(featureDao);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Deletes a feature by key.
        /// </summary>
        public async Task<bool> DeleteFeatureAsync(int id)
        {
            try
            {
                Initialize();

                return await _featureRepository.DeleteAsync(id);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        #endregion Feature

        #region FeatureRight

        /// <summary>
        /// Feature rights are read for one user only, through GetAllByUserAsync; there is no
        /// unfiltered read.
        /// </summary>
        public async Task<List<FeatureRightDao>> GetFeatureRightsAsync(int userId)
        {
            try
            {
                Initialize();

                return await _featureRightRepository.GetAllByUserAsync(userId);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Stores the right and writes its new key onto featureRightDao.
        /// </summary>
        public async Task<FeatureRightDao> CreateFeatureRightAsync(FeatureRightDao featureRightDao)
        {
            try
            {
                Initialize();

                featureRightDao.Id = await _featureRightRepository.CreateAsync(featureRightDao);

                return featureRightDao;
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Returns the repository's updated right.
        /// </summary>
        public async Task<FeatureRightDao> UpdateFeatureRightAsync(FeatureRightDao featureRightDao)
        {
            try
            {
                Initialize();

                return await _featureRightRepository.UpdateAsync(featureRightDao);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Deletes one right by its own key, not by user.
        /// </summary>
        public async Task<bool> DeleteFeatureRightAsync(int id)
        {
            try
            {
                Initialize();

                return await _featureRightRepository.DeleteAsync(id);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        #endregion FeatureRight

        #region GoodDelivery

        /// <summary>
        /// Filters by date range, customer, commercial, status, exercice, company, and the source
        /// quotation or order. Here companyId comes before quotationId, unlike in the invoice read.
        /// </summary>
        public async Task<PaginatedResult<GoodDeliveryDao>> GetGoodDeliverysAsync(int? id = null, string keyword = null, DateTime? startDate = null, DateTime? endDate = null, int? customerId = null, int? commercialId = null, int? statusId = null, int? exerciceId = null, int? companyId = null, int? quotationId = null, int? orderId = null, int page = 1, int size = 200)
        {
            try
            {
                Initialize();

                return await _goodDeliveryRepository.GetAllAsync(id, keyword, startDate, endDate, customerId, commercialId, statusId, exerciceId, companyId, quotationId, orderId, page, size);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Stores the delivery header and copies the new key onto it.
        /// </summary>
        public async Task<GoodDeliveryDao> CreateGoodDeliveryAsync(GoodDeliveryDao goodDeliveryDao)
        {
            try
            {
                Initialize();

                goodDeliveryDao.Id = await _goodDeliveryRepository.CreateAsync(goodDeliveryDao);

                return goodDeliveryDao;
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Returns the repository's updated delivery.
        /// </summary>
        public async Task<GoodDeliveryDao> UpdateGoodDeliveryAsync(GoodDeliveryDao goodDeliveryDao)
        {
            try
            {
                Initialize();

                return await _goodDeliveryRepository.UpdateAsync(goodDeliveryDao);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Deletes a delivery by key and relays the boolean.
        /// </summary>
        public async Task<bool> DeleteGoodDeliveryAsync(int id)
        {
            try
            {
                Initialize();

                return await _goodDeliveryRepository.DeleteAsync(id);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        #endregion GoodDelivery

        #region GoodDeliveryItem

        /// <summary>
        /// Reads delivery lines by line id, delivery id, or neither.
        /// </summary>
        public async Task<List<GoodDeliveryItemDao>> GetGoodDeliveryItemsAsync(int? id = null, int? deliveryId = null)
        {
            try
            {
                Initialize();

                return await _goodDeliveryItemRepository.GetAllAsync(id, deliveryId);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Stores one delivery line and sets its Id.
        /// </summary>
        public async Task<GoodDeliveryItemDao> CreateGoodDeliveryItemAsync(GoodDeliveryItemDao goodDeliveryItemDao)
        {
            try
            {
                Initialize();

                goodDeliveryItemDao.Id = await _goodDeliveryItemRepository.CreateAsync(goodDeliveryItemDao);

                return goodDeliveryItemDao;
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Returns the repository's updated delivery line.
        /// </summary>
        public async Task<GoodDeliveryItemDao> UpdateGoodDeliveryItemAsync(GoodDeliveryItemDao goodDeliveryItemDao)
        {
            try
            {
                Initialize();

                return await _goodDeliveryItemRepository.UpdateAsync(goodDeliveryItemDao);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Deletes one delivery line by key.
        /// </summary>
        public async Task<bool> DeleteGoodDeliveryItemAsync(int id)
        {
            try
            {
                Initialize();

                return await _goodDeliveryItemRepository.DeleteAsync(id);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        #endregion GoodDeliveryItem

        #region GoodReceipt

        /// <summary>
        /// The supplier-side counterpart of the delivery read: filters by date range, supplier,
        /// status, exercice and source order, with paging.
        /// </summary>
        public async Task<PaginatedResult<GoodReceiptDao>> GetGoodReceiptsAsync(int? id = null, string keyword = null, DateTime? startDate = null, DateTime? endDate = null, int? supplierId = null, int? statusId = null, int? exerciceId = null, int? orderId = null, int page = 1, int size = 200)
        {
            try
            {
                Initialize();

                return await _goodReceiptRepository.GetAllAsync(id, keyword, startDate, endDate, supplierId, statusId, exerciceId, orderId, page, size);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Stores the receipt header and writes the new key onto goodReceiptDao.
        /// </summary>
        public async Task<GoodReceiptDao> CreateGoodReceiptAsync(GoodReceiptDao goodReceiptDao)
        {
            try
            {
                Initialize();

                goodReceiptDao.Id = await _goodReceiptRepository.CreateAsync(goodReceiptDao);

                return goodReceiptDao;
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Returns the repository's updated receipt.
        /// </summary>
        public async Task<GoodReceiptDao> UpdateGoodReceiptAsync(GoodReceiptDao goodReceiptDao)
        {
            try
            {
                Initialize();

                return await _goodReceiptRepository.UpdateAsync(goodReceiptDao);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Deletes a receipt by key.
        /// </summary>
        public async Task<bool> DeleteGoodReceiptAsync(int id)
        {
            try
            {
                Initialize();

                return await _goodReceiptRepository.DeleteAsync(id);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        #endregion GoodReceipt

        #region GoodReceiptItem

        /// <summary>
        /// Reads receipt lines by line id, receipt id, or neither.
        /// </summary>
        public async Task<List<GoodReceiptItemDao>> GetGoodReceiptItemsAsync(int? id = null, int? receiptId = null)
        {
            try
            {
                Initialize();

                return await _goodReceiptItemRepository.GetAllAsync(id, receiptId);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Stores one receipt line and sets its Id from the returned key.
        /// </summary>
        public async Task<GoodReceiptItemDao> CreateGoodReceiptItemAsync(GoodReceiptItemDao goodReceiptItemDao)
        {
            try
            {
                Initialize();

                goodReceiptItemDao.Id = await _goodReceiptItemRepository.CreateAsync(goodReceiptItemDao);

                return goodReceiptItemDao;
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Returns the repository's updated receipt line.
        /// </summary>
        public async Task<GoodReceiptItemDao> UpdateGoodReceiptItemAsync(GoodReceiptItemDao goodReceiptItemDao)
        {
            try
            {
                Initialize();

                return await _goodReceiptItemRepository.UpdateAsync(goodReceiptItemDao);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Deletes one receipt line by key.
        /// </summary>
        public async Task<bool> DeleteGoodReceiptItemAsync(int id)
        {
            try
            {
                Initialize();

                return await _goodReceiptItemRepository.DeleteAsync(id);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        #endregion GoodReceiptItem

        #region ItemAttach

        /// <summary>
        /// Attachments are found by the owning item's id together with its ItemsEnumDao type, so
        /// the same itemId under two types gives two separate lists.
        /// </summary>
        public async Task<List<ItemAttachDao>> GetItemAttachsAsync(int itemId, ItemsEnumDao type)
        {
            try
            {
                Initialize();

                return await _itemAttachRepository.GetAllAsync(itemId, type);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Stores the attachment and assigns the returned key, which DeleteItemAttachAsync later
        /// takes as a Guid.
        /// </summary>
        public async Task<ItemAttachDao> CreateItemAttachAsync(ItemAttachDao itemAttachDao)
        {
            try
            {
                Initialize();

                itemAttachDao.Id = await _itemAttachRepository.CreateAsync(itemAttachDao);

                return itemAttachDao;
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Returns the repository's updated attachment.
        /// </summary>
        public async Task<ItemAttachDao> UpdateItemAttachAsync(ItemAttachDao itemAttachDao)
        {
            try
            {
                Initialize();

                return await _itemAttachRepository.UpdateAsync(itemAttachDao);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Attachments are the records here keyed by a Guid rather than an int; the Guid is passed
        /// to the repository unchanged.
        /// </summary>
        public async Task<bool> DeleteItemAttachAsync(Guid id)
        {
            try
            {
                Initialize();

                return await _itemAttachRepository.DeleteAsync(id);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        #endregion ItemAttach

        #region LegalStatus

        /// <summary>
        /// Returns every legal status, with no filter.
        /// </summary>
        public async Task<List<LegalStatusDao>> GetLegalStatusesAsync()
        {
            try
            {
                Initialize();

                return await _legalStatusRepository.GetAllAsync();
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Stores the legal status and copies its key onto the argument.
        /// </summary>
        public async Task<LegalStatusDao> CreateLegalStatusAsync(LegalStatusDao legalStatusDao)
        {
            try
            {
                Initialize();

                legalStatusDao.Id = await _legalStatusRepository.CreateAsync(legalStatusDao);

                return legalStatusDao;
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Returns the repository's updated legal status.
        /// </summary>
        public async Task<LegalStatusDao> UpdateLegalStatusAsync(LegalStatusDao legalStatusDao)
        {
            try
            {
                Initialize();

                return await _legalStatusRepository.UpdateAsync(legalStatusDao);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Deletes one legal status by key.
        /// </summary>
        public async Task<bool> DeleteLegalStatusAsync(int id)
        {
            try
            {
                Initialize();

                return await _legalStatusRepository.DeleteAsync(id);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        #endregion LegalStatus

        #region OtherExpense

        /// <summary>
        /// Returns the full list of expense kinds that the customer-invoice expense rows refer to.
        /// </summary>
        public async Task<List<OtherExpenseDao>> GetOtherExpensesAsync()
        {
            try
            {
                Initialize();

                return await _otherExpenseRepository.GetAllAsync();
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Stores an expense kind and sets its Id.
        /// </summary>
        public async Task<OtherExpenseDao> CreateOtherExpenseAsync(OtherExpenseDao otherExpenseDao)
        {
            try
            {
                Initialize();

                otherExpenseDao.Id = await _otherExpenseRepository.CreateAsync(otherExpenseDao);

                return otherExpenseDao;
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Returns the repository's updated expense kind.
        /// </summary>
        public async Task<OtherExpenseDao> UpdateOtherExpenseAsync(OtherExpenseDao otherExpenseDao)
        {
            try
            {
                Initialize();

                return await _otherExpenseRepository.UpdateAsync(otherExpenseDao);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Deletes an expense kind by key; rows that refer to it are not checked here.
        /// </summary>
        public async Task<bool> DeleteOtherExpenseAsync(int id)
        {
            try
            {
                Initialize();

                return await _otherExpenseRepository.DeleteAsync(id);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        #endregion OtherExpense

        #region OtherTaxe

        /// <summary>
        /// Returns the full list of other taxes, with no filter.
        /// </summary>
        public async Task<List<OtherTaxeDao>> GetOtherTaxesAsync()
        {
            try
            {
                Initialize();

                return await _otherTaxeRepository.GetAllAsync();
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Stores a tax definition and writes its new key onto otherTaxeDao.
        /// </summary>
        public async Task<OtherTaxeDao> CreateOtherTaxeAsync(OtherTaxeDao otherTaxeDao)
        {
            try
            {
                Initialize();

                otherTaxeDao.Id = await _otherTaxeRepository.CreateAsync(otherTaxeDao);

                return otherTaxeDao;
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Returns the repository's updated tax definition.
        /// </summary>
        public async Task<OtherTaxeDao> UpdateOtherTaxeAsync(OtherTaxeDao otherTaxeDao)
        {
            try
            {
                Initialize();

                return await _otherTaxeRepository.UpdateAsync(otherTaxeDao);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Deletes a tax definition by key; invoice tax rows are not checked here.
        /// </summary>
        public async Task<bool> DeleteOtherTaxeAsync(int id)
        {
            try
            {
                Initialize();

                return await _otherTaxeRepository.DeleteAsync(id);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        #endregion OtherTaxe

        #region Packaging

        /// <summary>
        /// Returns every packaging entry.
        /// </summary>
        public async Task<List<PackagingDao>> GetPackagingsAsync()
        {
            try
            {
                Initialize();

                return await _packagingRepository.GetAllAsync();
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Stores a packaging entry and sets its Id.
        /// </summary>
        public async Task<PackagingDao> CreatePackagingAsync(PackagingDao packagingDao)
        {
            try
            {
                Initialize();

                packagingDao.Id = await _packagingRepository.CreateAsync(packagingDao);

                return packagingDao;
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Returns the repository's updated packaging.
        /// </summary>
        public async Task<PackagingDao> UpdatePackagingAsync(PackagingDao packagingDao)
        {
            try
            {
                Initialize();

                return await _packagingRepository.UpdateAsync(packagingDao);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Deletes a packaging entry by key.
        /// </summary>
        public async Task<bool> DeletePackagingAsync(int id)
        {
            try
            {
                Initialize();

                return await _packagingRepository.DeleteAsync(id);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        #endregion Packaging

        #region PaymentCondition

        /// <summary>
        /// A null id is passed through as null; the result is always a list.
        /// </summary>
        public async Task<List<PaymentConditionDao>> GetPaymentConditionsAsync(int? id = null)
        {
            try
            {
                Initialize();

                return await _paymentConditionRepository.GetAllAsync(id);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Stores the condition header and copies its key onto it; its items are saved separately
        /// below.
        /// </summary>
        public async Task<PaymentConditionDao> CreatePaymentConditionAsync(PaymentConditionDao paymentConditionDao)
        {
            try
            {
                Initialize();

                paymentConditionDao.Id = await _paymentConditionRepository.CreateAsync(paymentConditionDao);

                return paymentConditionDao;
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Returns the repository's updated condition.
        /// </summary>
        public async Task<PaymentConditionDao> UpdatePaymentConditionAsync(PaymentConditionDao paymentConditionDao)
        {
            try
            {
                Initialize();

                return await _paymentConditionRepository.UpdateAsync(paymentConditionDao);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Deletes a condition by key; its items are not removed by this method.
        /// </summary>
        public async Task<bool> DeletePaymentConditionAsync(int id)
        {
            try
            {
                Initialize();

                return await _paymentConditionRepository.DeleteAsync(id);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        #endregion PaymentCondition

        #region PaymentConditionItem

        /// <summary>
        /// Requires the condition id, so items are always read for exactly one condition.
        /// </summary>
        public async Task<List<PaymentConditionItemDao>> GetPaymentConditionItemsAsync(int conditionId)
        {
            try
            {
                Initialize();

                return await _paymentConditionItemRepository.GetAllAsync(conditionId);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Stores one condition item and writes its new key onto the argument.
        /// </summary>
        public async Task<PaymentConditionItemDao> CreatePaymentConditionItemAsync(PaymentConditionItemDao paymentConditionItemDao)
        {
            try
            {
                Initialize();

                paymentConditionItemDao.Id = await _paymentConditionItemRepository.CreateAsync(paymentConditionItemDao);

                return paymentConditionItemDao;
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Returns the repository's updated condition item.
        /// </summary>
        public async Task<PaymentConditionItemDao> UpdatePaymentConditionItemAsync(PaymentConditionItemDao paymentConditionItemDao)
        {
            try
            {
                Initialize();

                return await _paymentConditionItemRepository.UpdateAsync(paymentConditionItemDao);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Deletes one condition item by its own key.
        /// </summary>
        public async Task<bool> DeletePaymentConditionItemAsync(int id)
        {
            try
            {
                Initialize();

                return await _paymentConditionItemRepository.DeleteAsync(id);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        #endregion PaymentConditionItem

        #region PaymentDeadline
        
        /// <summary>
        /// Requires an invoice id; deadlines are only read for one invoice at a time.
        /// </summary>
        public async Task<List<PaymentDeadlineDao>> GetPaymentDeadlinesAsync(int invoiceId)
        {
            try
            {
                Initialize();

                return await _paymentDeadlineRepository.GetAllAsync(invoiceId);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Stores a deadline and copies the generated key onto paymentDeadlineDao.
        /// </summary>
        public async Task<PaymentDeadlineDao> CreatePaymentDeadlineAsync(PaymentDeadlineDao paymentDeadlineDao)
        {
            try
            {
                Initialize();

                paymentDeadlineDao.Id = await _paymentDeadlineRepository.CreateAsync(paymentDeadlineDao);

                return paymentDeadlineDao;
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Returns the repository's updated deadline.
        /// </summary>
        public async Task<PaymentDeadlineDao> UpdatePaymentDeadlineAsync(PaymentDeadlineDao paymentDeadlineDao)
        {
            try
            {
                Initialize();

                return await _paymentDeadlineRepository.UpdateAsync(paymentDeadlineDao);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Deletes one deadline by key.
        /// </summary>
        public async Task<bool> DeletePaymentDeadlineAsync(int id)
        {
            try
            {
                Initialize();

                return await _paymentDeadlineRepository.DeleteAsync(id);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        #endregion PaymentDeadline



        #region PaymentItem

        /// <summary>
        /// Reads the items of one payment for one ItemsEnumDao type; both arguments are required.
        /// </summary>
        public async Task<List<PaymentItemDao>> GetPaymentItemsAsync(int paymentId, ItemsEnumDao itemType)
        {
            try
            {
                Initialize();

                return await _paymentItemRepository.GetAllAsync(paymentId, itemType);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Payment items are addressed by payment, type and type id rather than by a single key, so
        /// the CreateAsync result is not assigned, and the argument comes back with whatever Id it
        /// already had.
        /// </summary>
        public async Task<PaymentItemDao> CreatePaymentItemAsync(PaymentItemDao paymentItemDao)
        {
            try
            {
                Initialize();

                await _paymentItemRepository.CreateAsync(paymentItemDao);

                return paymentItemDao;
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Returns the repository's updated payment item.
        /// </summary>
        public async Task<PaymentItemDao> UpdatePaymentItemAsync(PaymentItemDao paymentItemDao)
        {
            try
            {
                Initialize();

                return await _paymentItemRepository.UpdateAsync(paymentItemDao);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Removes the item matching all three parts of its address. For example, payment 7, some
        /// type and typeId 12 removes only the link between payment 7 and item 12 of that type.
        /// </summary>
        public async Task<bool> DeletePaymentItemAsync(int paymentId, ItemsEnumDao type, int typeId)
        {
            try
            {
                Initialize();

                return await _paymentItemRepository.DeleteAsync(paymentId, type, typeId);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        #endregion PaymentItem

        #region PaymentMode

        /// <summary>
        /// Returns every payment mode.
        /// </summary>
        public async Task<List<PaymentModeDao>> GetPaymentModesAsync()
        {
            try
            {
                Initialize();

                return await _paymentModeRepository.GetAllAsync();
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Stores a payment mode and sets its Id.
        /// </summary>
        public async Task<PaymentModeDao> CreatePaymentModeAsync(PaymentModeDao paymentModeDao)
        {
            try
            {
                Initialize();

                paymentModeDao.Id = await _paymentModeRepository.CreateAsync(paymentModeDao);

                return paymentModeDao;
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Returns the repository's updated payment mode.
        /// </summary>
        public async Task<PaymentModeDao> UpdatePaymentModeAsync(PaymentModeDao paymentModeDao)
        {
            try
            {
                Initialize();

                return await _paymentModeRepository.UpdateAsync(paymentModeDao);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Deletes a payment mode by key.
        /// </summary>
        public async Task<bool> DeletePaymentModeAsync(int id)
        {
            try
            {
                Initialize();

                return await _paymentModeRepository.DeleteAsync(id);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        #endregion PaymentMode

        #region Product

        /// <summary>
        /// Filters by keyword, barcode, category, customer, family, company and stock state.
        /// onlyCustomers is a plain bool that defaults to false, unlike the nullable filters;
        /// paging defaults to page 1 of 200.
        /// </summary>
        public async Task<PaginatedResult<ProductDao>> GetProductsAsync(int? id = null, string keyword = null, string barcode = null, int? categoryId = null, int? customerId = null, int? familyId = null, bool onlyCustomers = false, int? companyId = null, int? stockState = null, int page = 1, int size = 200)
        {
            try
            {
                Initialize();

                return await _productRepository.GetAllAsync(id, keyword, barcode, categoryId, customerId, familyId, onlyCustomers, companyId, stockState, page, size);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Stores the product and writes the new key onto productDao. Prices, suppliers, warehouses
        /// and attachments are saved through their own methods.
        /// </summary>
        public async Task<ProductDao> CreateProductAsync(ProductDao productDao)
        {
            try
            {
                Initialize();

                productDao.Id = await _productRepository.CreateAsync(productDao);

                return productDao;
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Returns the repository's updated product.
        /// </summary>
        public async Task<ProductDao> UpdateProductAsync(ProductDao productDao)
        {
            try
            {
                Initialize();

                return await _productRepository.UpdateAsync(productDao);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Deletes a product by key and relays the boolean.
        /// </summary>
        public async Task<bool> DeleteProductAsync(int id)
        {
            try
            {
                Initialize();

                return await _productRepository.DeleteAsync(id);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Returns the NavigationDao that the repository builds around this product id; no other
        /// filter applies.
        /// </summary>
        public async Task<NavigationDao> GetProductNavigation(int productId)
        {
            try
            {
                Initialize();

                return await _productRepository.GetNavigation(productId);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Suggestions for one customer come from the suggestion repository, not the product
        /// repository.
        /// </summary>
        public async Task<List<SuggestionDao>> GetProductSuggestion(int customerId)
        {
            try
            {
                Initialize();

                return await _productSuggestionRepository.GetAllAsync(customerId);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Reads statistics for one product over a required exercice and date range; isActivated
        /// defaults to true and is passed on as given.
        /// </summary>
        public async Task<ProductStaticsDao> GetProductStaticsAsync(int productId, int exerciceId, DateTime from, DateTime to, bool isActivated = true)
        {
            try
            {
                Initialize();

                return await _productStaticsRepository.GetAsync(productId, exerciceId, from, to, isActivated);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Reads from the statistics repository, not the product repository. top defaults to 5, is
        /// not range-checked here, and commercialId optionally narrows the result.
        /// </summary>
        public async Task<List<TopProductDao>> GetTopProduct(int exerciceId, int top = 5, int? commercialId = null)
        {
            try
            {
                Initialize();

                return await _productStaticsRepository.GetTopProducts(exerciceId, top, commercialId);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// limit defaults to 10 and is passed through unchecked, so zero or a negative value goes
        /// to the repository as given.
        /// </summary>
        public async Task<List<ProductHistoryDao>> GetProductSalesHistoryAsync(int productId, int limit = 10)
        {
            try
            {
                Initialize();

                return await _productRepository.GetSalesHistoryAsync(productId, limit);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Needs the exercice; the date range and product are optional, and the margins come from
        /// the statistics repository.
        /// </summary>
        public async Task<List<ProductSalesMarginDao>> GetProductSalesMarginAsync(int exerciceId, DateTime? from, DateTime? to, int? productId)
        {
            try
            {
                Initialize();

                return await _productStaticsRepository.GetProductSalesMarginAsync(exerciceId, from, to, productId);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }


        #endregion Product

        #region ProductAttach

        /// <summary>
        /// A null productId is passed through as null; this read takes no other filter.
        /// </summary>
        public async Task<List<ProductAttachDao>> GetProductAttachsAsync(int? productId)
        {
            try
            {
                Initialize();

                return await _productAttachRepository.GetAllAsync(productId);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Stores the product attachment and assigns its returned key, later used as a Guid for
        /// deletion.
        /// </summary>
        public async Task<ProductAttachDao> CreateProductAttachAsync(ProductAttachDao productAttachDao)
        {
            try
            {
                Initialize();

                productAttachDao.Id = await _productAttachRepository.CreateAsync(productAttachDao);

                return productAttachDao;
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Returns the repository's updated product attachment.
        /// </summary>
        public async Task<ProductAttachDao> UpdateProductAttachAsync(ProductAttachDao productAttachDao)
        {
            try
            {
                Initialize();

                return await _productAttachRepository.UpdateAsync(productAttachDao);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Product attachments, like item attachments, are deleted by a Guid key.
        /// </summary>
        public async Task<bool> DeleteProductAttachAsync(Guid id)
        {
            try
            {
                Initialize();

                return await _productAttachRepository.DeleteAsync(id);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        #endregion ProductAttach

        #region ProductFamily

        /// <summary>
        /// Requires a company id; families are always read for one company.
        /// </summary>
        public async Task<List<ProductFamilyDao>> GetProductFamiliesAsync(int companyId)
        {
            try
            {
                Initialize();

                return await _productFamilyRepository.GetAllAsync(companyId);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Stores a family and copies its key onto productFamilyDao.
        /// </summary>
        public async Task<ProductFamilyDao> CreateProductFamilyAsync(ProductFamilyDao productFamilyDao)
        {
            try
            {
                Initialize();

                productFamilyDao.Id = await _productFamilyRepository.CreateAsync(productFamilyDao);

                return productFamilyDao;
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Returns the repository's updated family.
        /// </summary>
        public async Task<ProductFamilyDao> UpdateProductFamilyAsync(ProductFamilyDao productFamilyDao)
        {
            try
            {
                Initialize();

                return await _productFamilyRepository.UpdateAsync(productFamilyDao);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Deletes a family by key; products that refer to it are not checked here.
        /// </summary>
        public async Task<bool> DeleteProductFamilyAsync(int id)
        {
            try
            {
                Initialize();

                return await _productFamilyRepository.DeleteAsync(id);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        #endregion ProductFamily

        #region ProductPrice

        /// <summary>
        /// Reads prices by price id, product id, or neither.
        /// </summary>
        public async Task<List<ProductPriceDao>> GetProductPricesAsync(int? id = null, int? productId = null)
        {
            try
            {
                Initialize();

                return await _productPriceRepository.GetAllAsync(id, productId);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Stores a price and sets its Id from the returned key.
        /// </summary>
        public async Task<ProductPriceDao> CreateProductPriceAsync(ProductPriceDao productPriceDao)
        {
            try
            {
                Initialize();

                productPriceDao.Id = await _productPriceRepository.CreateAsync(productPriceDao);

                return productPriceDao;
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Returns the repository's updated price.
        /// </summary>
        public async Task<ProductPriceDao> UpdateProductPriceAsync(ProductPriceDao productPriceDao)
        {
            try
            {
                Initialize();

                return await _productPriceRepository.UpdateAsync(productPriceDao);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Deletes one price by key.
        /// </summary>
        public async Task<bool> DeleteProductPriceAsync(int id)
        {
            try
            {
                Initialize();

                return await _productPriceRepository.DeleteAsync(id);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        #endregion ProductPrice

        #region ProductSupplier

        /// <summary>
        /// Reads product-supplier links by link id or product id.
        /// </summary>
        public async Task<List<ProductSupplierDao>> GetProductSuppliersAsync(int? id = null, int? productId = null)
        {
            try
            {
                Initialize();

                return await _productSupplierRepository.GetAllAsync(id, productId);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Stores the link and writes its key onto the argument.
        /// </summary>
        public async Task<ProductSupplierDao> CreateProductSupplierAsync(ProductSupplierDao productSupplierDao)
        {
            try
            {
                Initialize();

                productSupplierDao.Id = await _productSupplierRepository.CreateAsync(productSupplierDao);

                return productSupplierDao;
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Returns the repository's updated link.
        /// </summary>
        public async Task<ProductSupplierDao> UpdateProductSupplierAsync(ProductSupplierDao productSupplierDao)
        {
            try
            {
                Initialize();

                return await _productSupplierRepository.UpdateAsync(productSupplierDao);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Deletes one product-supplier link by key.
        /// </summary>
        public async Task<bool> DeleteProductSupplierAsync(int id)
        {
            try
            {
                Initialize();

                return await _productSupplierRepository.DeleteAsync(id);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        #endregion ProductSupplier

        #region ProductWarehouse

        /// <summary>
        /// Three optional filters (link id, product, warehouse) let a caller read one product's
        /// stock places or one warehouse's products.
        /// </summary>
        public async Task<List<ProductWarehouseDao>> GetProductWarehousesAsync(int? id = null, int? productId = null, int? warehouseId = null)
        {
            try
            {
                Initialize();

                return await _productWarehouseRepository.GetAllAsync(id, productId, warehouseId);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Stores the product-warehouse row and copies its key onto it.
        /// </summary>
        public async Task<ProductWarehouseDao> CreateProductWarehouseAsync(ProductWarehouseDao productWarehouseDao)
        {
            try
            {
                Initialize();

                productWarehouseDao.Id = await _productWarehouseRepository.CreateAsync(productWarehouseDao);

                return productWarehouseDao;
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Returns the repository's updated product-warehouse row.
        /// </summary>
        public async Task<ProductWarehouseDao> UpdateProductWarehouseAsync(ProductWarehouseDao productWarehouseDao)
        {
            try
            {
                Initialize();

                return await _productWarehouseRepository.UpdateAsync(productWarehouseDao);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Deletes one product-warehouse row by key.
        /// </summary>
        public async Task<bool> DeleteProductWarehouseAsync(int id)
        {
            try
            {
                Initialize();

                return await _productWarehouseRepository.DeleteAsync(id);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        #endregion ProductWarehouse

        #region Quotation

        /// <summary>
        /// Filters by date range, customer, commercial, status and exercice, with paging that
        /// defaults to page 1 of 200.
        /// </summary>
        public async Task<PaginatedResult<QuotationDao>> GetQuotationsAsync(int? id = null, string keyword = null, DateTime? startDate = null, DateTime? endDate = null, int? customerId = null, int? commercialId = null, int? statusId = null, int? exerciceId = null, int page = 1, int size = 200)
        {
            try
            {
                Initialize();

                return await _quotationRepository.GetAllAsync(id, keyword, startDate, endDate, customerId, commercialId, statusId, exerciceId, page, size);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Stores the quotation header and writes its new key onto quotationDao.
        /// </summary>
        public async Task<QuotationDao> CreateQuotationAsync(QuotationDao quotationDao)
        {
            try
            {
                Initialize();

                quotationDao.Id = await _quotationRepository.CreateAsync(quotationDao);

                return quotationDao;
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Returns the repository's updated quotation.
        /// </summary>
        public async Task<QuotationDao> UpdateQuotationAsync(QuotationDao quotationDao)
        {
            try
            {
                Initialize();

                return await _quotationRepository.UpdateAsync(quotationDao);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Deletes a quotation by key and relays the boolean.
        /// </summary>
        public async Task<bool> DeleteQuotationAsync(int id)
        {
            try
            {
                Initialize();

                return await _quotationRepository.DeleteAsync(id);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }
        
        /// <summary>
        /// Statistics come from the separate quotation-statistics repository. isValidated defaults
        /// to true and commercialId to null; the date range is required.
        /// </summary>
        public async Task<QuotationStaticsDao> GetQuotationStaticsAsync(int exerciceId, DateTime from, DateTime to, bool isValidated = true, int? commercialId = null)
        {
            try
            {
                Initialize();

                return await _quotationStaticsRepository.GetAsync(exerciceId, from, to, isValidated, commercialId);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        #endregion Quotation

        #region QuotationItem

        /// <summary>
        /// Reads quotation lines by line id, quotation id, or neither.
        /// </summary>
        public async Task<List<QuotationItemDao>> GetQuotationItemsAsync(int? id = null, int? quotationId = null)
        {
            try
            {
                Initialize();

                return await _quotationItemRepository.GetAllAsync(id, quotationId);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Stores one quotation line and sets its Id.
        /// </summary>
        public async Task<QuotationItemDao> CreateQuotationItemAsync(QuotationItemDao quotationItemDao)
        {
            try
            {
                Initialize();

                quotationItemDao.Id = await _quotationItemRepository.CreateAsync(quotationItemDao);

                return quotationItemDao;
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Returns the repository's updated quotation line.
        /// </summary>
        public async Task<QuotationItemDao> UpdateQuotationItemAsync(QuotationItemDao quotationItemDao)
        {
            try
            {
                Initialize();

                return await _quotationItemRepository.UpdateAsync(quotationItemDao);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Deletes one quotation line by key.
        /// </summary>
        public async Task<bool> DeleteQuotationItemAsync(int id)
        {
            try
            {
                Initialize();

                return await _quotationItemRepository.DeleteAsync(id);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        #endregion QuotationItem

        #region ShippingMode

        /// <summary>
        /// Returns every shipping mode.
        /// </summary>
        public async Task<List<ShippingModeDao>> GetShippingModesAsync()
        {
            try
            {
                Initialize();

                return await _shippingModeRepository.GetAllAsync();
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Stores a shipping mode and copies its key onto the argument.
        /// </summary>
        public async Task<ShippingModeDao> CreateShippingModeAsync(ShippingModeDao shippingModeDao)
        {
            try
            {
                Initialize();

                shippingModeDao.Id = await _shippingModeRepository.CreateAsync(shippingModeDao);

                return shippingModeDao;
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Returns the repository's updated shipping mode.
        /// </summary>
        public async Task<ShippingModeDao> UpdateShippingModeAsync(ShippingModeDao shippingModeDao)
        {
            try
            {
                Initialize();

                return await _shippingModeRepository.UpdateAsync(shippingModeDao);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Deletes a shipping mode by key.
        /// </summary>
        public async Task<bool> DeleteShippingModeAsync(int id)
        {
            try
            {
                Initialize();

                return await _shippingModeRepository.DeleteAsync(id);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        #endregion ShippingMode

        #region SalesState

        /// <summary>
        /// All three arguments are required: the company and both ends of the date range go to the
        /// repository as given.
        /// </summary>
        public async Task<List<SalesStateDao>> GetSalesStatesAsync(int companyId,DateTime start, DateTime end)
        {
            try
            {
                Initialize();

                return await _salesStateRepository.GetAllAsync(companyId, start, end);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        #endregion SalesState

        #region Statics

        /// <summary>
        /// Needs an exercice and a date range; isActivated defaults to true and commercialId to
        /// null.
        /// </summary>
        public async Task<StaticsDao> GetStaticsAsync(int exerciceId, DateTime from, DateTime to, bool isActivated = true, int? commercialId = null)
        {
            try
            {
                Initialize();

                return await _staticsRepository.GetAsync(exerciceId, from, to, isActivated, commercialId);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

		/// <summary>
		/// A sales summary for one exercice, optionally for one commercial; it uses the same
		/// statistics repository as GetStaticsAsync.
		/// </summary>
		public async Task<StaticsResumeDao> GetSalesResumeAsync(int exerciceId, int? commercialId = null)
		{
			try
			{
				Initialize();

				return await _staticsRepository.GetSalesResumeAsync(exerciceId, commercialId);
			}
			catch (SqlException e)
			{
				Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
				throw new Exception(e.Message);
			}
        }

        /// <summary>
        /// The purchase summary takes only the exercice, with no commercial filter.
        /// </summary>
        public async Task<StaticsResumeDao> GetPurchasesResumeAsync(int exerciceId)
        {
            try
            {
                Initialize();

                return await _staticsRepository.GetPurchasesResumeAsync(exerciceId);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }


        #endregion Statics

        #region StockMovement

        /// <summary>
        /// Every filter is optional, with paging at page 1 of 200 by default.
        /// </summary>
        public async Task<PaginatedResult<StockMovementDao>> GetStockMovementsAsync(int? id = null, int? productId = null, int? exerciceId = null, int? invoiceId = null, int? deliveryId = null, int? receiptId = null, int? haveId = null, int? typeId = null, int? warehouseId = null, DateTime? from = null, DateTime? to = null, int page = 1, int size = 200)
        {
            try
            {
                Initialize();

                // The repository takes exerciceId ahead of productId, so the order here differs
                // from this method's own parameter list; callers of this method still pass
                // productId second.
                return await _stockMovementRepository.GetAllAsync(id, exerciceId, productId, invoiceId, deliveryId, receiptId, haveId, typeId, warehouseId, from, to, page, size);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Stores the movement and writes its new key onto stockMovementDao; its items are read and
        /// deleted through the StockMovementItem methods.
        /// </summary>
        public async Task<StockMovementDao> CreateStockMovementAsync(StockMovementDao stockMovementDao)
        {
            try
            {
                Initialize();

                stockMovementDao.Id = await _stockMovementRepository.CreateAsync(stockMovementDao);

                return stockMovementDao;
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Returns the repository's updated movement.
        /// </summary>
        public async Task<StockMovementDao> UpdateStockMovementAsync(StockMovementDao stockMovementDao)
        {
            try
            {
                Initialize();

                return await _stockMovementRepository.UpdateAsync(stockMovementDao);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Deletes a movement by key; its items are not removed by this method.
        /// </summary>
        public async Task<bool> DeleteStockMovementAsync(int id)
        {
            try
            {
                Initialize();

                return await _stockMovementRepository.DeleteAsync(id);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        #endregion StockMovement

        #region SupplierAdvance

        /// <summary>
        /// Filters by date range, supplier, exercice, invoice, receipt and payment, with paging.
        /// </summary>
        public async Task<PaginatedResult<SupplierAdvanceDao>> GetSupplierAdvancesAsync(int? id = null, string keyword = null, DateTime? startDate = null, DateTime? endDate = null, int? supplierId = null, int? exerciceId = null, int? invoiceId = null, int? receiptId = null, int? paymentId = null, int page = 1, int size = 200)
        {
            try
            {
                Initialize();

                return await _supplierAdvanceRepository.GetAllAsync(id, keyword, startDate, endDate, supplierId, exerciceId, invoiceId, receiptId, paymentId, page, size);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Stores the supplier advance and copies the new key onto the argument.
        /// </summary>
        public async Task<SupplierAdvanceDao> CreateSupplierAdvanceAsync(SupplierAdvanceDao supplierAdvanceDao)
        {
            try
            {
                Initialize();

                supplierAdvanceDao.Id = await _supplierAdvanceRepository.CreateAsync(supplierAdvanceDao);

                return supplierAdvanceDao;
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Returns the repository's updated advance.
        /// </summary>
        public async Task<SupplierAdvanceDao> UpdateSupplierAdvanceAsync(SupplierAdvanceDao supplierAdvanceDao)
        {
            try
            {
                Initialize();

                return await _supplierAdvanceRepository.UpdateAsync(supplierAdvanceDao);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Deletes one supplier advance by key.
        /// </summary>
        public async Task<bool> DeleteSupplierAdvanceAsync(int id)
        {
            try
            {
                Initialize();

                return await _supplierAdvanceRepository.DeleteAsync(id);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        #endregion SupplierAdvance

        #region SupplierHave

        /// <summary>
        /// Mirrors the customer-have read with a supplier filter in place of the customer.
        /// </summary>
        public async Task<PaginatedResult<SupplierHaveDao>> GetSupplierHavesAsync(int? id = null, string keyword = null, DateTime? startDate = null, DateTime? endDate = null, int? supplierId = null, int? statusId = null, int? exerciceId = null, int? invoiceId = null, int? companyId = null, int page = 1, int size = 200)
        {
            try
            {
                Initialize();

                return await _supplierHaveRepository.GetAllAsync(id, keyword, startDate, endDate, supplierId, statusId, exerciceId, invoiceId, companyId, page, size);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Stores the supplier have and writes its key onto supplierHaveDao.
        /// </summary>
        public async Task<SupplierHaveDao> CreateSupplierHaveAsync(SupplierHaveDao supplierHaveDao)
        {
            try
            {
                Initialize();

                supplierHaveDao.Id = await _supplierHaveRepository.CreateAsync(supplierHaveDao);

                return supplierHaveDao;
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Returns the repository's updated supplier have.
        /// </summary>
        public async Task<SupplierHaveDao> UpdateSupplierHaveAsync(SupplierHaveDao supplierHaveDao)
        {
            try
            {
                Initialize();

                return await _supplierHaveRepository.UpdateAsync(supplierHaveDao);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Deletes a supplier have by key; its items are removed separately.
        /// </summary>
        public async Task<bool> DeleteSupplierHaveAsync(int id)
        {
            try
            {
                Initialize();

                return await _supplierHaveRepository.DeleteAsync(id);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        #endregion SupplierHave

        #region SupplierHaveItem

        /// <summary>
        /// Reads supplier-have items by item id, have id, or neither.
        /// </summary>
        public async Task<List<SupplierHaveItemDao>> GetSupplierHaveItemsAsync(int? id = null, int? haveId = null)
        {
            try
            {
                Initialize();

                return await _supplierHaveItemRepository.GetAllAsync(id, haveId);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Stores one item and sets its Id.
        /// </summary>
        public async Task<SupplierHaveItemDao> CreateSupplierHaveItemAsync(SupplierHaveItemDao supplierHaveItemDao)
        {
            try
            {
                Initialize();

                supplierHaveItemDao.Id = await _supplierHaveItemRepository.CreateAsync(supplierHaveItemDao);

                return supplierHaveItemDao;
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Returns the repository's updated item.
        /// </summary>
        public async Task<SupplierHaveItemDao> UpdateSupplierHaveItemAsync(SupplierHaveItemDao supplierHaveItemDao)
        {
            try
            {
                Initialize();

                return await _supplierHaveItemRepository.UpdateAsync(supplierHaveItemDao);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Deletes one supplier-have item by key.
        /// </summary>
        public async Task<bool> DeleteSupplierHaveItemAsync(int id)
        {
            try
            {
                Initialize();

                return await _supplierHaveItemRepository.DeleteAsync(id);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        #endregion SupplierHaveItem

        #region SupplierInvoice

        /// <summary>
        /// Filters by date range, supplier, status, exercice, source order or receipt, and company,
        /// with paging that defaults to page 1 of 200.
        /// </summary>
        public async Task<PaginatedResult<SupplierInvoiceDao>> GetSupplierInvoicesAsync(int? id = null, string keyword = null, DateTime? startDate = null, DateTime? endDate = null, int? supplierId = null, int? statusId = null, int? exerciceId = null, int? orderId = null, int? receiptId = null, int? companyId = null, int page = 1, int size = 200)
        {
            try
            {
                Initialize();

                return await _supplierInvoiceRepository.GetAllAsync(id, keyword, startDate, endDate, supplierId, statusId, exerciceId, orderId, receiptId, companyId, page, size);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Stores the supplier invoice header and copies its new key onto it.
        /// </summary>
        public async Task<SupplierInvoiceDao> CreateSupplierInvoiceAsync(SupplierInvoiceDao supplierInvoiceDao)
        {
            try
            {
                Initialize();

                supplierInvoiceDao.Id = await _supplierInvoiceRepository.CreateAsync(supplierInvoiceDao);

                return supplierInvoiceDao;
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Returns the repository's updated supplier invoice.
        /// </summary>
        public async Task<SupplierInvoiceDao> UpdateSupplierInvoiceAsync(SupplierInvoiceDao supplierInvoiceDao)
        {
            try
            {
                Initialize();

                return await _supplierInvoiceRepository.UpdateAsync(supplierInvoiceDao);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Deletes a supplier invoice by key and relays the boolean.
        /// </summary>
        public async Task<bool> DeleteSupplierInvoiceAsync(int id)
        {
            try
            {
                Initialize();

                return await _supplierInvoiceRepository.DeleteAsync(id);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        #endregion SupplierInvoice

        #region SupplierInvoiceItem

        /// <summary>
        /// Reads supplier invoice lines by line id, invoice id, or neither.
        /// </summary>
        public async Task<List<SupplierInvoiceItemDao>> GetSupplierInvoiceItemsAsync(int? id = null, int? invoiceId = null)
        {
            try
            {
                Initialize();

                return await _supplierInvoiceItemRepository.GetAllAsync(id, invoiceId);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Stores one line and writes its key onto the argument.
        /// </summary>
        public async Task<SupplierInvoiceItemDao> CreateSupplierInvoiceItemAsync(SupplierInvoiceItemDao supplierInvoiceItemDao)
        {
            try
            {
                Initialize();

                supplierInvoiceItemDao.Id = await _supplierInvoiceItemRepository.CreateAsync(supplierInvoiceItemDao);

                return supplierInvoiceItemDao;
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Returns the repository's updated line.
        /// </summary>
        public async Task<SupplierInvoiceItemDao> UpdateSupplierInvoiceItemAsync(SupplierInvoiceItemDao supplierInvoiceItemDao)
        {
            try
            {
                Initialize();

                return await _supplierInvoiceItemRepository.UpdateAsync(supplierInvoiceItemDao);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Deletes one supplier invoice line by key.
        /// </summary>
        public async Task<bool> DeleteSupplierInvoiceItemAsync(int id)
        {
            try
            {
                Initialize();

                return await _supplierInvoiceItemRepository.DeleteAsync(id);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        #endregion SupplierInvoiceItem

        #region SupplierInvoiceOtherTaxe

        /// <summary>
        /// Reads the other-tax rows attached to supplier invoices.
        /// </summary>
        public async Task<List<SupplierInvoiceOtherTaxeDao>> GetSupplierInvoiceOtherTaxesAsync(int? id = null, int? invoiceId = null)
        {
            try
            {
                Initialize();

                return await _supplierInvoiceOtherTaxeRepository.GetAllAsync(id, invoiceId);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Stores the tax row and sets its Id from the returned key.
        /// </summary>
        public async Task<SupplierInvoiceOtherTaxeDao> CreateSupplierInvoiceOtherTaxeAsync(SupplierInvoiceOtherTaxeDao supplierInvoiceOtherTaxeDao)
        {
            try
            {
                Initialize();

                supplierInvoiceOtherTaxeDao.Id = await _supplierInvoiceOtherTaxeRepository.CreateAsync(supplierInvoiceOtherTaxeDao);

                return supplierInvoiceOtherTaxeDao;
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Returns the repository's updated tax row.
        /// </summary>
        public async Task<SupplierInvoiceOtherTaxeDao> UpdateSupplierInvoiceOtherTaxeAsync(SupplierInvoiceOtherTaxeDao supplierInvoiceOtherTaxeDao)
        {
            try
            {
                Initialize();

                return await _supplierInvoiceOtherTaxeRepository.UpdateAsync(supplierInvoiceOtherTaxeDao);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Deletes one supplier invoice tax row by key.
        /// </summary>
        public async Task<bool> DeleteSupplierInvoiceOtherTaxeAsync(int id)
        {
            try
            {
                Initialize();

                return await _supplierInvoiceOtherTaxeRepository.DeleteAsync(id);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        #endregion SupplierInvoiceOtherTaxe

        #region SupplierOrder

        /// <summary>
        /// The supplier-side order state has no commercial filter; supplier, product, date range
        /// and exercice are optional.
        /// </summary>
        public async Task<List<OrderStateDao>> GetSupplierOrderSatesAsync(int? supplierId = null, int? productId = null, DateTime? start = null, DateTime? end = null, int? exerciceId = null)
        {
            try
            {
                Initialize();

                return await _supplierOrderRepository.GetOrderState(supplierId, productId, start, end, exerciceId);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Unlike most list reads, id has no default and must be written at every call, though null
        /// is allowed.
        /// </summary>
        public async Task<PaginatedResult<SupplierOrderDao>> GetSupplierOrdersAsync(int? id, string keyword = null, DateTime? startDate = null, DateTime? endDate = null, int? supplierId = null, int? statusId = null, int? exerciceId = null, int page = 1, int size = 200)
        {
            try
            {
                Initialize();

                return await _supplierOrderRepository.GetAllAsync(id, keyword, startDate, endDate, supplierId, statusId, exerciceId, page, size);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Stores the supplier order and copies its new key onto supplierOrderDao.
        /// </summary>
        public async Task<SupplierOrderDao> CreateSupplierOrderAsync(SupplierOrderDao supplierOrderDao)
        {
            try
            {
                Initialize();

                supplierOrderDao.Id = await _supplierOrderRepository.CreateAsync(supplierOrderDao);

                return supplierOrderDao;
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Returns the repository's updated supplier order.
        /// </summary>
        public async Task<SupplierOrderDao> UpdateSupplierOrderAsync(SupplierOrderDao supplierOrderDao)
        {
            try
            {
                Initialize();

                return await _supplierOrderRepository.UpdateAsync(supplierOrderDao);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Deletes a supplier order by key.
        /// </summary>
        public async Task<bool> DeleteSupplierOrderAsync(int id)
        {
            try
            {
                Initialize();

                return await _supplierOrderRepository.DeleteAsync(id);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        #endregion SupplierOrder

        #region SupplierOrderItem

        /// <summary>
        /// Reads supplier order lines by line id, order id, or neither.
        /// </summary>
        public async Task<List<SupplierOrderItemDao>> GetSupplierOrderItemsAsync(int? id = null, int? orderId = null)
        {
            try
            {
                Initialize();

                return await _supplierOrderItemRepository.GetAllAsync(id, orderId);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Stores one supplier order line and sets its Id.
        /// </summary>
        public async Task<SupplierOrderItemDao> CreateSupplierOrderItemAsync(SupplierOrderItemDao supplierOrderItemDao)
        {
            try
            {
                Initialize();

                supplierOrderItemDao.Id = await _supplierOrderItemRepository.CreateAsync(supplierOrderItemDao);

                return supplierOrderItemDao;
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Returns the repository's updated line.
        /// </summary>
        public async Task<SupplierOrderItemDao> UpdateSupplierOrderItemAsync(SupplierOrderItemDao supplierOrderItemDao)
        {
            try
            {
                Initialize();

                return await _supplierOrderItemRepository.UpdateAsync(supplierOrderItemDao);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Deletes one supplier order line by key.
        /// </summary>
        public async Task<bool> DeleteSupplierOrderItemAsync(int id)
        {
            try
            {
                Initialize();

                return await _supplierOrderItemRepository.DeleteAsync(id);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        #endregion SupplierOrderItem

        #region SupplierPayment

        /// <summary>
        /// Like the customer-payment read, this has separate date ranges for payment and deadline;
        /// here supplierId comes before exerciceId and invoiceId.
        /// </summary>
        public async Task<PaginatedResult<SupplierPaymentDao>> GetSupplierPaymentsAsync(int? id = null, string keyword = null, DateTime? startDate = null, DateTime? endDate = null, DateTime? deadLineStartDate = null, DateTime? deadLineEndDate = null, int? paymentModeId = null, int? supplierId = null, int? exerciceId = null, int? invoiceId = null, int page = 1, int size = 200)
        {
            try
            {
                Initialize();

                return await _supplierPaymentRepository.GetAllAsync(id, keyword, startDate, endDate, deadLineStartDate, deadLineEndDate, paymentModeId, supplierId, exerciceId, invoiceId, page, size);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Stores the supplier payment and writes its key onto the argument.
        /// </summary>
        public async Task<SupplierPaymentDao> CreateSupplierPaymentAsync(SupplierPaymentDao supplierPaymentDao)
        {
            try
            {
                Initialize();

                supplierPaymentDao.Id = await _supplierPaymentRepository.CreateAsync(supplierPaymentDao);

                return supplierPaymentDao;
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Returns the repository's updated supplier payment.
        /// </summary>
        public async Task<SupplierPaymentDao> UpdateSupplierPaymentAsync(SupplierPaymentDao supplierPaymentDao)
        {
            try
            {
                Initialize();

                return await _supplierPaymentRepository.UpdateAsync(supplierPaymentDao);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Deletes a supplier payment by key; its payment items are removed separately.
        /// </summary>
        public async Task<bool> DeleteSupplierPaymentAsync(int id)
        {
            try
            {
                Initialize();

                return await _supplierPaymentRepository.DeleteAsync(id);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        #endregion SupplierPayment

        #region Supplier

        /// <summary>
        /// Uses the repository's GetByCompanyAsync with id, keyword, company and paging; there is
        /// no enabled, type or parent filter as on customers.
        /// </summary>
        public async Task<PaginatedResult<SupplierDao>> GetSuppliersAsync(int? id = null, string keyword = null, int? companyId = null, int page = 1, int size = 200)
        {
            try
            {
                Initialize();

                return await _supplierRepository.GetByCompanyAsync(id, keyword, companyId, page, size);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Stores the supplier and copies the new key onto supplierDao.
        /// </summary>
        public async Task<SupplierDao> CreateSupplierAsync(SupplierDao supplierDao)
        {
            try
            {
                Initialize();

                supplierDao.Id = await _supplierRepository.CreateAsync(supplierDao);

                return supplierDao;
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Returns the repository's updated supplier.
        /// </summary>
        public async Task<SupplierDao> UpdateSupplierAsync(SupplierDao supplierDao)
        {
            try
            {
                Initialize();

                return await _supplierRepository.UpdateAsync(supplierDao);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Deletes a supplier by key and relays the boolean.
        /// </summary>
        public async Task<bool> DeleteSupplierAsync(int id)
        {
            try
            {
                Initialize();

                return await _supplierRepository.DeleteAsync(id);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        #endregion Supplier

        #region TavTax

        /// <summary>
        /// A null id is passed through as null; the result is always a list.
        /// </summary>
        public async Task<List<TavTaxDao>> GetTavTaxesAsync(int? id = null)
        {
            try
            {
                Initialize();

                return await _tavTaxRepository.GetAllAsync(id);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Stores a tax rate and sets its Id.
        /// </summary>
        public async Task<TavTaxDao> CreateTavTaxAsync(TavTaxDao tavTaxDao)
        {
            try
            {
                Initialize();

                tavTaxDao.Id = await _tavTaxRepository.CreateAsync(tavTaxDao);

                return tavTaxDao;
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Returns the repository's updated tax rate.
        /// </summary>
        public async Task<TavTaxDao> UpdateTavTaxAsync(TavTaxDao tavTaxDao)
        {
            try
            {
                Initialize();

                return await _tavTaxRepository.UpdateAsync(tavTaxDao);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Deletes a tax rate by key; products that use it are not checked here.
        /// </summary>
        public async Task<bool> DeleteTavTaxAsync(int id)
        {
            try
            {
                Initialize();

                return await _tavTaxRepository.DeleteAsync(id);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        #endregion TavTax

        #region ThirdPartyFamily

        /// <summary>
        /// A null type is passed through, leaving the repository to decide whether that means every
        /// family.
        /// </summary>
        public async Task<List<ThirdPartyFamilyDao>> GetThirdPartyFamiliesAsync(ThirdPartyFamilyTypeEnumDao? type)
        {
            try
            {
                Initialize();

                return await _thirdPartyFamilyRepository.GetAllAsync(type);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Stores the family and writes its key onto the argument.
        /// </summary>
        public async Task<ThirdPartyFamilyDao> CreateThirdPartyFamilyAsync(ThirdPartyFamilyDao thirdPartyFamilyDao)
        {
            try
            {
                Initialize();

                thirdPartyFamilyDao.Id = await _thirdPartyFamilyRepository.CreateAsync(thirdPartyFamilyDao);

                return thirdPartyFamilyDao;
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Returns the repository's updated family.
        /// </summary>
        public async Task<ThirdPartyFamilyDao> UpdateThirdPartyFamilyAsync(ThirdPartyFamilyDao thirdPartyFamilyDao)
        {
            try
            {
                Initialize();

                return await _thirdPartyFamilyRepository.UpdateAsync(thirdPartyFamilyDao);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Deletes one third-party family by key.
        /// </summary>
        public async Task<bool> DeleteThirdPartyFamilyAsync(int id)
        {
            try
            {
                Initialize();

                return await _thirdPartyFamilyRepository.DeleteAsync(id);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        #endregion ThirdPartyFamily

        #region TradeCommission

        /// <summary>
        /// The company is required and id is optional, but id has no default, so both must be
        /// written at every call.
        /// </summary>
        public async Task<List<TradeCommissionDao>> GetTradeCommissionsAsync(int? id, int companyId)
        {
            try
            {
                Initialize();

                return await _tradeCommissionRepository.GetAllAsync(id, companyId);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Works out commissions for one commercial through GetCalculatedCommissionAsync. The dates
        /// are optional, payment is a required bool, and details defaults to false.
        /// </summary>
        public async Task<List<CalculatedCommercialCommissionDao>> GetCalculatedCommissionAsync(int commercialId, DateTime? startDate, DateTime? endDate, bool payment, bool details = false)
        {
            try
            {
                Initialize();

                return await _tradeCommissionRepository.GetCalculatedCommissionAsync(commercialId, startDate, endDate, payment, details);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Stores the commission header and copies its new key onto tradeCommissionDao; its items
        /// are saved separately.
        /// </summary>
        public async Task<TradeCommissionDao> CreateTradeCommissionAsync(TradeCommissionDao tradeCommissionDao)
        {
            try
            {
                Initialize();

                tradeCommissionDao.Id = await _tradeCommissionRepository.CreateAsync(tradeCommissionDao);

                return tradeCommissionDao;
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Returns the repository's updated commission.
        /// </summary>
        public async Task<TradeCommissionDao> UpdateTradeCommissionAsync(TradeCommissionDao tradeCommissionDao)
        {
            try
            {
                Initialize();

                return await _tradeCommissionRepository.UpdateAsync(tradeCommissionDao);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Deletes a commission by key; its items are not removed by this method.
        /// </summary>
        public async Task<bool> DeleteTradeCommissionAsync(int id)
        {
            try
            {
                Initialize();

                return await _tradeCommissionRepository.DeleteAsync(id);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        #endregion TradeCommission

        #region TradeCommissionItem

        /// <summary>
        /// Requires the commission id; items are always read for one commission.
        /// </summary>
        public async Task<List<TradeCommissionItemDao>> GetTradeCommissionItemsAsync(int commissionId)
        {
            try
            {
                Initialize();
                
                return await _tradeCommissionItemRepository.GetAllAsync(commissionId);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Stores one commission item and sets its Id from the returned key.
        /// </summary>
        public async Task<TradeCommissionItemDao> CreateTradeCommissionItemAsync(TradeCommissionItemDao tradeCommissionItemDao)
        {
            try
            {
                Initialize();

                tradeCommissionItemDao.Id = await _tradeCommissionItemRepository.CreateAsync(tradeCommissionItemDao);

                return tradeCommissionItemDao;
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Returns the repository's updated commission item.
        /// </summary>
        public async Task<TradeCommissionItemDao> UpdateTradeCommissionItemAsync(TradeCommissionItemDao tradeCommissionItemDao)
        {
            try
            {
                Initialize();

                return await _tradeCommissionItemRepository.UpdateAsync(tradeCommissionItemDao);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Deletes one commission item by key.
        /// </summary>
        public async Task<bool> DeleteTradeCommissionItemAsync(int id)
        {
            try
            {
                Initialize();

                return await _tradeCommissionItemRepository.DeleteAsync(id);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        #endregion TradeCommissionItem

        #region Unit

        /// <summary>
        /// Returns every unit.
        /// </summary>
        public async Task<List<UnitDao>> GetUnitsAsync()
        {
            try
            {
                Initialize();

                return await _unitRepository.GetAllAsync();
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Stores a unit and writes its key onto unitDao.
        /// </summary>
        public async Task<UnitDao> CreateUnitAsync(UnitDao unitDao)
        {
            try
            {
                Initialize();

                unitDao.Id = await _unitRepository.CreateAsync(unitDao);

                return unitDao;
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Returns the repository's updated unit.
        /// </summary>
        public async Task<UnitDao> UpdateUnitAsync(UnitDao unitDao)
        {
            try
            {
                Initialize();

                return await _unitRepository.UpdateAsync(unitDao);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Deletes a unit by key.
        /// </summary>
        public async Task<bool> DeleteUnitAsync(int id)
        {
            try
            {
                Initialize();

                return await _unitRepository.DeleteAsync(id);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        #endregion Unit

        #region User

        /// <summary>
        /// Reads users, optionally by login, then fills each user's CompanyIds from the
        /// user-company links. For 3 users that makes one user query plus 3 link queries.
        /// </summary>
        public async Task<List<UserDao>> GetUsersAsync(string login = null)
        {
            try
            {
                Initialize();

                // login is passed on without trimming; null leaves the filter to the repository.
                var users = await _userRepository.GetAllAsync(login);
                // Each lookup goes through GetUserCompaniesIdsAsync, which logs and rewraps a
                // SqlException itself; the plain Exception it throws passes this method's catch
                // without a second log.
                foreach (var user in users)
                    user.CompanyIds = (await GetUserCompaniesIdsAsync(user.Id)).ToList();
                // The returned list holds the same user objects the repository gave back, now with
                // CompanyIds set.
                return users;
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Stores the user and copies the new key onto userDao. Company links are not saved here;
        /// SaveUserCompaniesAsync does that with the new id.
        /// </summary>
        public async Task<UserDao> CreateUserAsync(UserDao userDao)
        {
            try
            {
                Initialize();

                userDao.Id = await _userRepository.CreateAsync(userDao);

                return userDao;
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Returns the repository's updated user; CompanyIds is not written by this method.
        /// </summary>
        public async Task<UserDao> UpdateUserAsync(UserDao userDao)
        {
            try
            {
                Initialize();

                return await _userRepository.UpdateAsync(userDao);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Deletes a user by key; the user's company links are left to DeleteUserCompaniesAsync.
        /// </summary>
        public async Task<bool> DeleteUserAsync(int id)
        {
            try
            {
                Initialize();

                return await _userRepository.DeleteAsync(id);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        #endregion User

        #region Warehouse

        /// <summary>
        /// Requires a company id; warehouses are always read for one company.
        /// </summary>
        public async Task<List<WarehouseDao>> GetWarehousesAsync(int companyId)
        {
            try
            {
                Initialize();

                return await _warehouseRepository.GetAllAsync(companyId);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Stores the warehouse and copies its new key onto warehouseDao.
        /// </summary>
        public async Task<WarehouseDao> CreateWarehouseAsync(WarehouseDao warehouseDao)
        {
            try
            {
                Initialize();

                warehouseDao.Id = await _warehouseRepository.CreateAsync(warehouseDao);

                return warehouseDao;
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Returns the repository's updated warehouse.
        /// </summary>
        public async Task<WarehouseDao> UpdateWarehouseAsync(WarehouseDao warehouseDao)
        {
            try
            {
                Initialize();

                return await _warehouseRepository.UpdateAsync(warehouseDao);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Deletes a warehouse by key and relays the boolean; product-warehouse rows that point to
        /// it are not checked here.
        /// </summary>
        public async Task<bool> DeleteWarehouseAsync(int id)
        {
            try
            {
                Initialize();

                return await _warehouseRepository.DeleteAsync(id);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_DAL, e);
                throw new Exception(e.Message);
            }
        }

        #endregion Warehouse
    }
}
