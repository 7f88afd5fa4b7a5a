/*
 * Plain holder, with no DataContract attributes, pairing a product and a customer with a
 * designation, unit prices with and without tax, an order, a tav Id and a date.
 */
namespace MiteNia.Gestion.Service.Data
{
	using System;

	public class Suggestion
	{
		public int ProductId  { get; set; }

		public int CustomerId  { get; set; }

		public string Designation  { get; set; }

		public double WithoutTaxUnitPrice  { get; set; }

		public double UnitPrice  { get; set; }

		public int OrderId  { get; set; }

		public int TavId  { get; set; }

		public DateTime Date  { get; set; }
	}
}
