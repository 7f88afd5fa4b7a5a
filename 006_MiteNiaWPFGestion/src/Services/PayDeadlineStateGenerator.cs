/*
 * Converts a payment-deadline declaration into a typed report table named DataState, with one row
 * per late invoice. GetData is an extension method, and each row repeats the declaration-level
 * values beside that invoice's own fields. Those shared values are company, year, turnover,
 * period, activity flags and the opening-judgement date. GetPaymentMode turns the numeric payment
 * mode into its label. Optional invoice dates are copied only when they have a value, so a missing
 * date leaves the typed column unset rather than giving it a default date.
 */
using System;
using System.Linq;
using MiteNia.WPF.Gestion.EDI;
using MiteNia.WPF.Gestion.Helper;
using static MiteNia.WPF.Gestion.Reporting.Data.DataReport;

namespace MiteNia.WPF.Gestion.Services
{
  internal static class PayDeadlineStateGenerator
  {
    internal static PayDeadlineDataTable GetData(this MiteNia.WPF.Gestion.EDI.DeclarationDelaiPaiement model)
    {
      // A null model throws at once instead of returning an empty table.
      if (model == null)
        throw new ArgumentNullException(nameof (model));
      // Anything that looks this table up by name must use DataState exactly.
      PayDeadlineDataTable deadlineDataTable = new PayDeadlineDataTable()
      {
        TableName = "DataState"
      };
      // A null or empty invoice list returns the table with no rows, so the declaration header has
      // no row to appear on.
      if (model.listeFacturesHorsDelai != null && model.listeFacturesHorsDelai.Any<FactureHorsDelai>())
      {
        foreach (FactureHorsDelai factureHorsDelai in model.listeFacturesHorsDelai)
        {
          PayDeadlineRow row = deadlineDataTable.NewPayDeadlineRow();
          row.CompanyName = AppContext.Current?.Company?.Name;
          row.RaisonSociale = factureHorsDelai.name;
          row.IF = factureHorsDelai.identifiantFiscal;
          row.ICE = factureHorsDelai.ice;
          row.Annee = model.annee;
          row.ChiffreAffaire = model.chiffreAffaire;
          // Looks up the period label by numeric value; an unknown period leaves Periode null.
          row.Periode = AppHelper.GetPayDeadlinePeriodes().FirstOrDefault(x => x.Value == (int)model.periode)?.Text;
          // The two activity flags exclude each other. Item1 marks NormalActivity with |X|, Item2
          // marks EnCoursPeriod, and any other value leaves both empty.
          row.NormalActivity = model.activite == DeclarationDelaiPaiementActivite.Item1 ? "|X|" : string.Empty;
          row.EnCoursPeriod = model.activite == DeclarationDelaiPaiementActivite.Item2 ? "|X|" : string.Empty;
          row.NumeroFacture = factureHorsDelai.numFacture;
          row.DateEmission = factureHorsDelai.dateEmission;
          row.AdresseSiege = factureHorsDelai.adresseSiegeSocial;
          row.RC = factureHorsDelai.numRC;
          row.MontantTTC = factureHorsDelai.montantFactureTtc;
          row.MontantAmende = factureHorsDelai.penalty;
          row.MontantNonPaye = factureHorsDelai.montantNonEncorePaye;
          row.MontantPayeHorsDelai = factureHorsDelai.montantPayeHorsDelai;
          row.ModePaiement = GetPaymentMode(factureHorsDelai.modePaiement);
          row.MoisAnnee = $"{factureHorsDelai.moisTransaction}/{factureHorsDelai.anneeTransaction}";
          row.MontantApresJugement = factureHorsDelai.montantApresJugement;
          row.MontantObjet = factureHorsDelai.montantObjetDeLitige;
          row.Nature = factureHorsDelai.natureMarchandise;
          row.RefencePaiement = factureHorsDelai.referencePaiement;
          row.DelaiFactureSecteur = factureHorsDelai.delaiPaiementSecteurActivite;
          row.NombreMoisRetardNonPaye = factureHorsDelai.moisRetard;
          // One nullable is reused as scratch for every optional date below. Each block reloads it
          // from its own source before testing HasValue.
          DateTime? nullable;
          if (factureHorsDelai.datePrevueSelonDelaiFixeSecteur.HasValue)
          {
            PayDeadlineRow payDeadlineRow = row;
            nullable = factureHorsDelai.datePrevueSelonDelaiFixeSecteur;
            DateTime dateTime = nullable.Value;
            payDeadlineRow.DatePrevueSecteur = dateTime;
          }
          nullable = factureHorsDelai.dateLivraisonMarchandise;
          if (nullable.HasValue)
          {
            PayDeadlineRow payDeadlineRow = row;
            nullable = factureHorsDelai.dateLivraisonMarchandise;
            DateTime dateTime = nullable.Value;
            payDeadlineRow.DateLivraison = dateTime;
          }
          // This date comes from the declaration, not the invoice, so every row gets the same
          // value. It is stored as short-date text in the current culture rather than as a
          // DateTime.
          nullable = model.dateJugementOuvrProc;
          if (nullable.HasValue)
          {
            PayDeadlineRow payDeadlineRow = row;
            nullable = model.dateJugementOuvrProc;
            string shortDateString = nullable?.ToShortDateString();
            payDeadlineRow.DateJugement = shortDateString;
          }
          nullable = factureHorsDelai.datePrevuePaiement;
          if (nullable.HasValue)
          {
            PayDeadlineRow payDeadlineRow = row;
            nullable = factureHorsDelai.datePrevuePaiement;
            DateTime dateTime = nullable.Value;
            payDeadlineRow.DatePrevuePaiement = dateTime;
          }
          nullable = factureHorsDelai.dateConvenuePaiementFacture;
          if (nullable.HasValue)
          {
            PayDeadlineRow payDeadlineRow = row;
            nullable = factureHorsDelai.dateConvenuePaiementFacture;
            DateTime dateTime = nullable.Value;
            payDeadlineRow.DateConvenuePaiement = dateTime;
          }
          nullable = factureHorsDelai.dateConstatation;
          if (nullable.HasValue)
          {
            PayDeadlineRow payDeadlineRow = row;
            nullable = factureHorsDelai.dateConstatation;
            DateTime dateTime = nullable.Value;
            payDeadlineRow.DateConstation = dateTime;
          }
          nullable = factureHorsDelai.dateJugementDefinitif;
          if (nullable.HasValue)
          {
            PayDeadlineRow payDeadlineRow = row;
            nullable = factureHorsDelai.dateJugementDefinitif;
            DateTime dateTime = nullable.Value;
            payDeadlineRow.DateJugementDefinitif = dateTime;
          }
          nullable = factureHorsDelai.datePaiementHorsDelai;
          if (nullable.HasValue)
          {
            PayDeadlineRow payDeadlineRow = row;
            nullable = factureHorsDelai.datePaiementHorsDelai;
            DateTime dateTime = nullable.Value;
            payDeadlineRow.DatePaiementHorsDelai = dateTime;
          }
          nullable = factureHorsDelai.dateRecoursJudiciaire;
          if (nullable.HasValue)
          {
            PayDeadlineRow payDeadlineRow = row;
            nullable = factureHorsDelai.dateRecoursJudiciaire;
            DateTime dateTime = nullable.Value;
            payDeadlineRow.DateRecoursJudicaire = dateTime;
          }
          // The row joins the table only after all its fields are set.
          deadlineDataTable.AddPayDeadlineRow(row);
        }
      }
      return deadlineDataTable;
    }

    /// <summary>
    /// Maps 1 to 4 to the labels Espèces, Chèque, Prélèvement and Virement. Every other value,
    /// including 0, 5 or a negative number, returns Effets. The Excel export writes the raw number
    /// instead of this label.
    /// </summary>
    private static string GetPaymentMode(int modePaiement)
    {
      switch (modePaiement)
      {
        case 1:
          return "Espèces";
        case 2:
          return "Chèque";
        case 3:
          return "Prélèvement";
        case 4:
          return "Virement";
        default:
          return "Effets";
      }
    }
  }
}
