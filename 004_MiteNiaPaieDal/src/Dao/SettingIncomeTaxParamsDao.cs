/*
 * Income-tax parameters for one profile. It holds the fine and delay values, the deposit day, the
 * ceiling and family-allowance deductions, thirteen accounting account codes, and the CSS start
 * and rate. All are settable values with no validation.
 */
using System;

namespace MiteNia.Paie.Dal.Dao
{
    public class SettingIncomeTaxParamsDao
    {
        public Guid Id { get; set; }
        public Guid ProfileId { get; set; }
        public double Fine { get; set; }
        public double FirstDelay { get; set; }
        public double SecondDelay { get; set; }
        public int DepositDay { get; set; }
        public double CeilingFreshDeduction { get; set; }
        public double FamilyAllowanceDeduction { get; set; }
        public string IncomeTaxAccount { get; set; }
        public string CssAccount { get; set; }
        public string GrossSalaryAccount { get; set; }
        public string RoundedOffAccount { get; set; }
        public string RoundedGainAccount { get; set; }
        public string NetSalaryAccount { get; set; }
        public string AdditionalHoursAccount { get; set; }
        public string IndemnityAccount { get; set; }
        public string DomageAccount { get; set; }
        public string HolidayAccount { get; set; }
        public string AdvanceAccount{ get; set; }
        public string NoticeAccount { get; set; }
        public string SeniorityAccount { get; set; }
        /// <summary>
        /// CssStart and CssRate are kept as two separate doubles next to the account codes.
        /// </summary>
        public double CssStart { get; set; }
        public double CssRate { get; set; }
    }
}
