/*
 * Every report table is built the same way. CreateDataTable adds one row per item, Fill copies the
 * simple properties of the item and of the current company into that row, and the caller's extra
 * callback adds values repeated on every row. Columns are never declared up front: Fill and Set
 * add each one the first time a row needs it, so a table's shape follows its data. The public
 * methods differ only in the table name or typed table, the items and the shared values they pass.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Threading.Tasks;
using MiteNia.Paie.Service.Data;
using MiteNia.Paie.Service.Data.Enum;
using MiteNia.WPF.Paie.Model;
using MiteNia.WPF.Paie.ViewModel;
using static MiteNia.WPF.Paie.Reporting.Data.BulletinReport;

namespace MiteNia.WPF.Paie.Helper
{
    /// <summary>
    /// Builds the tables the printed states read: one row per item, one column per simple
    /// property (an object's properties are prefixed with its name, e.g. Company_Name), and the
    /// company of the open folder on every row.
    /// </summary>
    internal static class ReportHelper
    {
        #region generic methods
        /// <summary>
        /// Writes the simple properties of item (text, numbers, dates, Guid, enums as their name)
        /// into row, adding the columns the table lacks.
        /// </summary>
        private static void Fill(DataRow row, string prefix, object item)
        {
            // A null item adds no columns and leaves its cells empty.
            if (item == null)
                return;
            foreach (PropertyInfo prop in item.GetType().GetProperties())
            {
                // Indexers and write-only properties cannot be read without arguments, so they are
                // skipped.
                if (prop.GetIndexParameters().Length > 0 || !prop.CanRead)
                    continue;
                Type type = Nullable.GetUnderlyingType(prop.PropertyType) ?? prop.PropertyType;
                // Nested objects and collections are skipped, e.g. a property of a class type adds
                // nothing; callers Fill such objects again under their own prefix.
                if (!(type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(DateTime) || type == typeof(decimal) || type == typeof(Guid)))
                    continue;
                string name = prefix + prop.Name;
                if (!row.Table.Columns.Contains(name))
                    row.Table.Columns.Add(name, type.IsEnum ? typeof(string) : type);
                object value = prop.GetValue(item);
                // Null values become DBNull; an enum value is stored as its name.
                row[name] = value == null ? DBNull.Value : (type.IsEnum ? value.ToString() : value);
            }
        }

        /// <summary>
        /// Sets one value on row, adding its column when missing.
        /// </summary>
        private static void Set(DataRow row, string name, object value)
        {
            if (!row.Table.Columns.Contains(name))
                row.Table.Columns.Add(name, value?.GetType() ?? typeof(string));
            row[name] = value ?? DBNull.Value;
        }

        /// <summary>
        /// One row per item; extra adds the values shared by every row.
        /// </summary>
        private static T CreateDataTable<T>(T table, IEnumerable<object> items, Action<DataRow> extra = null) where T : DataTable
        {
            // With null or empty items, the table comes back with no rows and no columns at all.
            foreach (object item in items ?? new object[0])
            {
                DataRow row = table.NewRow();
                table.Rows.Add(row);
                Fill(row, "", item);
                // Without a current context or company, no Company_ columns are added.
                Fill(row, "Company_", AppContext.Current?.Company);
                // Extra runs last, so a value it sets under a column name that is already filled
                // replaces that value.
                extra?.Invoke(row);
            }
            return table;
        }
        #endregion

        internal static DataTable GetPayeStateData(List<EmployeeBulletinViewModel> items, string departement, string contract, CompanyExercicePeriodViewModel period)
        {
            return CreateDataTable(new DataTable("PayeState"), items, row =>
            {
                Set(row, "Departement", departement);
                Set(row, "Contract", contract);
                Fill(row, "Period_", period);
            });
        }

        internal static Task<CnssPaymentSlipDataTable> GetCnssPaymentSlipData(List<ReportCnssModel> items, MonthsEnum months, bool amo = false)
        {
            // Task.FromResult means the table is built synchronously and returned as a completed
            // task.
            return Task.FromResult(CreateDataTable(new CnssPaymentSlipDataTable(), items, row =>
            {
                Set(row, "Months", months.ToString());
                Set(row, "IsAmo", amo);
            }));
        }

        internal static Task<DataTable> GetCnssDeclarationsSlipData(List<ReportCnssModel> items, MonthsEnum months)
        {
            return Task.FromResult(CreateDataTable(new DataTable("CnssDeclarationsSlip"), items, row => Set(row, "Months", months.ToString())));
        }

        internal static DataTable GetOrganizationStateData(List<OrganisationsState> items, DateTime from, DateTime to)
        {
            return CreateDataTable(new DataTable("OrganizationState"), items, row =>
            {
                Set(row, "From", from);
                Set(row, "To", to);
            });
        }

        internal static DataTable GetPaymentStateData(List<BulletinPaymentViewModel> items, MonthsEnum months, PaymentMethod method)
        {
            return CreateDataTable(new DataTable("PaymentState"), items, row =>
            {
                Set(row, "Months", months.ToString());
                Fill(row, "PaymentMethod_", method);
            });
        }

        internal static DataTable GetJournalData(List<AccountJournal> items, string title)
        {
            return CreateDataTable(new DataTable("AccountJournal"), items, row => Set(row, "Title", title));
        }

        internal static DataTable GetPayRollData(List<PayRollItem> items, MonthsEnum months)
        {
            return CreateDataTable(new DataTable("PayRoll"), items, row => Set(row, "Months", months.ToString()));
        }

        internal static Task<DataTable> GetPayrollJournalData(IList<EmployeeBulletin> items, string periodText, Guid? periodId)
        {
            return Task.FromResult(CreateDataTable(new DataTable("PayrollJournal"), items, row =>
            {
                Set(row, "PeriodText", periodText);
                Set(row, "PeriodId", periodId);
            }));
        }

        internal static DataTable GetCertificateData(EmployeeViewModel employee, bool isSalary)
        {
            // There is always one row, even when employee is null; that row then holds only the
            // company columns and IsSalary.
            return CreateDataTable(new DataTable("Certificate"), new object[] { employee?.Employee }, row => Set(row, "IsSalary", isSalary));
        }

        internal static Task<DataTable> GetAccountBalanceData(AccountBalanceViewModel accountBalance, EmployeeBulletinViewModel bulletin)
        {
            return Task.FromResult(CreateDataTable(new DataTable("AccountBalance"), new object[] { accountBalance }, row =>
            {
                Fill(row, "Employee_", bulletin?.Employee);
                // A null bulletin adds no Employee_ or Bulletin_ columns.
                Fill(row, "Bulletin_", bulletin?.EmployeeBulletin);
            }));
        }

        /// <summary>
        /// One row per payslip line, with the payslip, its year-to-date totals, the employee and,
        /// when asked, the leave balance.
        /// </summary>
        internal static Task<DataTable> GetBulletinData(List<RapportBulletinDetail> items, bool showHolidayState)
        {
            DataTable table = new DataTable("Bulletin");
            // All payslips share this one table. Each payslip's Details lines become rows
            // repeating that payslip's bulletin, year-to-date and employee columns, e.g. payslips
            // of 10 and 12 lines give 22 rows.
            foreach (RapportBulletinDetail item in items ?? new List<RapportBulletinDetail>())
            {
                CreateDataTable(table, item.Details, row =>
                {
                    Fill(row, "Bulletin_", item.Bulletin);
                    Fill(row, "Annual_", item.Annual);
                    Fill(row, "Employee_", item.Employee);
                    if (showHolidayState)
                        Fill(row, "Holidays_", item.Holidays);
                });
            }
            return Task.FromResult(table);
        }

        internal static DataTable GetSimulationData(EmployeeViewModel employee)
        {
            // The row holds the employee's properties unprefixed and the view model's own simple
            // properties under Simulation_.
            return CreateDataTable(new DataTable("Simulation"), new object[] { employee?.Employee }, row => Fill(row, "Simulation_", employee));
        }

        internal static DataTable GetHolidaysStateData(List<EmployeeExerciceHolidayViewModel> items)
        {
            return CreateDataTable(new DataTable("HolidaysState"), items);
        }
    }
}
