/*
 * Builds the payroll variable rows in VariableList for the current employee bulletin. Income tax
 * always comes first. Only employees that AppHelper.IsIntern accepts also get CNSS and AMO shares,
 * seniority, optional home loan and CSS, then indemnity/bonus and social-organization rows. For
 * each of those two settings lists, the employee's saved rows are added first, then a zero-valued
 * row for each configured setting that has no saved row yet.
 */
using MiteNia.Common.Log;
using MiteNia.Common.WPF;
using System;
using System.Linq;
using SMPaie = MiteNia.Paie.Service.Data;
using System.Collections.Generic;
using System.Collections.Concurrent;
using MiteNia.WPF.Paie.Helper;
using Microsoft.Reporting.WinForms;
using MiteNia.WPF.Paie.Properties;
using System.Windows.Forms;
using System.Threading.Tasks;

namespace MiteNia.WPF.Paie.ViewModel
{
    public partial class EmployeeBulletinViewModel : ViewModelBase
    {
        public async Task LoadVariablesAsync()
        {
            try
            {
                // Clearing first lets the method be called again without duplicating rows from an
                // earlier load.
                VariableList.Clear();
                VariableList.Add(new VariableViewModel(EmployeeBulletin.IncomeTax));
                if (AppHelper.IsIntern(Employee))
                {
                    IndeminityBounusList = await AppContext.Current.GetSettingIndemnityBonussAsync();
                    SocialOrganizationsList = await AppContext.Current.GetSettingSocialOrganizationsAsync();
                    var socialOrganizationEmployees = await AppContext.Current.GetSettingSocialOrganizationEmployeesAsync(Id);
                    var indemnityBounusEmployees = await AppContext.Current.GetSettingIndemnityBonusEmployeesAsync(Id);
                    if (EmployeeBulletin.Cnss != null)
                    {
                        // The CNSS record is split into the employee's wage share and the employer
                        // contribution, both computed by CalculationHelper.
                        VariableList.Add(new VariableViewModel(cnss: CalculationHelper.WageShare(EmployeeBulletin.Cnss),
                                cnssEmployerContribution: CalculationHelper.EmployerContribution(EmployeeBulletin.Cnss)));
                        // The employer side of AMO sums two amounts, so AmoEmployer 100 and
                        // AmoSolidarity 20 show as 120.
                        VariableList.Add(new VariableViewModel(amo: EmployeeBulletin.Cnss.AmoWage, amoEmployerContribution: EmployeeBulletin.Cnss.AmoEmployer + EmployeeBulletin.Cnss.AmoSolidarity));
                    }
                    VariableList.Add(new VariableViewModel(seniority: EmployeeBulletin.SeniorityAmount));
                    // Only a positive home loan gets a row; zero or negative amounts are left out.
                    if (HomeLoan > 0)
                    {
                        VariableList.Add(new VariableViewModel(homeLoan: HomeLoan));
                    }
                    if (Css > 0)
                    {
                        VariableList.Add(new VariableViewModel(css: Css));
                    }
                    VariableList.AddRange(indemnityBounusEmployees.ConvertAll(a => new VariableViewModel(a)));
                    // This query is deferred, so each Contains call below re-reads VariableList,
                    // including placeholders already added in the loop. A setting Id that appears
                    // twice in the settings list therefore gets only one placeholder.
                    var intexingIndemnityBounusEmployees = VariableList.Where(v => v.SettingIndemnityBonusEmployee != null).Select(a => a.SettingIndemnityBonusEmployee.IndemnityBonusId);
                    if (IndeminityBounusList != null && IndeminityBounusList.Count > 0)
                    {
                        foreach (var indemnityBounu in IndeminityBounusList)
                        {
                            if (!intexingIndemnityBounusEmployees.Contains(indemnityBounu.Id))
                            {
                                // A placeholder with Value 0 lets an unassigned indemnity or bonus
                                // still appear for editing.
                                VariableList.Add(new VariableViewModel(new SMPaie.SettingIndemnityBonusEmployee
                                {
                                    IndemnityBonusId = indemnityBounu.Id,
                                    SettingIndemnityBonus = indemnityBounu,
                                    Value = 0
                                }));
                            }
                        }
                    }

                    VariableList.AddRange(socialOrganizationEmployees.ConvertAll(o => new VariableViewModel(o)));
                    // This is deferred like the bonus query, so social-organization placeholders
                    // added in the loop are also counted.
                    var intexingsocialOrganizationEmployees = VariableList.Where(v => v.SettingSocialOrganizationEmployee != null).Select(a => a.SettingSocialOrganizationEmployee.SocialOrganizationId);
                    if (SocialOrganizationsList != null && SocialOrganizationsList.Any())
                    {
                        foreach (var socialOrganization in SocialOrganizationsList)
                        {
                            if (!intexingsocialOrganizationEmployees.Contains(socialOrganization.Id))
                            {
                                VariableList.Add(new VariableViewModel(new SMPaie.SettingSocialOrganizationEmployee
                                {
                                    SocialOrganizationId = socialOrganization.Id,
                                    SettingSocialOrganization = socialOrganization,
                                    SalaryShare = 0
                                }));
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown, so the awaiting caller completes
                // normally and VariableList keeps whatever rows were added before the failure.
                Logger.TraceLog(Constant.Project, ex);
            }
        }
    }
}
