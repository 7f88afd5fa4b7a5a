/*
 * Per-customer report row with tax identifiers and five pairs of figures, each pair holding an
 * amount without tax and an amount.
 */
namespace MiteNia.Gestion.Dal.Dao
{
    public class SalesStateDao
    {
        public int CustomerId { get; set; }
        public string Name { get; set; }
        public string TaxIdentifier { get; set; }
        public string ICE { get; set; }
        public double WithoutaxAmount { get; set; }
        public double Amount { get; set; }

        /// <summary>
        /// The Old, Have, OldHave and Advance pairs are stored separately. No member nets them
        /// against the first pair.
        /// </summary>
        public double OldWithoutaxAmount { get; set; }
        public double OldAmount { get; set; }

        public double HaveWithoutaxAmount { get; set; }
        public double HaveAmount { get; set; }

        public double OldHaveWithoutaxAmount { get; set; }
        public double OldHaveAmount { get; set; }

        public double AdvanceWithoutaxAmount { get; set; }
        public double AdvanceAmount { get; set; }
    }
}
