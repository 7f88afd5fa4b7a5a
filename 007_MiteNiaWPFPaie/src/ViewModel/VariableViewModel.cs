/*
 * Represents one line of a pay-slip variable grid, wrapping exactly one kind of source. The source
 * is an indemnity or bonus setting, a social-organization setting, additional hours, or computed
 * amounts such as income tax, CNSS, AMO, CSS, seniority or home-loan interest. Each constructor
 * fills one kind of source and sets whether the row is editable and can be toggled. Designation,
 * SalaryShare and EmployerContribution then pick the first populated source in a fixed order to
 * produce a uniform label and amounts, and setters write back to that same source.
 */
using MiteNia.Common.WPF;
using MiteNia.Paie.Service.Data;
using MiteNia.WPF.Paie.Helper;
using System;

namespace MiteNia.WPF.Paie.ViewModel
{
    /// <summary>
    /// The debugger shows each row as its label followed by its employee share.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("{Designation} {SalaryShare}")]
    public class VariableViewModel : ViewModelBase
    {
        private bool _canActivate;

        public SettingIndemnityBonusEmployee SettingIndemnityBonusEmployee { get; set; }
        public SettingSocialOrganizationEmployee SettingSocialOrganizationEmployee { get; set; }
        public AdditionalHours AdditionalHours { get; set; }
        public double HourAmout { get; set; }
        public double? Seniority { get; set; }
        public double? Css { get; set; }
        public double? IncomeTax { get; set; }
        public double? Cnss { get; set; }
        public double? CnssEmployerContribution { get; set; }
        public double? Amo { get; set; }
        public double? AmoEmployerContribution { get; set; }
        public double? HomeLoan { get; set; }

        /// <summary>
        /// Only the indemnity/bonus constructor leaves this false, so only those rows are editable.
        /// </summary>
        public bool IsReadOnly { get; set; }

        /// <summary>
        /// Only social-organization rows get true, matching IsActivated, which can only toggle
        /// those rows.
        /// </summary>
        public bool CanActivate { get { return _canActivate; } set { _canActivate = value; RaisePropertyChanged(nameof(CanActivate), false); } }
        public string Designation
        {
            get
            {
                // The first populated source wins. The amount-only constructor can fill several
                // values; then Cnss or CnssEmployerContribution gives the CNSS label, and so on.
                if (SettingIndemnityBonusEmployee != null)
                    return SettingIndemnityBonusEmployee?.SettingIndemnityBonus?.Designation;
                else if (SettingSocialOrganizationEmployee != null)
                    return SettingSocialOrganizationEmployee?.SettingSocialOrganization?.Designation;
                else if (AdditionalHours != null)
                    return AdditionalHours?.Type?.Designation;
                else if (IncomeTax.HasValue)
                    return "Impôt sur le revenu (IR)";
                else if (HomeLoan.HasValue)
                    return "Intérêt sur logement principal";
                else if (Cnss.HasValue || CnssEmployerContribution.HasValue)
                    return "Caisse nationale de sécurité sociale(C.N.S.S)";
                else if (Seniority.HasValue)
                    return "Prime d’ancienneté";
                else if (Amo.HasValue || AmoEmployerContribution.HasValue)
                    return "A.M.O";
                else if (Css.HasValue)
                    return "C.S.S";
                else
                    return string.Empty;
            }
            // The label is always derived from the source, so assignments have no effect.
            set
            {

            }
        }
        public double SalaryShare
        {
            get
            {
                // Picks the employee amount from the first populated source. A row built with only
                // CnssEmployerContribution gets the CNSS label but reads 0 here unless a later
                // value is set, because only Cnss is checked.
                if (SettingIndemnityBonusEmployee != null)
                {
                    return SettingIndemnityBonusEmployee.Value;
                }
                else if (SettingSocialOrganizationEmployee != null)
                {
                    return SettingSocialOrganizationEmployee.SalaryShare;
                }
                else if (AdditionalHours != null)
                {
                    // Hours times the hourly amount, increased by the type's rate. For example, 10
                    // hours at 50 with Percent(Rate) = 0.25 gives 10 × 50 × 1.25 = 625.
                    return AdditionalHours.Number * HourAmout * (1 + AppHelper.Percent(AdditionalHours.Type.Rate));
                }
                else if (IncomeTax.HasValue)
                {
                    return IncomeTax.Value;
                }
                else if (HomeLoan.HasValue)
                {
                    return HomeLoan.Value;
                }
                else if (Cnss.HasValue)
                {
                    return Cnss.Value;
                }
                else if (Seniority.HasValue)
                {
                    return Seniority.Value;
                }
                else if (Amo.HasValue)
                {
                    return Amo.Value;
                }
                else if (Css.HasValue)
                {
                    return Css.Value;
                }
                else
                    return 0;
            }
            set
            {
                // The setter checks HomeLoan before AdditionalHours, unlike the getter. This only
                // matters when both are present.
                if (SettingIndemnityBonusEmployee != null)
                {
                    SettingIndemnityBonusEmployee.Value = value;
                }

                else if (SettingSocialOrganizationEmployee != null)
                {
                    SettingSocialOrganizationEmployee.SalaryShare = value;
                }
                else if (HomeLoan.HasValue)
                {
                    HomeLoan = value;
                }
                else if (AdditionalHours != null)
                {
                    // For hour rows the entered value becomes the number of hours, not the amount.
                    // Setting 8 with the figures above then reads back as 8 × 50 × 1.25 = 500.
                    AdditionalHours.Number = value;
                }
                else if (Cnss.HasValue || CnssEmployerContribution.HasValue)
                {
                    Cnss = value;
                }
                else if (Seniority.HasValue)
                {
                    Seniority = value;
                }
                else if (Amo.HasValue || AmoEmployerContribution.HasValue)
                {
                    Amo = value;
                }
                else if (Css.HasValue)
                {
                    Css = value;
                }
                // Raised even when no source matched and nothing was stored.
                RaisePropertyChanged(nameof(SalaryShare), false);
            }
        }

