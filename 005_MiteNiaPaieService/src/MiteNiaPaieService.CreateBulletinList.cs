/*
 * Creates one payroll bulletin per employee in a creation request and stores it through the
 * data-access service. When the request's base is Last, it also copies fixed-amount indemnity and
 * bonus settings from the employee's latest bulletin in the same exercise. Each bulletin is
 * created first, because its new Id must be set on the copied settings before they are saved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using Newtonsoft.Json;
using MiteNia.Common.Communication;
using MiteNia.Common.Pattern;
using MiteNia.Paie.Dal;
using MiteNia.Paie.Dal.Dao;
using MiteNia.Paie.Dal.Dao.Enum;
using MiteNia.Paie.Service.Assembler;
using MiteNia.Paie.Service.Backuping.Entities;
using MiteNia.Paie.Service.Data;
using MiteNia.Paie.Service.Data.Enum;
using MiteNia.Paie.Service.Interface;

namespace MiteNia.Paie.Service
{
    public partial class MiteNiaPaieService : IMiteNiaPaieService
    {
        /// <summary>
        /// Employees are handled one at a time, awaiting every call in turn. If a later step
        /// throws, bulletins already created by this method stay in place.
        /// </summary>
        public async Task CreateBulletinListAsync(BulletinCreation bulletinCreation)
        {
            CompanyExercicePeriodDao firstPeriod = null;
            if (bulletinCreation.BulletinBaseCreation == BulletinBaseCreationEnum.Last)
            {
                // Partiels
                var periods = await this._miteNiaPaieDalService.Instance.GetCompanyExercicePeriodsAsync(bulletinCreation.ExerciceId, true);
                firstPeriod = periods.FirstOrDefault();
            }

            // Each bulletin gets a fresh Etag, and a null Order becomes 0.
            foreach (var employeeId in bulletinCreation.EmployeeIdsList)
            {
                // Each employee

                // An employee bulletin
                var employeeBulletin =
                    new EmployeeBulletin
                    {
                        EmployeeId = employeeId,
                        StartDate = bulletinCreation.StartDate,
                        EndDate = bulletinCreation.EndDate,
                        PeriodId = bulletinCreation.PeriodId,
                        PaymentType = bulletinCreation.PaymentType,
                        Order = bulletinCreation.Order ?? 0,
                        Etag = Guid.NewGuid()
                    };

                // Only Last mode reads earlier data. In other modes, IndemnityBonusList stays null
                // and the settings save below is skipped.
                if (bulletinCreation.BulletinBaseCreation == BulletinBaseCreationEnum.Last)
                {
                    // Récupération du dernier bull de paie
                    // BusinessRule: Partiels
                    var lastBulletin = (await this
                        ._miteNiaPaieDalService
                        .Instance
                        .GetEmployeeBulletinsAsync(employeeId: employeeId,
                        exerciceId: bulletinCreation.ExerciceId))
                        // Le plus récent
                        .OrderByDescending(a => a.StartDate)
                        .FirstOrDefault();

                    // An employee with no earlier bulletin in this exercise gets a bulletin with
                    // no copied settings.
                    if (lastBulletin != null)
                    {
                        // Avantage et Indemnité
                        var indemnityBonusEmployees = await
                            this._miteNiaPaieDalService.Instance.GetSettingIndemnityBonusEmployeesAsync(lastBulletin.Id);

                        // The list is created only when the last bulletin had settings. If every
                        // setting is then filtered out, it stays empty but not null, and the save
                        // below still runs with an empty list.
                        if (indemnityBonusEmployees != null && indemnityBonusEmployees.Any())
                        {
                            // initialisée
                            employeeBulletin.IndemnityBonusList = new List<SettingIndemnityBonusEmployee>();
                            foreach (var setting in indemnityBonusEmployees)
                            {
                                // Permanent et base salaire monttant fixe
                                if (setting.SettingIndemnityBonus != null && setting.SettingIndemnityBonus.PercentageBaseSalary == default(double))
                                {
                                    // Vrais copy
                                    employeeBulletin.IndemnityBonusList.Add(new SettingIndemnityBonusEmployee
                                    {
                                        IndemnityBonusId = setting.IndemnityBonusId,
                                        Value = setting.Value
                                    });
                                }
                            }
                        }
                    }
                }

                // Create the bulletin
                var employeeBulletinDao = employeeBulletin.ToEmployeeBulletinDao();
                var bulletinDao = await this._miteNiaPaieDalService.Instance.CreateEmployeeBulletinAsync(employeeBulletinDao);

                // The Id comes from the stored row and is needed to link the copied settings.
                employeeBulletin.Id = bulletinDao.Id;

                // Settings are saved only when the create call returned a non-empty Id and a
                // settings list was built.
                if (employeeBulletin != null && employeeBulletin.Id != Guid.Empty && employeeBulletin.IndemnityBonusList != null)
                {
                    // IdEmployBull
                    employeeBulletin?.IndemnityBonusList?.ForEach(a => a.BulletinId = employeeBulletin.Id);

                    // On sauvgarde
                    var childResult = await this.SaveSettingIndemnityBonusEmployeeListAsync(employeeBulletin.IndemnityBonusList);
                    // A failed save throws with the returned message, and any remaining employees
                    // are not processed.
                    if (!childResult.IsOperationSuccess) throw new Exception(childResult.ErrorMessage);
                }


            }
        }
    }
}
