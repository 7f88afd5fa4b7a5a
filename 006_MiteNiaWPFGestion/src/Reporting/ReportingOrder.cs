/*
 * Plain data holder for one order in a report: header fields, totals with and without tax,
 * discount, related ids, the Customer and its ReportOrderItem lines.
 */
using System;
using System.Collections.Generic;
using MiteNia.Gestion.Service.Data;

namespace MiteNia.WPF.Gestion.Reporting
{
    internal class ReportingOrder
    {
        public int Id { get; set; }
        public string Number { get; set; }
        public string Reference { get; set; }
        public int CustomerId { get; set; }
        /// <summary>
        /// These four ids are nullable, so each can be left null when no such reference exists.
        /// </summary>
        public int? QuotationId { get; set; }
        public int? OrderId { get; set; }
        public int? DeliveryId { get; set; }
        public int? InvoiceId { get; set; }
        public DateTime Date { get; set; }
        public double DeliveryTime { get; set; }
        public bool IsValidated { get; set; }
        public int? ShippingModeId { get; set; }
        public int? ConditionId { get; set; }
        public double WithoutTaxAmount { get; set; }
        public double TavAmount { get; set; }
        public double TTC { get; set; }
        public double Discount { get; set; }
        public string Observation { get; set; }
        public int ExerciceId { get; set; }
        public int? CommercialId { get; set; }
        public bool IsTransferred { get; set; }
        /// <summary>
        /// Not initialized here, so Items stays null until a caller assigns a list.
        /// </summary>
        public List<ReportOrderItem> Items { get; set; }
        public Customer Customer { get; set; }
    }
}
