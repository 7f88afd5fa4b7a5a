using System.Data;

namespace MiteNia.WPF.Paie.Reporting.Data
{
    /// <summary>
    /// The data set the printed states read; each table is named as the report's dataset.
    /// </summary>
    public class BulletinReport : DataSet
    {
        /// <summary>
        /// Rows of the CNSS (or AMO) payment slip.
        /// </summary>
        public class CnssPaymentSlipDataTable : DataTable
        {
            public CnssPaymentSlipDataTable() : base("CnssPaymentSlip")
            {
            }
        }
    }
}
