/*
 * Payroll service operations for employee bulletins, their holiday entries, employee categories
 * and per-exercise holiday records, each handed to the data layer through
 * _miteNiaPaieDalService.Instance. Every method has the same shape: call Initialize, mark the
 * response successful, make the data-layer call, and convert between service objects and DAOs with
 * the To... extension methods. On any exception a method logs it and returns a failed message
 * carrying the exception text instead of throwing. Saves treat an Id of Guid.Empty as a create and
 * anything else as an update, writing a new Id back onto the caller's object. Saving a bulletin is
 * the one composite path: it checks the Etag, stamps the bulletin Id onto child items, and calls
 * the sibling save methods in a fixed order, so any child failure fails the whole call.
 */
using System;
using System.Linq;
using MiteNia.Common.Communication;
using MiteNia.Common.Log;
using MiteNia.Common.Pattern;
using MiteNia.Paie.Dal;
using MiteNia.Paie.Service.Assembler;
using MiteNia.Paie.Service.Data;
using System.Collections.Generic;
using System.Threading.Tasks;
using MiteNia.Paie.Service.Interface;

namespace MiteNia.Paie.Service
{
    public partial class MiteNiaPaieService : IMiteNiaPaieService
    {
        /// <summary>
        /// Sets or clears the validation state of one bulletin, with the flag passed straight to
        /// the data layer.
        /// </summary>
        public async Task<EmptyServiceMessage> ValidateEmployeeBulletinAsync(Guid bulletinId, bool validate)
        {
            var message = new EmptyServiceMessage();
            try
            {
                Initialize();
                // The flag is set before the awaited call, so it stays true only if that call
                // returns without throwing; the catch below resets it to false.
                message.IsOperationSuccess = true;


                await _miteNiaPaieDalService.Instance.ValidateEmployeeBulletinAsync(bulletinId,validate);
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;

        }

        /// <summary>
        /// Applies the edit flag to every id in the array in one data-layer call. The flag is
        /// nullable with a default of true, and an explicit null is passed on unchanged.
        /// </summary>
        public async Task<EmptyServiceMessage> EditBulletinsAsync(Guid[] bulletinIds, bool? edit = true)
        {
            var message = new EmptyServiceMessage();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;


                await _miteNiaPaieDalService.Instance.EditBulletinsAsync(bulletinIds,edit);
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;

        }

        /// <summary>
        /// Creates or updates a bulletin and then saves its child collections. The returned List
        /// holds the caller's own object, now carrying its Id, a fresh Etag and the stamped
        /// children.
        /// </summary>
        public async Task<ServiceMessage<EmployeeBulletin>> SaveEmployeeBulletinAsync(EmployeeBulletin employeeBulletin)
        {
            var message = new ServiceMessage<EmployeeBulletin>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                // Guid.Empty marks a bulletin that is not yet stored.
                if (employeeBulletin.Id == Guid.Empty)
                {
                    // The Etag is assigned before conversion to a DAO, so the created row stores
                    // the same value the caller gets back.
                    employeeBulletin.Etag = Guid.NewGuid();
                    // The create result supplies the generated Id, which is written onto the
                    // caller's object so the children below can be linked to it.
                    employeeBulletin.Id = (await _miteNiaPaieDalService.Instance.CreateEmployeeBulletinAsync(employeeBulletin.ToEmployeeBulletinDao())).Id;
                }
                else
                {
                    // Loads the stored row to compare Etags. If no row matches, old is null and
                    // reading its Etag throws, which the catch reports as a failed save.
                    var old = (await _miteNiaPaieDalService.Instance.GetEmployeeBulletinsAsync(employeeBulletin.Id)).FirstOrDefault();
                    // The stored Etag is compared with the one the caller sent, before the fresh
                    // Etag replaces it. If CheckEtag throws, no update is written and the catch
                    // returns the error.
                    CheckEtag(old.Etag, employeeBulletin.Etag);
                    // A new Etag on every update means a later save that still carries the
                    // previous value will not match the stored row at the check above.
                    employeeBulletin.Etag = Guid.NewGuid();
                    await _miteNiaPaieDalService.Instance.UpdateEmployeeBulletinAsync(employeeBulletin.ToEmployeeBulletinDao());
                }

                // Children are saved only when the bulletin has a non-empty Id. This also covers a
                // create that returns Guid.Empty.
                if (employeeBulletin != null && employeeBulletin.Id != Guid.Empty)
                {
                    // Each child in every list gets the parent Id before any child save runs.
                    // Newly created children are then attached to this bulletin, even when the
                    // bulletin was created in this same call.
                    employeeBulletin?.HolidaysList?.ForEach(a => a.BulletinId = employeeBulletin.Id);
                    employeeBulletin?.AdditionalHoursList?.ForEach(a => a.BulletinId = employeeBulletin.Id);
                    employeeBulletin?.IndemnityBonusList?.ForEach(a => a.BulletinId = employeeBulletin.Id);
                    employeeBulletin?.SocialOrganizationsList?.ForEach(a => a.BulletinId = employeeBulletin.Id);
                    if (employeeBulletin.Cnss != null)
                    {
                        employeeBulletin.Cnss.BulletinId = employeeBulletin.Id;
                        // Each child save catches its own exceptions and returns a message. A
                        // failed child save is rethrown here so that IsOperationSuccess turns
                        // false for the bulletin and carries the child's error message.
                        var childResult = await SaveBulletinCnssAsync(employeeBulletin.Cnss);
                        if (!childResult.IsOperationSuccess) throw new Exception(childResult.ErrorMessage);
                    }

                    // Children are saved in a fixed order: CNSS, holidays, additional hours,
                    // indemnity bonuses, social organizations. The first failure throws and skips
                    // the rest, and anything already saved, including the bulletin itself, stays
                    // written.
                    if (employeeBulletin.HolidaysList != null) { var childResult = await SaveEmployeeBulletinHolidayListAsync(employeeBulletin.HolidaysList); if (!childResult.IsOperationSuccess) throw new Exception(childResult.ErrorMessage); }
                    if (employeeBulletin.AdditionalHoursList != null) { var childResult = await SaveAdditionalHoursListAsync(employeeBulletin.AdditionalHoursList); if (!childResult.IsOperationSuccess) throw new Exception(childResult.ErrorMessage); }
                    if (employeeBulletin.IndemnityBonusList != null) { var childResult = await SaveSettingIndemnityBonusEmployeeListAsync(employeeBulletin.IndemnityBonusList); if (!childResult.IsOperationSuccess) throw new Exception(childResult.ErrorMessage); }
                    if (employeeBulletin.SocialOrganizationsList != null) { var childResult = await SaveSettingSocialOrganizationEmployeeListAsync(employeeBulletin.SocialOrganizationsList); if (!childResult.IsOperationSuccess) throw new Exception(childResult.ErrorMessage); }
                }

                // Set only on success. On failure the response carries no bulletin.
                message.List = new List<EmployeeBulletin> { employeeBulletin };
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }

        /// <summary>
        /// Deletes one bulletin by id. The response type is ServiceMessage&lt;EmployeeBulletin&gt;,
        /// but no List is filled.
        /// </summary>
        public async Task<ServiceMessage<EmployeeBulletin>> DeleteEmployeeBulletinAsync(Guid id)
        {
            var message = new ServiceMessage<EmployeeBulletin>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;

                await _miteNiaPaieDalService.Instance.DeleteEmployeeBulletinAsync(id);

            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;

        }

        /// <summary>
        /// Wraps the single navigation result from the data layer in a one-element list. A failed
        /// lookup or conversion is reported through the message flags.
        /// </summary>
        public async Task<ServiceMessage<Navigation>> GetEmployeeBulletinNavigation(Guid bulletinId)
        {
            var message = new ServiceMessage<Navigation>();

            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                message.List = new List<Navigation>() { (await _miteNiaPaieDalService.Instance.GetEmployeeBulletinNavigation(bulletinId)).ToNavigation() }; 

            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }

		/// <summary>
		/// All three filters are optional and passed through unchanged, so how a null filter
		/// narrows the result is decided by the data-layer query.
		/// </summary>
		public async Task<ServiceMessage<EmployeeBulletinHoliday>> GetEmployeeBulletinHolidaysAsync(Guid? employeeId = null, Guid? bulletinId = null, Guid? exerciceId = null)
        {
            var message = new ServiceMessage<EmployeeBulletinHoliday>();

            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                message.List = (await _miteNiaPaieDalService.Instance.GetEmployeeBulletinHolidaysAsync(employeeId,bulletinId,exerciceId)).ToEmployeeBulletinHolidaysList();

            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }

        /// <summary>
        /// Same create-or-update rule as the bulletin save, but no Etag check is done for holiday
        /// entries. An update simply overwrites the stored row.
        /// </summary>
        public async Task<ServiceMessage<EmployeeBulletinHoliday>> SaveEmployeeBulletinHolidayAsync(EmployeeBulletinHoliday employeeBulletinHoliday)
        {
            var message = new ServiceMessage<EmployeeBulletinHoliday>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                // For example, an entry arriving with Guid.Empty is created and returned with its
                // new Id. An entry with an existing Id is updated and returned as sent.
                if (employeeBulletinHoliday.Id == Guid.Empty)
                {
                    employeeBulletinHoliday.Id = (await _miteNiaPaieDalService.Instance.CreateEmployeeBulletinHolidayAsync(employeeBulletinHoliday.ToEmployeeBulletinHolidayDao())).Id;
                }
                else
                {
                    await _miteNiaPaieDalService.Instance.UpdateEmployeeBulletinHolidayAsync(employeeBulletinHoliday.ToEmployeeBulletinHolidayDao());
                }

                message.List = new List<EmployeeBulletinHoliday>() { employeeBulletinHoliday };

            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }

        /// <summary>
        /// Entries are saved one by one with no rollback, so a failure partway leaves earlier
        /// entries written. Newly created entries get their Id on the caller's objects, which
        /// are returned as the response List. A null list throws at the foreach and is reported
        /// as a failure.
        /// </summary>
        public async Task<ServiceMessage<EmployeeBulletinHoliday>> SaveEmployeeBulletinHolidayListAsync(List<EmployeeBulletinHoliday> employeeBulletinHolidayList)
        {
            var message = new ServiceMessage<EmployeeBulletinHoliday>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                foreach (var employeeBulletinHoliday in employeeBulletinHolidayList)
                {
                    if (employeeBulletinHoliday.Id == Guid.Empty)
                    {
                        employeeBulletinHoliday.Id = (await _miteNiaPaieDalService.Instance.CreateEmployeeBulletinHolidayAsync(employeeBulletinHoliday.ToEmployeeBulletinHolidayDao())).Id;
                    }
                    else
                    {
                        await _miteNiaPaieDalService.Instance.UpdateEmployeeBulletinHolidayAsync(employeeBulletinHoliday.ToEmployeeBulletinHolidayDao());
                    }
                }
                message.List = employeeBulletinHolidayList;
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }

        /// <summary>
        /// Deletes one holiday entry by id. The list variant below repeats this call once per id.
        /// </summary>
        public async Task<ServiceMessage<EmployeeBulletinHoliday>> DeleteEmployeeBulletinHolidayAsync(Guid id)
        {
            var message = new ServiceMessage<EmployeeBulletinHoliday>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;

                await _miteNiaPaieDalService.Instance.DeleteEmployeeBulletinHolidayAsync(id);

            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;

        }


        /// <summary>
        /// Deletes the ids in order with one awaited call each. An empty list succeeds without
        /// calling the data layer. The first failing delete stops the loop and leaves earlier
        /// deletions in place. A null list throws at the foreach and is reported as a failure.
        /// </summary>
        public async Task<ServiceMessage<EmployeeBulletinHoliday>> DeleteEmployeeBulletinHolidayListAsync(List<Guid> idss)
        {
            var message = new ServiceMessage<EmployeeBulletinHoliday>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;

                foreach (var id in idss)
                    await _miteNiaPaieDalService.Instance.DeleteEmployeeBulletinHolidayAsync(id);

            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;

        }

		/// <summary>
		/// Returns every employee category with no filter, converted to service objects.
		/// </summary>
		public async Task<ServiceMessage<EmployeeCategory>> GetEmployeeCategorysAsync()
        {
            var message = new ServiceMessage<EmployeeCategory>();

            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                message.List = (await _miteNiaPaieDalService.Instance.GetEmployeeCategorysAsync()).ToEmployeeCategorysList();

            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }

        /// <summary>
        /// A category with Guid.Empty is created and gets its generated Id written back. Any other
        /// Id is updated as sent, with no concurrency check.
        /// </summary>
        public async Task<ServiceMessage<EmployeeCategory>> SaveEmployeeCategoryAsync(EmployeeCategory employeeCategory)
        {
            var message = new ServiceMessage<EmployeeCategory>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                if (employeeCategory.Id == Guid.Empty)
                {
                    employeeCategory.Id = (await _miteNiaPaieDalService.Instance.CreateEmployeeCategoryAsync(employeeCategory.ToEmployeeCategoryDao())).Id;
                }
                else
                {
                    await _miteNiaPaieDalService.Instance.UpdateEmployeeCategoryAsync(employeeCategory.ToEmployeeCategoryDao());
                }

                message.List = new List<EmployeeCategory>() { employeeCategory };

            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }

        /// <summary>
        /// Deletes one category by id. Whether dependent rows block the delete depends on the data
        /// layer, and any exception it raises comes back as ErrorMessage.
        /// </summary>
        public async Task<ServiceMessage<EmployeeCategory>> DeleteEmployeeCategoryAsync(Guid id)
        {
            var message = new ServiceMessage<EmployeeCategory>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;

                await _miteNiaPaieDalService.Instance.DeleteEmployeeCategoryAsync(id);

            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;

        }

		/// <summary>
		/// The filter order here is exercise then employee, the reverse of
		/// GetEmployeeBulletinHolidaysAsync. Both values may be null and are passed through
		/// unchanged.
		/// </summary>
		public async Task<ServiceMessage<EmployeeExerciceHoliday>> GetEmployeeExerciceHolidaysAsync(Guid? exerciceId, Guid? employeeId)
        {
            var message = new ServiceMessage<EmployeeExerciceHoliday>();

            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                message.List = (await _miteNiaPaieDalService.Instance.GetEmployeeExerciceHolidaysAsync(exerciceId,employeeId)).ToEmployeeExerciceHolidaysList();

            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }

        /// <summary>
        /// Follows the same create-or-update rule as the other single saves. The returned List
        /// holds the caller's object with its Id filled in after a create.
        /// </summary>
        public async Task<ServiceMessage<EmployeeExerciceHoliday>> SaveEmployeeExerciceHolidayAsync(EmployeeExerciceHoliday employeeExerciceHoliday)
        {
            var message = new ServiceMessage<EmployeeExerciceHoliday>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                if (employeeExerciceHoliday.Id == Guid.Empty)
                {
                    employeeExerciceHoliday.Id = (await _miteNiaPaieDalService.Instance.CreateEmployeeExerciceHolidayAsync(employeeExerciceHoliday.ToEmployeeExerciceHolidayDao())).Id;
                }
                else
                {
                    await _miteNiaPaieDalService.Instance.UpdateEmployeeExerciceHolidayAsync(employeeExerciceHoliday.ToEmployeeExerciceHolidayDao());
                }

                message.List = new List<EmployeeExerciceHoliday>() { employeeExerciceHoliday };

            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }

        /// <summary>
        /// Deletes one exercise holiday record by id. As in the other deletes, the flag is set to
        /// true before the call and reset only by the catch.
        /// </summary>
        public async Task<ServiceMessage<EmployeeExerciceHoliday>> DeleteEmployeeExerciceHolidayAsync(Guid id)
        {
            var message = new ServiceMessage<EmployeeExerciceHoliday>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;

                await _miteNiaPaieDalService.Instance.DeleteEmployeeExerciceHolidayAsync(id);

            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;

        }
    }
}
