/*
 * Full product record: references, family and tax links, prices, stock thresholds, flags,
 * packaging and unit, physical measures, accounts, category and an optional Etag. Foreign keys sit
 * beside the attached Family and TavTax objects, which stay null until filled. No member computes
 * another.
 */
using System;
using MiteNia.Gestion.Dal.Dao.Enum;

namespace MiteNia.Gestion.Dal.Dao
{
    public class ProductDao
    {
        public int Id { get; set; }
        public string InternalReference { get; set; }
        public int? FamilyId { get; set; }
        public ProductFamilyDao Family { get; set; }
        public int? TavTaxId { get; set; }
        public string Designation { get; set; }
        public string Type { get; set; }
        /// <summary>
        /// Buying price, without-tax price, price, Cmup, logistics price and Margin are stored
        /// independently. This class derives none of them from the others, and the IsMargin,
        /// IsWithoutTax and IsTTC flags below change nothing inside it.
        /// </summary>
        public double BuyingPrice { get; set; }
        public double WithoutTaxPrice { get; set; }
        public double Price { get; set; }
        public double Cmup { get; set; }
        public double LogisticsPrice { get; set; }
        public double Margin { get; set; }
        /// <summary>
        /// Stock, Min and Max are doubles, so fractional quantities fit. Nothing here keeps Stock
        /// between Min and Max.
        /// </summary>
        public double Stock { get; set; }
        public double Min { get; set; }
        public double Max { get; set; }
        public string Image { get; set; }
        public string Observation { get; set; }
        public string Warranty { get; set; }
        public string BarCode { get; set; }
        public string Other { get; set; }
        public DateTime Date { get; set; }
        public DateTime LastUpdate { get; set; }
        public int? UserId { get; set; }
        public bool HasStockManagement { get; set; }
        public bool IsEnabled { get; set; }
        public bool IsPublished { get; set; }
        public bool IsMargin { get; set; }
        public bool IsWithoutTax { get; set; }
        public bool IsTTC { get; set; }
        public int? PackagingId { get; set; }
        public int QuantityPerUnit { get; set; }
        public int? UnitId { get; set; }
        public int CompanyId { get; set; }
        public double Capacity { get; set; }
        public double Volume { get; set; }
        public double Power { get; set; }
        public double Debit { get; set; }
        public double Temperature { get; set; }
        public double Speed { get; set; }
        public double NetWeight { get; set; }
        public double GrossWeight { get; set; }
        public double Length { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public TavTaxDao TavTax { get; set; }
        public string InAccount { get; set; }
        public string OutAccount { get; set; }
        /// <summary>
        /// Nullable enum, so a product may have no category.
        /// </summary>
        public ProductCategoryEnumDao? CategoryId { get; set; }
        public int? CustomerId { get; set; }
        /// <summary>
        /// Nullable Guid, so a product may carry no tag at all.
        /// </summary>
        public Guid? Etag { get; set; }
    }
}
