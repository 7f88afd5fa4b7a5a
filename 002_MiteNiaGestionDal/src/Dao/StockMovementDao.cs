/*
 * One stock movement for a product: its type, quantity, before and after quantity and Cmup, and
 * unit price. It also carries optional links to an invoice, delivery, receipt or have, plus source
 * and target keys.
 */
using System;
using MiteNia.Gestion.Dal.Dao.Enum;

namespace MiteNia.Gestion.Dal.Dao
{
    public class StockMovementDao
    {
        public int Id { get; set; }
        public DateTime Date { get; set; }
        public string Number { get; set; }
        public MovementTypeEnumDao TypeId { get; set; }
        public int ProductId { get; set; }
        public double Quantity { get; set; }
        /// <summary>
        /// OldQuantity, OldCmup, NewQuantity and NewCmup are stored snapshots. This class does not
        /// compute the new pair from the old one.
        /// </summary>
        public double OldQuantity { get; set; }
        public double Cmup { get; set; }
        public double OldCmup { get; set; }
        public double NewQuantity { get; set; }
        public double NewCmup { get; set; }
        public double WithoutTaxUnitPrice { get; set; }
        public string Reference { get; set; }
        public Nullable<int> InvoiceId { get; set; }
        public Nullable<int> DeliveryId { get; set; }
        public Nullable<int> ReceiptId { get; set; }
        public Nullable<int> HaveId { get; set; }
        public int ExerciceId { get; set; }
        /// <summary>
        /// SourceId and TargetId are optional and set independently of the document links above.
        /// </summary>
        public Nullable<int> SourceId { get; set; }
        public Nullable<int> TargetId { get; set; }
        public ProductDao Product { get; set; }
    }
}
