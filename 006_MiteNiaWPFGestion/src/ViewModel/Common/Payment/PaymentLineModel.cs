/*
 * Holds one payment line for display or editing: its type, number, issue date, optional deadline,
 * three amounts and an optional payment mode with its id.
 */
using System;
using MiteNia.Gestion.Service.Data;

namespace MiteNia.WPF.Gestion.ViewModel.Common.Payment
{
  public class PaymentLineModel
  {
    public int Id { get; set; }

    public string Type { get; set; }

    public string Number { get; set; }

    public DateTime Date { get; set; }

    public DateTime? DeadLineDate { get; set; }

    public double WithoutTaxAmount { get; set; }

    public double TavAmount { get; set; }

    public double Amount { get; set; }

    public int? PaymentModeId { get; set; }

    public PaymentMode PaymentMode { get; set; }
  }
}