        public double EmployerContribution
        {
            get
            {
                // Only social-organization, CNSS and AMO rows have an employer share; all others
                // read 0.
                if (SettingSocialOrganizationEmployee != null)
                    return SettingSocialOrganizationEmployee.EmployerContribution;
                else if (CnssEmployerContribution.HasValue)
                    return CnssEmployerContribution.Value;
                else if (AmoEmployerContribution.HasValue)
                    return AmoEmployerContribution.Value;
                else
                    return 0;
            }
            set
            {
                if (SettingSocialOrganizationEmployee != null)
                    SettingSocialOrganizationEmployee.EmployerContribution = value;
                else if (CnssEmployerContribution.HasValue || Cnss.HasValue)
                    CnssEmployerContribution = value;
                else if (AmoEmployerContribution.HasValue || Amo.HasValue)
                    AmoEmployerContribution = value;
                RaisePropertyChanged(nameof(EmployerContribution), false);
            }
        }
        public bool IsActivated
        {
            get
            {
                // Rows that are not social-organization rows always count as active, and setting
                // them does nothing.
                if (SettingSocialOrganizationEmployee != null)
                    return SettingSocialOrganizationEmployee.IsActivated;
                else
                    return true;
            }
            set
            {
                if (SettingSocialOrganizationEmployee != null)
                    SettingSocialOrganizationEmployee.IsActivated = value;
            }
        }
        public VariableViewModel(SettingIndemnityBonusEmployee sibe)
        {
            SettingIndemnityBonusEmployee = sibe;
        }
        public VariableViewModel(SettingSocialOrganizationEmployee ssoe)
        {
            SettingSocialOrganizationEmployee = ssoe;
            // Social-organization rows are shown read-only but can be switched on or off.
            IsReadOnly = true;
            CanActivate = true;
        }
        public VariableViewModel(AdditionalHours ah, double hourAmount)
        {
            AdditionalHours = ah;
            this.HourAmout = hourAmount;
            IsReadOnly = true;
            CanActivate = false;
        }

        /// <summary>
        /// All arguments are optional. For example, VariableViewModel(cnss: 120,
        /// cnssEmployerContribution: 250) yields the CNSS row with share 120 and employer
        /// contribution 250.
        /// </summary>
        public VariableViewModel(double? incomeTax = null,
            double? cnss = null, double? cnssEmployerContribution = null,
            double? seniority = null, double? amo = null,
            double? amoEmployerContribution = null, double? homeLoan = null, double? css = null)
        {
            IncomeTax = incomeTax;
            Cnss = cnss;
            Seniority = seniority;
            CnssEmployerContribution = cnssEmployerContribution;
            Amo = amo;
            AmoEmployerContribution = amoEmployerContribution;
            HomeLoan = homeLoan;
            IsReadOnly = true;
            CanActivate = false;
            Css = css;
        }
    }
}
