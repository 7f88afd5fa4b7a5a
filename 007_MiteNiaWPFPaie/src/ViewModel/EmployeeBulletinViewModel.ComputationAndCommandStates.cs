/*
 * Payroll computation and command-availability logic for an employee bulletin. Permanent staff get
 * their net salary built from the shared activity pipeline plus advances, organisation deductions,
 * indemnities, an account balance and a conditional Css levy; occasional staff get a flat-rate
 * income tax on prorated pay. Both paths update or append a VariableList row, re-sort that list
 * and refresh the summary. Holiday counters for the current month and the exercise are recomputed
 * when holiday or hour selections change. The CanX methods gate commands on edit state, validation
 * and navigation targets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MiteNia.Common.Log;
using MiteNia.Common.Util;
using MiteNia.Common.WPF;
using MiteNia.Paie.Service.Data;
using MiteNia.Paie.Service.Data.Enum;
using MiteNia.WPF.Paie.Helper;
using MiteNia.WPF.Paie.ViewModel.Activities;
using MiteNia.WPF.Paie.ViewModel.Bulletin.Extensions;

namespace MiteNia.WPF.Paie.ViewModel
{
    public partial class EmployeeBulletinViewModel : ViewModelBase
    {
        #region Sub methodes

        private async Task ComputePermanentsNetSalary()
        {
            try
            {
                StartLoading();

                // The activities must run first: they leave a_netSalary, TotalWageShare and
                // TotalDeductions in place, and the steps below adjust them.
                await ExecutePermanentsActivitiesAsync();

                a_netSalary -= Advance;
                // Only organisation shares flagged IsDeductNetSalary are taken off the net;
                // entries whose organisation or link is null are skipped by the null-conditional
                // check.
                var netDeducOrganizations = VariableList
                .Where(a => a.SettingSocialOrganizationEmployee?.SettingSocialOrganization != null && a.SettingSocialOrganizationEmployee.SettingSocialOrganization.IsDeductNetSalary).Sum(a => a.SettingSocialOrganizationEmployee.SalaryShare);
                // Benefits in kind are excluded. Proportional items are prorated by days worked,
                // e.g. Value 300, NumberOfDays 15, DaysPerMonths 30 gives 150; other items count
                // at full value.
                var indems = VariableList.Where(a => a.SettingIndemnityBonusEmployee != null && a.SettingIndemnityBonusEmployee?.SettingIndemnityBonus?.IskindBenefit != true).Sum(a => a.SettingIndemnityBonusEmployee.SettingIndemnityBonus.IsProportion ? (a.SettingIndemnityBonusEmployee.Value * NumberOfDays / CalculationsBasis.DaysPerMonths) : a.SettingIndemnityBonusEmployee.Value);
                NetSalary = a_netSalary + indems - netDeducOrganizations;

                if (AccountBalance != null)
                {
                    NetSalary += AccountBalance.IndemnityAmount + AccountBalance.DamageAmount;
                }


                #region Cotisations volontaires désauhrisé
                VariableViewModel cssVariable = VariableList.FirstOrDefault(a => a.Css != null);
                // The Css levy applies only to bulletins starting on or after a fixed cutoff date
                // and when net reaches CssStart. For example, CssRate 2 on a net of 5000 gives
                // 100, which is taken off the net and added to both wage share and deductions.
                if (StartDate >= new DateTime(2021, 1, 1) && IncomeTaxParams.CssStart <= NetSalary)
                {
                    this.Css = IncomeTaxParams.CssRate * NetSalary / 100;
                    NetSalary -= this.Css;
                    TotalWageShare += Css;
                    TotalDeductions += Css;
                }
                else
                {
                    Css = 0;
                }

                // Exactly one Css row is maintained: an existing row is updated, otherwise a row
                // carrying only Css is appended, so a zero Css still appears.
                if (cssVariable != null)
                {
                    cssVariable.Css = Css;
                }
                else
                {
                    VariableList.Add(new VariableViewModel(null, null, null, null, null, null, null, Css));
                }

                // The net is rounded up to the next whole unit and the difference is kept in
                // Round, e.g. 1234.40 gives Round 0.60 and net 1235. An already whole net gives
                // Round 0.
                Round = Math.Ceiling(NetSalary) - NetSalary;
                NetSalary += Round;
                #endregion
                lock (VariableList)
                {
                    // A sorted copy replaces the list, so rows appear by descending SalaryShare
                    // before the summary is rebuilt.
                    VariableList = VariableList.OrderByDescending(a => a.SalaryShare).ToList();
                }

                LoadBulletinSummary();

                //calcule de l'indemity et bonus
                IndemnityBonusSummary();

                //compute Gross Salary 
                GrossSalary = a_taxableGrossSalary + Indemnity + Bonus - SeniorityAmount;

                if (AccountBalance != null)
                {
                    GrossSalary += AccountBalance.IndemnityAmount + AccountBalance.DamageAmount;
                }
            }
            catch (NullReferenceException ex)
            {
                // Null references are both logged and shown to the user as a warning; other
                // exceptions are only logged.
                Logger.TraceLog(Constant.Project, ex);
                Utility.AlerteWarnings(ex.Message);
            }
            catch (Exception ex)
            {
                Logger.TraceLog(Constant.Project, ex);
            }

            // This sits outside the try, so loading ends and the bulletin is marked changed even
            // when computation failed.
            EndLoading();
            HasChanged = true;
        }

        /// <summary>
        /// This method is async void, so callers cannot await it; every exception is caught here,
        /// and EndLoading runs in both the success and failure paths.
        /// </summary>
        private async void ComputeOccasionnelsNetSalary()
        {
            try
            {

                StartLoading();

                // The calculation basis is fetched lazily, and only the first setting is used when
                // none is set yet.
                CalculationsBasis = CalculationsBasis ?? (await AppContext.Current.GetSettingBasissAsync()).FirstOrDefault();
                // Non-daily occasional staff are treated as working the full basis month.
                if (!IsDaily)
                {
                    NumberOfDays = CalculationsBasis.DaysPerMonths;
                }
                if (Period.IsCurrent)
                {
                    FixSalary = Employee.BaseSalary;
                }

                ContratTypeId = Employee.ContratTypeId;
                BaseSalary = FixSalary;
                // Gross is prorated and rounded to two decimals, e.g. FixSalary 3000 over 20 of 26
                // days gives 2307.69.
                GrossSalary = Math.Round(FixSalary * NumberOfDays / CalculationsBasis.DaysPerMonths, 2);
                TaxableNetSalary = Employee.GrossSalary;

                // Occasional contracts carry no social contributions, so every Cnss amount and
                // both totals are reset before the tax is applied.
                if (EmployeeBulletin.Cnss != null)
                {
                    EmployeeBulletin.Cnss.ShortTermSalaryBenefit = 0;
                    EmployeeBulletin.Cnss.LongTermSalaryBenefit = 0;
                    EmployeeBulletin.Cnss.ShortTermEmployeeBenefit = 0;
                    EmployeeBulletin.Cnss.LongTermEmployeeBenefit = 0;
                    EmployeeBulletin.Cnss.JobLostSalaryTax = 0;
                    EmployeeBulletin.Cnss.JobLostEmployerTax = 0;
                    EmployeeBulletin.Cnss.FamilyAllowances = 0;
                    EmployeeBulletin.Cnss.ProfessionalTraining = 0;
                    EmployeeBulletin.Cnss.ProfessionalTraining = 0;
                    EmployeeBulletin.Cnss.AmoWage = 0;
                    EmployeeBulletin.Cnss.AmoEmployer = 0; 
                }
                TotalEmployerContribution = 0;
                TotalDeductions = 0;
                // The default flat rate is 30. The apprentice contract before a cutoff date uses
                // 17, and the tourism contract uses 0, so the net then equals the gross before
                // rounding.
                double rate = 30;
                //Contact apprentis ouvriers (Comptons 17 %) ETA contact apprentis 
                if (Employee.ContratTypeId == EmployeeContratTypeEnum.SalarieOccasionnelApprentisOuvrierSimple && StartDate < new DateTime(2023, 1, 1))
                {
                    rate = 17;
                }

                //Contact touristique
                else if (Employee.ContratTypeId == EmployeeContratTypeEnum.SalarieOccasionnelTouristique)
                {
                    rate = 0;
                }

                EmployeeBulletin.IncomeTax = Math.Round(GrossSalary * AppHelper.Percent(rate), 2);
                NetSalary = GrossSalary - EmployeeBulletin.IncomeTax;

                #region Cotisations volontaires désauhrisé

                // The whole wage share is the flat income tax; no other deduction is added on this
                // path.
                TotalWageShare = EmployeeBulletin.IncomeTax;

                Round = Math.Ceiling(NetSalary) - NetSalary;
                NetSalary += Round;
                #endregion

                #region Variables
                // Mirrors the Css handling: exactly one row holds IncomeTax, and it is updated or
                // appended.
                VariableViewModel IcomeTaxVariable = VariableList.FirstOrDefault(a => a.IncomeTax != null);

                if (IcomeTaxVariable != null)
                {
                    IcomeTaxVariable.IncomeTax = EmployeeBulletin.IncomeTax;
                }
                else
                {
                    VariableList.Add(new VariableViewModel(EmployeeBulletin.IncomeTax, null, null, null, null, null, null, null));
                }
                lock (VariableList)
                {
                    VariableList = VariableList.OrderByDescending(a => a.SalaryShare).ToList();
                }

                LoadBulletinSummary();
                EndLoading();
                #endregion



            }
            catch (Exception ex)
            {
                Logger.TraceLog(Constant.Project, ex);
                EndLoading();
            }
        }

        private async Task ReloadAddtionalHours()
        {
            await new ReloadAddtionalHoursActivity().ExecuteAsync(this);
        }

        /// <summary>
        /// The annual taxable base is re-taxed on the current tranche, and the difference from tax
        /// already paid is added to this bulletin's income tax.
        /// </summary>
        internal async Task Regulation()
        {
            var itemsNumber = 12;
            // MONTHLY payment doubles the 12 periods to 24. That count multiplies the family
            // deduction below.
            itemsNumber = Employee.PaymentTypeId == PaymentTypeEnum.MONTHLY ? (itemsNumber * 2) : itemsNumber;

            EmployeeBulletin annual = (await AppContext.Current.GetAnnualEmployeeBulletinAsync(Employee.Id, null, null, 12)).FirstOrDefault();
            // With no annual bulletin there is nothing to regularise, and the income tax stays
            // unchanged.
            if (annual == null)
            {
                return;
            }
            annual.TaxableNetSalary += EmployeeBulletin.TaxableNetSalary;

            //Get all tranches
            Tranches = Tranches ?? await AppContext.Current.GetSettingIncomeTaxRateBandsAsync(Employee.SettingProfileId);
            IncomeTaxParams = IncomeTaxParams ?? (await AppContext.Current.GetIncomeTaxParamsAsync(Employee.SettingProfileId)).FirstOrDefault();
            var tranche = IRHelper.GetIcomeTaxTranche(Tranches, annual.TaxableNetSalary);
            if (tranche != null)
            {
                var bounusIdemnityIncludedAmount = VariableList.Where(a => a.SettingIndemnityBonusEmployee != null && a.SettingIndemnityBonusEmployee.SettingIndemnityBonus.IsIrTaxable).Sum(a => a.SettingIndemnityBonusEmployee.Value);
                var incomeTax = ((bounusIdemnityIncludedAmount + annual.TaxableNetSalary) * AppHelper.Percent(tranche.Rate)) - tranche.DeductAmount;
                // Dependants are capped at 6. For example, 3 dependants over 12 periods deduct 36
                // times FamilyAllowanceDeduction.
                incomeTax -= itemsNumber * (Employee.DeductionsNumber <= 6 ? Employee.DeductionsNumber : 6) * IncomeTaxParams.FamilyAllowanceDeduction;
                incomeTax = Math.Round(incomeTax, 2);
                // Only the gap between the recomputed annual tax and the tax already recorded is
                // added. The clamp below stops a large overpayment from producing a negative tax.
                EmployeeBulletin.IncomeTax += (incomeTax - annual.IncomeTax);
                //erase negative Amount
                EmployeeBulletin.IncomeTax = EmployeeBulletin.IncomeTax > 0 ? EmployeeBulletin.IncomeTax : 0;
            }

        }

        private void IndemnityBonusSummary()
        {
            // Indemnity and Bonus sum the SalaryShare of rows by bonus type. SeniorityAmount is
            // folded into Bonus, which is why the permanent gross subtracts it again.
            EmployeeBulletin.Indemnity = VariableList.Where(a => a.SettingIndemnityBonusEmployee != null && a.SettingIndemnityBonusEmployee.SettingIndemnityBonus.Type == IndemnityBonusTypeEnum.INDEMNITY).Sum(a => a.SalaryShare);
            EmployeeBulletin.Bonus = VariableList.Where(a => a.SettingIndemnityBonusEmployee != null && a.SettingIndemnityBonusEmployee.SettingIndemnityBonus.Type == IndemnityBonusTypeEnum.BONUS).Sum(a => a.SalaryShare) + SeniorityAmount;
        }

        private void CalculateCurrentTakenHolidays(bool withExercice = true)
        {
            // Both counters are reset first so repeated calls never accumulate.
            TotalTakenCurrentMonths = TakenCurrentMonths = 0;

            // A positive UnkownHolidays overrides the holiday list and sets both counters to that
            // value.
            if (UnkownHolidays > 0)
            {
                TotalTakenCurrentMonths = TakenCurrentMonths = UnkownHolidays;
            }
            else
            {

                var paidCodes = new[] { HolidayRaisonEnum.Leave, HolidayRaisonEnum.Exceptional };
                foreach (var h in HolidayList)
                {
                    // Half days (morning or afternoon) always count as 0.5. Other types are counted
                    // through the basis and holiday settings.
                    double joursTotaux = h.Type != HolidayTypeEnum.Morning && h.Type != HolidayTypeEnum.Afternoon ? HolidayHelper.CalculateReelHolidys(h.EmployeeBulletinHoliday, CalculationsBasis, SettingBasisHolidays) : 0.5;
                    // Only Leave and Exceptional reasons count as paid days taken; every holiday,
                    // paid or not, adds to the total.
                    if (h.Raison.HasValue && paidCodes.Contains(h.Raison.Value))
                    {
                        this.TakenCurrentMonths += joursTotaux;
                    }
                    TotalTakenCurrentMonths += joursTotaux;
                }
            }

            if (withExercice)
            {
                // The exercise recalculation is started without awaiting, so it can finish after
                // this method returns.
                CalculateExerciceHolidays();
            }
        }

        private async Task CalculateExerciceHolidays()
        {
            // Validated bulletins for the employee are kept. The current bulletin is kept only if
            // it is itself validated, which keeps unsaved figures out of the exercise totals.
            var bulletins = (await AppContext.Current.GetEmployeeBulletinsAsync(employeeId: Employee.Id, validation: true)).Where(a => a.Id != Id || a.IsValidated);

            #region On recupéres les bulletins qui peuvent consommer des jours de congés

            bulletins = bulletins.Where(a => a.StartDate <= StartDate);

            var holidays = await AppContext.Current.GetEmployeeBulletinHolidaysAsync(employeeId: Employee.Id);
            var filteredHolidays = holidays.Where(a => a.End <= EndDate);
            #endregion
            List<EmployeeBulletinHolidayViewModel> vm_holidays = new List<EmployeeBulletinHolidayViewModel>();
            foreach (var h in filteredHolidays)
            {
                vm_holidays.Add(new EmployeeBulletinHolidayViewModel(h));
            }
            // Acquired and Taken are rebuilt from zero on each call.
            EmployeeExerciceHolidays.Acquired = 0;
            EmployeeExerciceHolidays.Taken = 0;
            foreach (var bull in bulletins)
            {
                // The monthly holiday rate falls back from the bulletin's value, to the
                // employee's, then to the calculation basis.
                var j65 = Employee.NumberOfHolidayPeerMounths > 0 ? Employee.NumberOfHolidayPeerMounths : CalculationsBasis.NumberOfHolidayPeerMounths;
                var nbh = bull.NumberOfHolidayPeerMounths > 0 ? bull.NumberOfHolidayPeerMounths : j65;
                // A bulletin's explicit UnkownHolidays wins; otherwise its paid days are computed
                // from the holidays attached to it.
                var unknownHoliday = bull.UnkownHolidays > 0 ? bull.UnkownHolidays : (vm_holidays.Where(a => a.BulletinId == bull.Id)?.CalculatePaidHolidays(CalculationsBasis, SettingBasisHolidays) ?? 0);
                var unknownExcptionalHoliday = bull.UnkownHolidays > 0 ? bull.UnkownHolidays : (vm_holidays.Where(a => a.BulletinId == bull.Id)?.CalculateExceptionalHolidays(CalculationsBasis, SettingBasisHolidays) ?? 0);
                EmployeeExerciceHolidays.Acquired += HolidayHelper.GetHolidaysNumberPeerMounths(Employee.EntryDate, bull.StartDate, nbh, CalculationsBasis.IcreaseActivated);
                EmployeeExerciceHolidays.Taken += unknownHoliday;
            }
        }
        #endregion
        #region CanExecute delegate
        private bool CanRefund(object op)
        {
            // Refund needs editing rights, and is disabled while manual holiday or absence
            // overrides are set.
            return CanEdit && EnableEdit && UnkownHolidays==0 && UnknownAbsence==0;
        }

        private bool CanRefreshHoliday(object op)
        {
            return SelectedHoliday != null && CanEdit;
        }

        private bool CanRefreshHours(object op)
        {
            return SelectedAdditionalHours != null && CanEdit;
        }

        private bool CanComputeBulletin(object op)
        {
            return CanEdit;
        }

        private bool CanSave(object op)
        {
            return HasChanged;
        }
        
        /// <summary>
        /// Each navigation guard requires Navigation, a non-empty target Id, and a target that
        /// differs from this bulletin. This disables a button that would stay on the current
        /// bulletin.
        /// </summary>
        private bool CanPrevious(object op)
        {
            return Navigation != null && Navigation.First != Guid.Empty && Navigation.First != Id;
        }

        private bool CanNext(object op)
        {
            return Navigation != null && Navigation.Previous != Guid.Empty && Navigation.Previous != Id;
        }

        private bool CanLast(object op)
        {
            return Navigation != null && Navigation.Next != Guid.Empty && Navigation.Next != Id;
        }

        private bool CanFirst(object op)
        {
            return Navigation != null && Navigation.Last != Guid.Empty && Navigation.Last != Id;
        }

        private bool CanDelete(object op)
        {
            // Validated bulletins cannot be deleted.
            return EnableEdit && !IsValidated;
        }

        private void Mail(object a)
        {
            // The send is started without awaiting, so the command returns immediately.
            SendAsync();
        }

        private bool CanMail(object a)
        {
            return !string.IsNullOrEmpty(Employee.Email);
        }

        private bool HasModifications(object op)
        {
            return CanEdit;
        }

        #region Events

        /// <summary>
        /// Hour changes also refresh the holiday counters, including the exercise totals, and flag
        /// the bulletin for saving.
        /// </summary>
        private void OnAdditionHoursSelectionHasChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            CalculateCurrentTakenHolidays();
            HasChanged = true;
        }

        private void OnVmHolidayCreated(EmployeeBulletinHolidayViewModel a)
        {
            // New holiday rows are restricted to the bulletin period, and any later property
            // change on them triggers a full holiday recount.
            a.DisplayDateStart = StartDate;
            a.DisplayDateEnd = EndDate;
            a.PropertyChanged += (sender, e) =>
            {
                CalculateCurrentTakenHolidays();
            };
        }

        #endregion
        #endregion
    }
}
