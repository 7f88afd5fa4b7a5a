/*
 * Two property holders: the outer one repeats the four amount fields found on each detail row and
 * owns a Details list of those rows.
 */
using System;
using System.Collections.Generic;

namespace MiteNia.Gestion.Dal.Dao
{
    public class CalculatedCommercialCommissionDao
    {
        public double AdvancePayment { get; set; }
        public double WithoutTaxAmount { get; set; }
        public double TTC { get; set; }
        public double HaveWithoutTaxAmount { get; set; }
        /// <summary>
        /// Stays null unless filled separately; TradeCommissionRepository sets it only when details
        /// are requested and a row exists.
        /// </summary>
        public List<CalculatedDetailsDao> Details { get; set; }
    }
    public class CalculatedDetailsDao
    {
        public string Number { get; set; }
        public DateTime Date { get; set; }
        public string Customer { get; set; }
        public double AdvancePayment { get; set; }
        public double WithoutTaxAmount { get; set; }
        public double TTC { get; set; }
        public double HaveWithoutTaxAmount { get; set; }
        public bool Status { get; set; }
    }
}
