/*
 * Fills model.DetailsItems with the rows of an income-tax breakdown for one bulletin. The rows are
 * for display, not for computing the tax: the final IR row only copies model.IncomeTax. The method
 * loads the rate bands only while model.Tranches is still null. It then fetches the employee's
 * other, earlier bulletins and adds their totals to the current values to get year-to-date
 * figures. bNumber, derived from the period, and itemsNumber, the slots per year, form a ratio
 * that prorates the deduction ceiling and annualizes the net for the band lookup. The family
 * deduction counts at most six deductions, and rows created without a name act as blank
 * separators.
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
    class DetailsActivity : MiteNia.Common.workflow.IActivity<MiteNia.WPF.Paie.ViewModel.EmployeeBulletinViewModel>
    {
        ///<inheritdoc/>
        public async Task<bool> ExecuteAsync(EmployeeBulletinViewModel model)
        {
            // A new list replaces the old one on each run, so running again does not duplicate
            // rows.
            model.DetailsItems = new List<DetailsItem>();

            model.Tranches = model.Tranches == null ? await AppContext.Current.GetSettingIncomeTaxRateBandsAsync(model.Employee.SettingProfileId) : model.Tranches;

            var monthsCeilingFreshDeduction = model.IncomeTaxParams.CeilingFreshDeduction;
            int itemsNumber = 12;
            // Daily pay doubles the slots per year to 24, matching the doubled count used for
            // bNumber below.
            itemsNumber = model.Employee.PaymentTypeId == PaymentTypeEnum.DAILY ? (itemsNumber * 2) : itemsNumber;

            // Excludes the current bulletin by Id and keeps only earlier start dates, so the
            // current bulletin's own amounts are added exactly once, explicitly, below.
            var bList = (await AppContext.Current.GetEmployeeBulletinsAsync(employeeId: model.EmployeeId))?.Where(a => a.Id != model.Id && a.StartDate < model.StartDate)?.ToList();

            int bNumber = (int)model.Period.Months;

            if (model.Employee.PaymentTypeId == PaymentTypeEnum.DAILY)
            {
                // Example: Period.Months 3 and Order 2 give (3-1)*2+2 = 6 of 24 slots; a null
                // Order counts as 0.
                bNumber = ((bNumber - 1) * 2) + model.EmployeeBulletin.Order.GetValueOrDefault();
            }

            double annualTaxableSalary = (bList?.Sum(a => a.TaxableGrossSalary) ?? 0) + model.TaxableGrossSalary;

            model.DetailsItems.Add(new DetailsItem() { Name = "BRUT IMPOSABLE", Monthly = model.TaxableGrossSalary, Annual = annualTaxableSalary });

            //Frais professionnel
            model.DetailsItems.Add(new DetailsItem());

            // Prorates the yearly ceiling: 3 of 12 slots with a ceiling of 600000 gives 150000.
            monthsCeilingFreshDeduction = (bNumber * monthsCeilingFreshDeduction) / itemsNumber;

            double annualProfessionalAbatementFee = (annualTaxableSalary) * AppHelper.Percent(model.Employee.ProfessionalAbatementFee);
            // The cumulative abatement is the employee's percentage of year-to-date gross, capped
            // at that prorated ceiling.
            annualProfessionalAbatementFee = annualProfessionalAbatementFee > monthsCeilingFreshDeduction ? monthsCeilingFreshDeduction : annualProfessionalAbatementFee;

            //Abb pour Frais pro
            model.DetailsItems.Add(new DetailsItem() { Name = "Abb pour Frais pro", Monthly = model.ProfessionalAbatementFee, Annual = annualProfessionalAbatementFee });

            //Retenues sociale
            model.DetailsItems.Add(new DetailsItem() { Name = "Retenues sociale", Monthly = model.SocialOrganization, Annual = bList.Sum(a => a.SocialOrganization) + model.SocialOrganization });


            model.DetailsItems.Add(new DetailsItem());

            double annualTaxableNetSalay = bList.Sum(a => a.TaxableNetSalary) + model.TaxableNetSalary;

            //NET IMPOSABLE
            model.DetailsItems.Add(new DetailsItem() { Name = "NET IMPOSABLE", Monthly = model.TaxableNetSalary, Annual = annualTaxableNetSalay });



            // Annualizes the year-to-date net to pick a band: 900000 over 3 of 12 slots gives
            // 12*900000/3 = 3600000.
            double annualSalaryTranche = ((itemsNumber * annualTaxableNetSalay) / bNumber);
            var tranche = IRHelper.GetIcomeTaxTranche(model.Tranches, annualSalaryTranche);

            //Taux appliqué
            model.DetailsItems.Add(new DetailsItem() { Name = "Taux appliqué", Annual = tranche.Rate });

            //A déduire
            model.DetailsItems.Add(new DetailsItem() { Name = "A déduire", Annual = tranche.DeductAmount });

            //Cumul antérieur
            model.DetailsItems.Add(new DetailsItem() { Name = "Cumul antérieur", Annual = bList.Sum(a => a.IncomeTax) });

            //Déduction familial
            model.DetailsItems.Add(new DetailsItem() { Name = "Déduction familial", Annual = ((model.Employee.DeductionsNumber <= 6 ? model.Employee.DeductionsNumber : 6) * model.FamilyAllowanceDeduction * bNumber) });


            model.DetailsItems.Add(new DetailsItem());

            //IR
            model.DetailsItems.Add(new DetailsItem() { Name = "IR", Annual = model.IncomeTax });

            // Always reports success; a failure in one of the awaited calls surfaces as an
            // exception in the returned task instead.
            return true;
        }
    }
}
