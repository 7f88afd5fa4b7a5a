/*
 * Exposes create, read, update, delete and bulk-insert operations for employee regimes, employee
 * tags, work stoppings, exercise receipts, savings and stock options, functions, loans and loan
 * refunds, as one part of a partial service class that implements many data-access interfaces.
 * Every method here follows the same path: call Initialize, pass the arguments unchanged to one
 * repository field, then return or await its result. Any SqlException raised inside an awaited try
 * block, including one from Initialize, is logged under the PAIE_DAL project tag and replaced by a
 * plain System.Exception that carries only the SQL message. The repository fields and Initialize
 * are shared with the other parts of the class. The only state a method here changes is the Id it
 * writes onto an object passed to a Create method.
 */
using MiteNia.Common.Log;
using MiteNia.Common.Pattern;
using MiteNia.Paie.Dal.Dao;
using MiteNia.Paie.Dal.Interface;
using MiteNia.Paie.Dal.Repository;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MiteNia.Paie.Dal
{
    public partial class MiteNiaPaieDalService : ICompanyBankDalService, IDisposable, IMiteNiaPaieDalService, IAccountBalanceDalService, IAdditionalHoursDalService, IBankDalService, ICityDalService, IBulletinCnssDalService, IAdditionalHoursTypeDalService, IBulletinPaymentDalService, ICompanyDalService, ICompanyExerciceDalService, ICompanyExercicePeriodDalService, ICompanyRightDalService, ICounterDalService, IDepartementDalService, IEmployeeDalService, IEmployeeBulletinDalService, IEmployeeBulletinHolidayDalService, IEmployeeCategoryDalService, IEmployeeExerciceHolidayDalService, IEmployeeHolidayDalService, IEmployeeHomeLoanDalService, IEmployeeHomeLoanItemDalService, IEmployeeRegimeDalService, IEmployeeTagDalService, IEmployeeWorkStopingDalService
    , IExerciceReceiptDalService, IExerciceSavingDalService, IExerciceStockOptionDalService, IFunctionDalService, ILoanDalService, ILoanRefundDalService, IMunicipalityDalService, IPaymentMethodDalService, ISettingBasisDalService, ISettingBasisHolidaysDalService, ISettingCnssDalService, ISettingIncomeTaxParamsDalService, ISettingIncomeTaxRateBandDalService, ISettingIndemnityBonusDalService, ISettingIndemnityBonusEmployeeDalService, ISettingProfileDalService, ISettingOptionsDalService, ISettingProRateBandDalService, ISettingSocialOrganizationDalService
    , ISettingSocialOrganizationEmployeeDalService, IStaticsDalService, IUserDalService, IMiteNiaService
    {


        //Employee Regime

        public async Task<bool> DeleteEmployeeRegimeAsync(Guid id)
        {
            // The try wraps Initialize as well as the repository call, so both feed the same
            // log-and-rethrow path.
            try
            {
                // Initialize sits inside the try, so a SqlException it raises is logged and
                // rewrapped exactly like one from the repository.
                Initialize();
                // The bool comes straight from the repository's DeleteAsync. This layer does not
                // interpret it, so its meaning for an unknown id is whatever the repository
                // returns.
                return await _employeeRegimeRepository.DeleteAsync(id);
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                // Logging comes before the rethrow so the trace log receives the full
                // SqlException, with its error details and stack. The caller only gets the message
                // text.
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                // The new exception carries ex.Message and no inner exception. Callers cannot
                // catch SqlException from this method and must read SQL error numbers from the log
                // instead.
                throw new System.Exception(ex.Message);
            }
        }

        #region EmployeeTag

        /// <summary>
        /// Takes no filter, so it returns whatever GetAllAsync yields for the whole tag set. The
        /// getters further down are scoped by company, exercise or loan.
        /// </summary>
        public async Task<List<EmployeeTagDao>> GetEmployeeTagsAsync()
        {
            try
            {
                Initialize();
                return await _employeeTagRepository.GetAllAsync();
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new System.Exception(ex.Message);
            }
        }

        /// <summary>
        /// Mutates and returns the same instance. The id returned by CreateAsync overwrites
        /// employeeTagDao.Id, replacing any id the caller set. For example, a caller passing a tag
        /// with an unset Id gets back that very object, now holding the repository's id.
        /// </summary>
        public async Task<EmployeeTagDao> CreateEmployeeTagAsync(EmployeeTagDao employeeTagDao)
        {
            try
            {
                Initialize();

                // Id is assigned only after the await completes. If CreateAsync throws, the object
                // keeps its earlier Id and the exception goes through the catch below.
                employeeTagDao.Id = await _employeeTagRepository.CreateAsync(employeeTagDao);

                return employeeTagDao;
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new System.Exception(ex.Message);
            }
        }

        /// <summary>
        /// Returns whatever UpdateAsync returns rather than the argument itself, unlike the Create
        /// methods. Callers should use the returned value.
        /// </summary>
        public async Task<EmployeeTagDao> UpdateEmployeeTagAsync(EmployeeTagDao employeeTagDao)
        {
            try
            {
                Initialize();
                return await _employeeTagRepository.UpdateAsync(employeeTagDao);
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new System.Exception(ex.Message);
            }
        }

        /// <summary>
        /// Deletion is by id only. The caller needs no loaded object, and this layer checks nothing
        /// before the repository call.
        /// </summary>
        public async Task<bool> DeleteEmployeeTagAsync(Guid id)
        {
            try
            {
                Initialize();
                return await _employeeTagRepository.DeleteAsync(id);
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new System.Exception(ex.Message);
            }
        }

        #endregion EmployeeTag

        #region EmployeeWorkStoping

        /// <summary>
        /// Only companyId is required. The other filters default to null and are forwarded as
        /// given. For example, GetEmployeeWorkStopingsAsync(c) forwards (c, null, null, null),
        /// leaving the meaning of each null to the repository.
        /// </summary>
        public async Task<List<EmployeeWorkStopingDao>> GetEmployeeWorkStopingsAsync(Guid companyId, Guid? employeeId = null, Guid? bulletinId = null, int? situationId = null)
        {
            try
            {
                Initialize();
                return await _employeeWorkStopingRepository.GetAllAsync(companyId, employeeId, bulletinId, situationId);
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new System.Exception(ex.Message);
            }
        }

        /// <summary>
        /// This is one of several BulkInsert overloads in this class that differ only by element
        /// type. The compiler picks the overload from the argument's static type, so an
        /// IEnumerable&lt;EmployeeWorkStopingDao&gt; lands here and goes to the work-stopping
        /// repository.
        /// </summary>
        public Task BulkInsert(IEnumerable<EmployeeWorkStopingDao> list)
        {
            try
            {
                Initialize();
                // The task is returned without await. The catch therefore only covers a
                // SqlException thrown synchronously before DTBulkInsert hands back its task. A
                // failure inside the running task surfaces at the caller's await with its original
                // type and no PAIE_DAL log entry.
                return _employeeWorkStopingRepository.DTBulkInsert(list);

            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new System.Exception(ex.Message);
            }
        }

        /// <summary>
        /// Same id-assignment pattern as the tag creation. The caller's object is updated in place
        /// and returned, so a caller holding a reference to it sees the new Id.
        /// </summary>
        public async Task<EmployeeWorkStopingDao> CreateEmployeeWorkStopingAsync(EmployeeWorkStopingDao employeeWorkStopingDao)
        {
            try
            {
                Initialize();

                // The repository's CreateAsync yields the new id, and it becomes the Id of the
                // returned object.
                employeeWorkStopingDao.Id = await _employeeWorkStopingRepository.CreateAsync(employeeWorkStopingDao);

                return employeeWorkStopingDao;
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new System.Exception(ex.Message);
            }
        }

        /// <summary>
        /// The result of UpdateAsync is passed through without any check against the argument.
        /// </summary>
        public async Task<EmployeeWorkStopingDao> UpdateEmployeeWorkStopingAsync(EmployeeWorkStopingDao employeeWorkStopingDao)
        {
            try
            {
                Initialize();
                return await _employeeWorkStopingRepository.UpdateAsync(employeeWorkStopingDao);
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new System.Exception(ex.Message);
            }
        }

        /// <summary>
        /// Returns the repository's bool unchanged, with no prior lookup of the work stopping.
        /// </summary>
        public async Task<bool> DeleteEmployeeWorkStopingAsync(Guid id)
        {
            try
            {
                Initialize();
                return await _employeeWorkStopingRepository.DeleteAsync(id);
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new System.Exception(ex.Message);
            }
        }
        #endregion EmployeeWorkStoping

        #region ExerciceReceipt

        /// <summary>
        /// exerciceId defaults to null here. GetExerciceSavingsAsync and
        /// GetExerciceStockOptionsAsync take the same nullable parameter without a default, so
        /// callers must pass it, even as null. All three forward it unchanged to
        /// GetAllByExerciceAsync.
        /// </summary>
        public async Task<List<ExerciceReceiptDao>> GetExerciceReceiptsAsync(Guid? exerciceId = null)
        {
            try
            {
                Initialize();
                return await _exerciceReceiptRepository.GetAllByExerciceAsync(exerciceId);
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new System.Exception(ex.Message);
            }
        }

        /// <summary>
        /// The ExerciceReceiptDao overload of BulkInsert. Like the others, it returns the
        /// repository task unawaited, so only synchronous SqlExceptions reach this catch.
        /// </summary>
        public Task BulkInsert(IEnumerable<ExerciceReceiptDao> list)
        {
            try
            {
                Initialize();
                return _exerciceReceiptRepository.DTBulkInsert(list);

            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new System.Exception(ex.Message);
            }
        }

        /// <summary>
        /// The receipt passed in is the receipt returned, with its Id replaced by the repository's
        /// value after a successful insert.
        /// </summary>
        public async Task<ExerciceReceiptDao> CreateExerciceReceiptAsync(ExerciceReceiptDao exerciceReceiptDao)
        {
            try
            {
                Initialize();

                exerciceReceiptDao.Id = await _exerciceReceiptRepository.CreateAsync(exerciceReceiptDao);

                return exerciceReceiptDao;
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new System.Exception(ex.Message);
            }
        }

        /// <summary>
        /// The caller receives UpdateAsync's result, which need not be the instance passed in.
        /// </summary>
        public async Task<ExerciceReceiptDao> UpdateExerciceReceiptAsync(ExerciceReceiptDao exerciceReceiptDao)
        {
            try
            {
                Initialize();
                return await _exerciceReceiptRepository.UpdateAsync(exerciceReceiptDao);
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new System.Exception(ex.Message);
            }
        }

        public async Task<bool> DeleteExerciceReceiptAsync(Guid id)
        {
            try
            {
                Initialize();
                return await _exerciceReceiptRepository.DeleteAsync(id);
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new System.Exception(ex.Message);
            }
        }

        #endregion ExerciceReceipt

        #region ExerciceSaving

        /// <summary>
        /// The exerciceId argument must be supplied at every call site, although null is accepted
        /// and passed on to the repository.
        /// </summary>
        public async Task<List<ExerciceSavingDao>> GetExerciceSavingsAsync(Guid? exerciceId)
        {
            try
            {
                Initialize();
                return await _exerciceSavingRepository.GetAllByExerciceAsync(exerciceId);
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new System.Exception(ex.Message);
            }
        }

        /// <summary>
        /// The ExerciceSavingDao overload. The list is passed through as is, so an empty or null
        /// sequence is handled, or rejected, by DTBulkInsert.
        /// </summary>
        public Task BulkInsert(IEnumerable<ExerciceSavingDao> list)
        {
            try
            {
                Initialize();
                return _exerciceSavingRepository.DTBulkInsert(list);

            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new System.Exception(ex.Message);
            }
        }

        /// <summary>
        /// Writes the new id back onto exerciceSavingDao before returning it.
        /// </summary>
        public async Task<ExerciceSavingDao> CreateExerciceSavingAsync(ExerciceSavingDao exerciceSavingDao)
        {
            try
            {
                Initialize();

                exerciceSavingDao.Id = await _exerciceSavingRepository.CreateAsync(exerciceSavingDao);

                return exerciceSavingDao;
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new System.Exception(ex.Message);
            }
        }

        public async Task<ExerciceSavingDao> UpdateExerciceSavingAsync(ExerciceSavingDao exerciceSavingDao)
        {
            try
            {
                Initialize();
                return await _exerciceSavingRepository.UpdateAsync(exerciceSavingDao);
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new System.Exception(ex.Message);
            }
        }

        /// <summary>
        /// Deletion by id, with the repository's bool as the result.
        /// </summary>
        public async Task<bool> DeleteExerciceSavingAsync(Guid id)
        {
            try
            {
                Initialize();
                return await _exerciceSavingRepository.DeleteAsync(id);
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new System.Exception(ex.Message);
            }
        }

        #endregion ExerciceSaving

        #region ExerciceStockOption

        /// <summary>
        /// Same exercise-scoped read as receipts and savings, routed to the stock-option
        /// repository.
        /// </summary>
        public async Task<List<ExerciceStockOptionDao>> GetExerciceStockOptionsAsync(Guid? exerciceId)
        {
            try
            {
                Initialize();
                return await _exerciceStockOptionRepository.GetAllByExerciceAsync(exerciceId);
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new System.Exception(ex.Message);
            }
        }

        /// <summary>
        /// The ExerciceStockOptionDao overload. Its exception handling has the same limits as the
        /// other unawaited bulk inserts.
        /// </summary>
        public Task BulkInsert(IEnumerable<ExerciceStockOptionDao> list)
        {
            try
            {
                Initialize();
                return _exerciceStockOptionRepository.DTBulkInsert(list);

            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new System.Exception(ex.Message);
            }
        }

        /// <summary>
        /// Returns the caller's own object with its Id set from CreateAsync.
        /// </summary>
        public async Task<ExerciceStockOptionDao> CreateExerciceStockOptionAsync(ExerciceStockOptionDao exerciceStockOptionDao)
        {
            try
            {
                Initialize();

                exerciceStockOptionDao.Id = await _exerciceStockOptionRepository.CreateAsync(exerciceStockOptionDao);

                return exerciceStockOptionDao;
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new System.Exception(ex.Message);
            }
        }

        /// <summary>
        /// The repository result is returned untouched.
        /// </summary>
        public async Task<ExerciceStockOptionDao> UpdateExerciceStockOptionAsync(ExerciceStockOptionDao exerciceStockOptionDao)
        {
            try
            {
                Initialize();
                return await _exerciceStockOptionRepository.UpdateAsync(exerciceStockOptionDao);
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new System.Exception(ex.Message);
            }
        }

        public async Task<bool> DeleteExerciceStockOptionAsync(Guid id)
        {
            try
            {
                Initialize();
                return await _exerciceStockOptionRepository.DeleteAsync(id);
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new System.Exception(ex.Message);
            }
        }

        #endregion ExerciceStockOption
        #region Function

        /// <summary>
        /// companyId is nullable but has no default, so each caller states the company scope
        /// explicitly, even when passing null.
        /// </summary>
        public async Task<List<FunctionDao>> GetFunctionsAsync(Guid? companyId)
        {
            try
            {
                Initialize();
                return await _functionRepository.GetAllAsync(companyId);
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new System.Exception(ex.Message);
            }
        }

        /// <summary>
        /// The FunctionDao overload of BulkInsert. It sends the whole sequence to the function
        /// repository in one call.
        /// </summary>
        public Task BulkInsert(IEnumerable<FunctionDao> list)
        {
            try
            {
                Initialize();
                return _functionRepository.DTBulkInsert(list);

            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new System.Exception(ex.Message);
            }
        }

        /// <summary>
        /// The function's Id is replaced by the repository-generated one, and the same instance
        /// comes back.
        /// </summary>
        public async Task<FunctionDao> CreateFunctionAsync(FunctionDao functionDao)
        {
            try
            {
                Initialize();

                functionDao.Id = await _functionRepository.CreateAsync(functionDao);

                return functionDao;
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new System.Exception(ex.Message);
            }
        }

        /// <summary>
        /// Update goes straight to the repository, and its return value is what the caller sees.
        /// </summary>
        public async Task<FunctionDao> UpdateFunctionAsync(FunctionDao functionDao)
        {
            try
            {
                Initialize();
                return await _functionRepository.UpdateAsync(functionDao);
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new System.Exception(ex.Message);
            }
        }

        /// <summary>
        /// The bool from DeleteAsync is the only feedback about whether anything was removed.
        /// </summary>
        public async Task<bool> DeleteFunctionAsync(Guid id)
        {
            try
            {
                Initialize();
                return await _functionRepository.DeleteAsync(id);
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new System.Exception(ex.Message);
            }
        }

        #endregion Function

        #region Loan

        /// <summary>
        /// All four filters are optional and forwarded in the same order. For example,
        /// GetLoansAsync(employeeId: e, notRefunded: true) forwards (null, e, true, null). How
        /// null, true and false for notRefunded narrow the result is left to the repository.
        /// </summary>
        public async Task<List<LoanDao>> GetLoansAsync(Guid? id = null, Guid? employeeId = null, bool? notRefunded = null, Guid? bulletinId = null)
        {
            try
            {
                Initialize();
                return await _loanRepository.GetAllAsync(id, employeeId, notRefunded, bulletinId);
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new System.Exception(ex.Message);
            }
        }

        /// <summary>
        /// The LoanDao overload. The task is returned unawaited, so failures inside the running
        /// insert reach the caller's await unlogged.
        /// </summary>
        public Task BulkInsert(IEnumerable<LoanDao> list)
        {
            try
            {
                Initialize();
                return _loanRepository.DTBulkInsert(list);

            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new System.Exception(ex.Message);
            }
        }

        /// <summary>
        /// The loan passed in receives the Id produced by CreateAsync and is then returned as the
        /// result.
        /// </summary>
        public async Task<LoanDao> CreateLoanAsync(LoanDao loanDao)
        {
            try
            {
                Initialize();

                loanDao.Id = await _loanRepository.CreateAsync(loanDao);

                return loanDao;
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new System.Exception(ex.Message);
            }
        }

        /// <summary>
        /// Returns UpdateAsync's result, not necessarily loanDao itself.
        /// </summary>
        public async Task<LoanDao> UpdateLoanAsync(LoanDao loanDao)
        {
            try
            {
                Initialize();
                return await _loanRepository.UpdateAsync(loanDao);
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new System.Exception(ex.Message);
            }
        }

        /// <summary>
        /// Deletes a loan by id and relays the repository's bool.
        /// </summary>
        public async Task<bool> DeleteLoanAsync(Guid id)
        {
            try
            {
                Initialize();
                return await _loanRepository.DeleteAsync(id);
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new System.Exception(ex.Message);
            }
        }

        #endregion Loan

        #region LoanRefund

        /// <summary>
        /// Both filters are optional and forwarded as given. For example, passing only a bulletinId
        /// forwards (null, bulletinId), and the repository decides what the null loanId means.
        /// </summary>
        public async Task<List<LoanRefundDao>> GetLoanRefundsAsync(Guid? loanId = null, Guid? bulletinId = null)
        {
            try
            {
                Initialize();
                // The list comes straight from the loan-refund repository, without any filtering
                // or reshaping in this layer.
                return await _loanRefundRepository.GetAllAsync(loanId, bulletinId);
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new System.Exception(ex.Message);
            }
        }
        #endregion LoanRefund
    }
}
