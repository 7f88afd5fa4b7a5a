/*
 * Per-invoice record of dates, amounts, a text field and an integer. Every member except Id and
 * InvoiceId is nullable or a string, so any of them may be absent.
 */
using System;

namespace MiteNia.Gestion.Dal.Dao
{
    public class PaymentDeadlineDao
    {
        public int Id { get; set; }
        public int InvoiceId { get; set; }
        public DateTime? DateConstatation { get; set; }
        public DateTime? DateJugementDefinitif { get; set; }
        public DateTime? DatePaiementHorsDelai { get; set; }
        public DateTime? DateRecoursJudiciaire { get; set; }
        public double? MontantApresJugement { get; set; }
        public double? MontantObjetDeLitige { get; set; }
        public string NatureMarchandise { get; set; }
        public int? DelaiPaiementSecteurActivite { get; set; }
    }
}
