/*
 * A day-based version of the tax breakdown that fills model.DetailsItems with the same kind of
 * rows but measures the year in days. It prorates by workedDays, the sum of the CNSS day counts of
 * the earlier bulletins plus this one, over itemsNumber, which is 12 times DaysPerMonths. Earlier
 * bulletins count only when their contract type matches this one or is unset. The abatement rate
 * can come from pro-rate bands through IRHelper. The family deduction is multiplied by the number
 * of distinct periods, not by days. The IR row only shows model.IncomeTax.
 */
using MiteNia.Common.workflow;
using MiteNia.Paie.Service.Data;
using MiteNia.Paie.Service.Data.Enum;
using MiteNia.WPF.Paie.Helper;
using MiteNia.WPF.Paie.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace MiteNia.WPF.Paie.ViewModel.Activities
{
    class DetailsActivityDays : MiteNia.Common.workflow.IActivity<MiteNia.WPF.Paie.ViewModel.EmployeeBulletinViewModel>
    {
        ///<inheritdoc/>
        public async Task<bool> ExecuteAsync(EmployeeBulletinViewModel model)
        {
            model.DetailsItems = new List<DetailsItem>();

            model.Tranches = model.Tranches == null ? await AppContext.Current.GetSettingIncomeTaxRateBandsAsync(model.Employee.SettingProfileId) : model.Tranches;

            // Fetched again on every run, unlike the tranches, which are reused once loaded.
            model.SettingProRateBands = await AppContext.Current.GetSettingProRateBandsAsync(model.Employee.SettingProfileId);

            var monthsCeilingFreshDeduction = model.CeilingFreshDeduction;
            // With 26 days per month, the year has 312 days.
            var itemsNumber = 12d * model.CalculationsBasis.DaysPerMonths;

            var bList = (await AppContext.Current.GetEmployeeBulletinsAsync(employeeId: model.EmployeeId))?.Where(a => a.Id != model.Id && a.StartDate < model.StartDate && (a.ContratTypeId == model.ContratTypeId || !a.ContratTypeId.HasValue))?.ToList();

            // Counts distinct earlier periods plus the current one: bulletins in periods 1, 1 and
            // 2 give 2 + 1 = 3.
            int bNumber = bList.GroupBy(a => a.PeriodId).Count() + 1;

            // When Order is above 1, the count is reduced by one because an earlier bulletin of
            // the same period is taken to be already grouped in bList.
            if ((model.Employee.PaymentTypeId == PaymentTypeEnum.DAILY) && model.EmployeeBulletin.Order > 1)
            {
                bNumber--;
            }
            // Worked days drive all the proration below; 156 of 312 days means a factor of 0.5.
            double workedDays = bList.Sum(a => a.Cnss.NumberOfDays) + model.Cnss.NumberOfDays;

            double annualTaxableSalary = (bList?.Sum(a => a.TaxableGrossSalary) ?? 0) + model.TaxableGrossSalary;

            model.DetailsItems.Add(new DetailsItem() { Name = "BRUT IMPOSABLE", Monthly = model.TaxableGrossSalary, Annual = annualTaxableSalary });

            //Frais professionnel
            model.DetailsItems.Add(new DetailsItem());
            double professionalAbat = model.Employee.ProfessionalAbatementFee;
            // Only bulletins starting after the cutoff in this condition take their rate from the
            // bands; earlier ones keep the employee's own rate.
            if (model.StartDate > new DateTime(2022, 12, 30))
            {
                professionalAbat = IRHelper.GetProFeesRate(model.SettingProRateBands, model.Employee.RegimeId, professionalAbat, annualTaxableSalary, workedDays / itemsNumber);
            }

            // A zero rate, from either source, falls back to 20 before it is turned into a
            // fraction.
            if (professionalAbat == 0)
            {
                professionalAbat = 20;
            }

            // Example: a ceiling of 600000 with 156 of 312 days gives 300000.
            monthsCeilingFreshDeduction = (workedDays * monthsCeilingFreshDeduction) / itemsNumber;

            double annualProfessionalAbatementFee = (annualTaxableSalary) * AppHelper.Percent(professionalAbat);
            annualProfessionalAbatementFee = annualProfessionalAbatementFee > monthsCeilingFreshDeduction ? monthsCeilingFreshDeduction : annualProfessionalAbatementFee;

            //Abb pour Frais pro
            model.DetailsItems.Add(new DetailsItem() { Name = "Abb pour Frais pro", Monthly = model.ProfessionalAbatementFee, Annual = annualProfessionalAbatementFee });

            //Retenues sociale
            double annualSocialDeduction = bList.Sum(a => a.SocialOrganization) + model.SocialOrganization;

            //Retenues sociale
            model.DetailsItems.Add(new DetailsItem() { Name = "Retenues sociale", Monthly = model.SocialOrganization, Annual = annualSocialDeduction });


            model.DetailsItems.Add(new DetailsItem());
            double annualTaxableNetSalay = bList.Sum(a => a.TaxableNetSalary) + model.TaxableNetSalary;


            // Annualizes the year-to-date net by days: 900000 over 156 of 312 days gives 1800000,
            // which selects the band. The band's deduct amount is later scaled by the same day
            // fraction.
            double annualSalaryTranche = ((itemsNumber * annualTaxableNetSalay) / workedDays);
            var tranche = IRHelper.GetIcomeTaxTranche(model.Tranches, annualSalaryTranche);

            //NET IMPOSABLE
            model.DetailsItems.Add(new DetailsItem() { Name = "NET IMPOSABLE", Monthly = model.TaxableNetSalary, Annual = annualTaxableNetSalay });

            // Jours travaillés
            model.DetailsItems.Add(new DetailsItem() { Name = "Jours travaillés", Annual = workedDays });

            //Taux appliqué
            model.DetailsItems.Add(new DetailsItem() { Name = "Taux appliqué", Annual = tranche.Rate });

            //A déduire
            model.DetailsItems.Add(new DetailsItem() { Name = "A déduire", Annual = tranche.DeductAmount * workedDays / itemsNumber });

            // Sums the tax already charged on the earlier bulletins that passed the contract
            // filter.
            var cumulAnterieur = bList.Sum(a => a.IncomeTax);
            //Cumul antérieur
            model.DetailsItems.Add(new DetailsItem() { Name = "Cumul antérieur", Annual = cumulAnterieur });


            // At most six deductions count: with 2 deductions, an amount of 1000 and a bNumber of
            // 3, the row shows 6000.
            var familyAllowanceDeduction = ((model.Employee.DeductionsNumber <= 6 ? model.Employee.DeductionsNumber : 6) * model.FamilyAllowanceDeduction * bNumber);

            //Déduction familiale
            model.DetailsItems.Add(new DetailsItem() { Name = "Déduction familiale", Annual = familyAllowanceDeduction });

            model.DetailsItems.Add(new DetailsItem());

            //IR
            model.DetailsItems.Add(new DetailsItem() { Name = "IR", Annual = model.IncomeTax });

            return true;
        }
    }
}
