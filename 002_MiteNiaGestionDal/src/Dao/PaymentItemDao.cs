/*
 * Links a payment to one document by ItemTypeId and ItemId, with the document number, amount and
 * advance.
 */
using MiteNia.Gestion.Dal.Dao.Enum;

namespace MiteNia.Gestion.Dal.Dao
{
    public class PaymentItemDao
    {
        public int PaymentId { get; set; }
        public ItemsEnumDao ItemTypeId { get; set; }
        public int ItemId { get; set; }
        public string Number { get; set; }

        public double Amount { get; set; }
        public double Advance { get; set; }
    }
}
