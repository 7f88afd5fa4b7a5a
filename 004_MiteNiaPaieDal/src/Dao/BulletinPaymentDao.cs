using MiteNia.Common.Utilities;
using System;

namespace MiteNia.Paie.Dal.Dao
{
  /// <summary>
  /// Payment of a payslip amount through a bank and a payment method.
  /// </summary>
  public class BulletinPaymentDao
  {
    /// <summary>
    /// GUID : UUID (clé primaire)
    /// </summary>
    public Guid Id { get; set; }

    /// <summary>
    /// UUID : clé étrangère
    /// </summary>
    public Guid BulletinId { get; set; }

    /// <summary>
    /// UUID : clé étrangère
    /// </summary>
    public Guid BankId { get; set; }

    /// <summary>
    /// Related objects filled on read; the keys above are what gets stored.
    /// </summary>
    public BankDao Bank { get; set; }

    /// <summary>
    /// UUID : clé étrangère
    /// </summary>
    public Guid PaymentMethodId { get; set; }

    public PaymentMethodDao PaymentMethod { get; set; }

    public string Agency { get; set; }

    /// <summary>
    /// Bank account number used for this payment.
    /// </summary>
    public string Account { get; set; }
    public double Amount { get; set; }

    public DateTime Date { get; set; }

    public EmployeeDao Employee { get; set; }
  }
}
