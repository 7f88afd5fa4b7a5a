/*
 * Plain holder pairing a product with a customer, an order, a quantity, unit prices with and
 * without tax, a tav Id and a date; unlike its neighbours it carries no DataContract or DataMember
 * attributes.
 */
namespace MiteNia.Gestion.Service.Data
{
	using System;

	public class ProductHistory
	{
		public int ProductId  { get; set; }

		public int CustomerId  { get; set; }

		public string CustomerNumber  { get; set; }

		public string CustomerName  { get; set; }

		public string Designation  { get; set; }

		public double WithoutTaxUnitPrice  { get; set; }

		public double Quantity  { get; set; }

		public double UnitPrice  { get; set; }

		public int OrderId  { get; set; }

		public int TavId  { get; set; }

		public DateTime Date  { get; set; }
	}
}
