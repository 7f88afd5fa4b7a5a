/*
 * Carries one product record across the service boundary as a data contract. The record holds its
 * identity, pricing figures, stock limits, physical measurements and flags, plus links to a
 * family, a tax, suppliers, warehouses and price tiers. Every property is marked as a data member,
 * so each one travels in the serialized form, including the nested Family and TavTax objects and
 * the three lists. Optional links use nullable ints, so a product may exist with no family, tax,
 * unit, packaging, user, customer or default warehouse. The class holds no logic of its own.
 */
namespace MiteNia.Gestion.Service.Data
{
	using System;
	using System.Runtime.Serialization;
	using System.Collections.Generic;
	using global::MiteNia.Gestion.Service.Data;
	using global::MiteNia.Gestion.Service.Data.Enum;

	[DataContract]
	public class Product
	{
		[DataMember]
		public int Id { get; set; }
		
		[DataMember]
		public string InternalReference { get; set; }
		
		[DataMember]
		public int? FamilyId { get; set; }
		
		[DataMember]
		public int? TavTaxId { get; set; }
		
		[DataMember]
		public string Designation { get; set; }
		
		[DataMember]
		public string Type { get; set; }
		
		[DataMember]
		public double BuyingPrice { get; set; }
		
		[DataMember]
		public double WithoutTaxPrice { get; set; }
		
		[DataMember]
		public double Price { get; set; }
		
		[DataMember]
		public double Cmup { get; set; }
		
		[DataMember]
		public double LogisticsPrice { get; set; }
		
		[DataMember]
		public double Margin { get; set; }
		
		[DataMember]
		public double Stock { get; set; }
		
		[DataMember]
		public double Min { get; set; }
		
		[DataMember]
		public double Max { get; set; }
		
		[DataMember]
		public string Image { get; set; }
		
		[DataMember]
		public string Observation { get; set; }
		
		[DataMember]
		public string Warranty { get; set; }
		
		[DataMember]
		public string BarCode { get; set; }
		
		[DataMember]
		public string Other { get; set; }
		
		[DataMember]
		public DateTime Date { get; set; }
		
		[DataMember]
		public DateTime LastUpdate { get; set; }
		
		[DataMember]
		public int? UserId { get; set; }
		
		[DataMember]
		public bool HasStockManagement { get; set; }
		
		[DataMember]
		public bool IsEnabled { get; set; }
		
		[DataMember]
		public bool IsPublished { get; set; }
		
		[DataMember]
		public bool IsMargin { get; set; }
		
		[DataMember]
		public bool IsWithoutTax { get; set; }
		
		[DataMember]
		public bool IsTTC { get; set; }
		
		[DataMember]
		public int? PackagingId { get; set; }
		
		[DataMember]
		public int QuantityPerUnit { get; set; }
		
		[DataMember]
		public int? UnitId { get; set; }
		
		[DataMember]
		public int CompanyId { get; set; }
		
		[DataMember]
		public double Capacity { get; set; }
		
		[DataMember]
		public double Volume { get; set; }
		
		[DataMember]
		public double Power { get; set; }
		
		[DataMember]
		public double Debit { get; set; }
		
		[DataMember]
		public double Temperature { get; set; }
		
		[DataMember]
		public double Speed { get; set; }
		
		[DataMember]
		public double NetWeight { get; set; }
		
		[DataMember]
		public double GrossWeight { get; set; }
		
		[DataMember]
		public double Length { get; set; }
		
		[DataMember]
		public double Width { get; set; }
		
		[DataMember]
		public double Height { get; set; }
		
		/// <summary>
		/// FamilyId and Family are separate members, and nothing here keeps them in step, so a
		/// sender may fill either, both or neither; the same holds for TavTaxId and TavTax.
		/// </summary>
		[DataMember]
		public ProductFamily Family { get; set; }
		
		[DataMember]
		public TavTax TavTax { get; set; }
		
		[DataMember]
		public string InAccount { get; set; }
		
		[DataMember]
		public string OutAccount { get; set; }
		
		/// <summary>
		/// CategoryId is a nullable enum, so a product with no category serializes as null rather
		/// than as the enum's zero value.
		/// </summary>
		[DataMember]
		public ProductCategoryEnum? CategoryId { get; set; }
		
		[DataMember]
		public int? CustomerId { get; set; }
		
		[DataMember]
		public int? DefaultWarehouseId { get; set; }
		
		/// <summary>
		/// Etag is a nullable Guid, so it may be absent from the serialized record altogether.
		/// </summary>
		[DataMember]
		public Nullable<System.Guid> Etag { get; set; }
		
		/// <summary>
		/// On a newly constructed instance these three lists are null, not empty, because no
		/// constructor fills them; check before iterating.
		/// </summary>
		[DataMember]
		public List<ProductSupplier> Suppliers { get; set; }
		
		[DataMember]
		public List<ProductWarehouse> ProductWarehouses { get; set; }
		
		[DataMember]
		public List<ProductPrice> Prices { get; set; }
	}
}
