/*
 * Null-tolerant CNSS subtotals: employer benefits with allowances and training, and salary
 * benefits, both leaving out job-loss taxes; null gives 0.
 */
namespace MiteNia.WPF.Paie.Helper {
    internal static class CnssExtensions {
        internal static double EmployerPart(this MiteNia.Paie.Service.Data.BulletinCnss cnss) => cnss == null ? 0 : cnss.LongTermEmployeeBenefit + cnss.ShortTermEmployeeBenefit + cnss.FamilyAllowances + cnss.ProfessionalTraining;

        internal static double SalaryPart(this MiteNia.Paie.Service.Data.BulletinCnss cnss) => cnss == null ? 0 : cnss.LongTermSalaryBenefit + cnss.ShortTermSalaryBenefit;
    }
}
