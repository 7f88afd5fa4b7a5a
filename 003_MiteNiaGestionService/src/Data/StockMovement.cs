/*
 * Serializable record of one stock movement of a product, typed by MovementTypeEnum. It stores
 * Quantity and OldQuantity, and Cmup and OldCmup, side by side, together with a without-tax unit
 * price. Each document link is a nullable Id, so a movement may point to an invoice, delivery,
 * receipt or have, or to none; ExerciceId is a plain int and is always present.
 */
namespace MiteNia.Gestion.Service.Data
{
using System;
using System.Runtime.Serialization;
using global::MiteNia.Gestion.Service.Data;
using global::MiteNia.Gestion.Service.Data.Enum;

	[DataContract]
	public class StockMovement
	{
		[DataMember]
		public int Id { get; set; }

		[DataMember]
		public DateTime Date { get; set; }

		[DataMember]
		public string Number { get; set; }

		[DataMember]
		public MovementTypeEnum TypeId { get; set; }

		[DataMember]
		public int ProductId { get; set; }

		[DataMember]
		public double Quantity { get; set; }

		[DataMember]
		public double OldQuantity { get; set; }

		[DataMember]
		public double Cmup { get; set; }

		[DataMember]
		public double OldCmup { get; set; }

		[DataMember]
		public double WithoutTaxUnitPrice { get; set; }

		[DataMember]
		public string Reference { get; set; }

		[DataMember]
		public Nullable<int> InvoiceId { get; set; }

		[DataMember]
		public Nullable<int> DeliveryId { get; set; }

		[DataMember]
		public Nullable<int> ReceiptId { get; set; }

		[DataMember]
		public Nullable<int> HaveId { get; set; }

		[DataMember]
		public int ExerciceId { get; set; }

		/// <summary>
		/// SourceId and TargetId are both nullable, so a movement may name either, both or neither.
		/// </summary>
		[DataMember]
		public Nullable<int> SourceId { get; set; }

		[DataMember]
		public Nullable<int> TargetId { get; set; }

		[DataMember]
		public bool IgnoreTransaction { get; set; }

		[DataMember]
		public Product Product { get; set; }
	}
}
