/*
 * Lists employees and saves them, converting between service types and data-layer types in both
 * directions. Lookups take optional filters, and enum filters are translated to their data-layer
 * enums before the query. Saving creates when the Id is empty: it fills a missing number from
 * GetReference and assigns a new etag. Otherwise it reloads the stored employee and passes both
 * etags to CheckEtag before writing a new one. Every method runs Initialize first and turns
 * exceptions into a logged, failed ServiceMessage.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MiteNia.Common.Communication;
using MiteNia.Common.Log;
using MiteNia.Common.Util;
using MiteNia.Paie.Dal.Dao;
using MiteNia.Paie.Dal.Dao.Enum;
using MiteNia.Paie.Service.Assembler;
using MiteNia.Paie.Service.Data;
using MiteNia.Paie.Service.Data.Enum;
using System;

namespace MiteNia.Paie.Service
{
    public partial class MiteNiaPaieService
    {
        #region EMPLOYEE

        public async Task<ServiceMessage<Data.Employee>> GetEmployeesAsync(string keyWords = null, Guid? companyId = null, Guid? employeeId = null, int? contractId = null, Guid? departementId = null, Guid? functionId = null, EmployeeSituationEnum? situationId = null, bool details = false)
        {
            var message = new ServiceMessage<Data.Employee>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                // The service enum is mapped to the data-layer enum by numeric value: a situation
                // whose underlying value is 2 becomes the data-layer member with value 2, and null
                // stays null.
                int? sid = situationId == null ? (int?)null : (int)situationId;
                message.List = SmartAssembler.ToEmployeesList(await _miteNiaPaieDalService.Instance.GetEmployeesAsync(keyWords, companyId, employeeId, contractId, departementId, functionId, sid == null ? (EmployeeSituationEnumDao?)null : (EmployeeSituationEnumDao)sid, details), true);
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, ex, null);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }

            return message;
        }

        public async Task<ServiceMessage<Data.Employee>> GetEmployeesWithOutBulletinAsync(Guid? periodId, PaymentTypeEnum? type, int? order, Guid? companyId)
        {
            var message = new ServiceMessage<Data.Employee>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                PaymentTypeEnumDao? typeDao = null;
                // Without a type, the data layer gets a null filter rather than a default payment
                // type.
                if (type != null)
                {
                    typeDao = Utility.EnumToEnum<PaymentTypeEnum, PaymentTypeEnumDao>(type.Value);
                }
                message.List = SmartAssembler.ToEmployeesList(await _miteNiaPaieDalService.Instance.GetEmployeesWithOutBulletinAsync(periodId, typeDao, order, companyId), true);
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, ex, null);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }

            return message;
        }
        /// <summary>
        /// Create and update both replace the etag with a fresh Guid, so the returned employee
        /// carries the new value the caller must send on its next save.
        /// </summary>
        public async Task<ServiceMessage<Data.Employee>> SaveEmployeeAsync(Data.Employee employee)
        {
            var message = new ServiceMessage<Data.Employee>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                if (employee.Id == Guid.Empty)
                {
                    // A number supplied by the caller is kept; only a null or empty one is
                    // replaced by a generated reference for the employee's company.
                    if(string.IsNullOrEmpty(employee.Number))
                    {
                        employee.Number = await this.GetReference(employee.CompanyId);
                    }
                    employee.Etag = Guid.NewGuid();
                    employee.Id = (await _miteNiaPaieDalService.Instance.CreateEmployeeAsync(SmartAssembler.ToEmployeeDao(employee))).Id;
                }
                else
                {
                    // If no employee has this id, old is null and reading its Etag throws, which
                    // the catch turns into a failed message without any update.
                    var old = (await _miteNiaPaieDalService.Instance.GetEmployeesAsync(employeeId: employee.Id)).FirstOrDefault();
                    // The stored etag and the caller's are compared before any write, so if
                    // CheckEtag throws, nothing is updated.
                    CheckEtag(old.Etag, employee.Etag);
                    employee.Etag = Guid.NewGuid();
                    await _miteNiaPaieDalService.Instance.UpdateEmployeeAsync(SmartAssembler.ToEmployeeDao(employee));
                }
                    
                message.List = new List<Data.Employee> { employee };
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, ex, null);
                message.IsOperationSuccess = false;
                // When the failure text mentions the unique employee-number constraint, only the
                // constraint name is returned, giving callers a fixed string to match instead of
                // the full database message.
                message.ErrorMessage = ex.Message.Contains("CK_smp_employee_number_unique")?"CK_smp_employee_number_unique" : ex.Message;
            }

            return message;
        }

        #endregion
    }
}
