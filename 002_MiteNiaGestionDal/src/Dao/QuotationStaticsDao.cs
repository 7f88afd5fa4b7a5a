/*
 * Monthly row of Transferred and NotTransferred counts, with the Month label and its From and To
 * bounds.
 */
using System;

namespace MiteNia.Gestion.Dal.Dao
{
    public class QuotationStaticsDao
    {
        public int Transferred { get; set; }
        public int NotTransferred { get; set; }
        public string Month { get; set; }
        public DateTime From { get; set; }
        public DateTime To { get; set; }
    }
}
