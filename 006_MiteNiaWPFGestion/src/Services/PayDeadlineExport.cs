/*
 * Fills an embedded Excel template with a payment-deadline declaration and saves it to a chosen
 * path. Export opens the template through FileHelper and writes the declaration header into row 8
 * of the first worksheet. It then writes one row per late invoice starting at row 11, saves the
 * workbook to fileName and shows a success alert. Every write goes to the first worksheet, so the
 * template must keep the declaration sheet first.
 */
using System;
using System.IO;
using System.Linq;
using MiteNia.Common.Util;
using MiteNia.WPF.Gestion.EDI;
using MiteNia.WPF.Gestion.Helper;
using OfficeOpenXml;

namespace MiteNia.WPF.Gestion.Services
{
  internal static class PayDeadlineExport
  {
    /// <summary>
    /// Column positions of the header cells in row 8: company, fiscal id, year, period and
    /// turnover. Export writes these same columns as literal numbers, so a template change must
    /// update both places.
    /// </summary>
    private const int NumberExcelColumnName = 3;
    private const int IFExcelColumnName = 6;
    private const int AnneExcelColumnName = 8;
    private const int PeriodExcelColumnName = 10;
    private const int ChiffreExcelColumnName = 13;
    /// <summary>
    /// Column positions of the per-invoice cells, from 2 to 23. Some writes below use these names
    /// and others use the same numbers as literals.
    /// </summary>
    private const int NFactureColumnName = 2;
    private const int DateEmissionColumnName = 3;
    private const int IFFournColumnName = 4;
    private const int AddressColumnName = 5;
    private const int NRCColumnName = 6;
    private const int MontantTTCColumnName = 7;
    private const int PenaliteColumnName = 8;
    private const int MontantNonEcorePayColumnName = 9;
    private const int MontantHorsDelaiColumnName = 10;
    private const int DateLivrColumnName = 11;
    private const int DatePrévueColumnName = 12;
    private const int DateConvenueColumnName = 13;
    private const int ModePaieColumnName = 14;
    private const int MoisAnneColumnName = 15;
    private const int DateConstationColumnName = 16;
    private const int DateJugementColumnName = 17;
    private const int DatePaieHorsDelaiColumnName = 18;
    private const int DateRecoursJudColumnName = 19;
    private const int MontantApresRecColumnName = 20;
    private const int MontantObjetLitigeColumnName = 21;
    private const int NatureMarchandiseColumnName = 22;
    private const int RefPaimentColumnName = 23;

    internal static void Export(
      MiteNia.WPF.Gestion.EDI.DeclarationDelaiPaiement model,
      string fileName)
    {
      // A null path is rejected before the template is opened, so no workbook is built for
      // nothing.
      if (fileName == null)
        throw new ArgumentNullException(nameof (fileName));
      string spreadSheetTemplateFileName = "Gabarit.fl_pay_deadline.xlsx";
      // The package is disposed when the block ends, after SaveAs has written the file.
      using (ExcelPackage excelPackage = new ExcelPackage(FileHelper.GetFileFormRessoureces(spreadSheetTemplateFileName)))
      {
        excelPackage.Workbook.Worksheets.First().Cells[8, 3].Value = AppContext.Current?.Company?.Name;
        excelPackage.Workbook.Worksheets.First().Cells[8, 6].Value = (object) model.identifiantFiscal;
        excelPackage.Workbook.Worksheets.First().Cells[8, 8].Value = (object) model.annee;
        // Stores the period entry whose Value equals the numeric period, or null when no entry
        // matches.
        excelPackage.Workbook.Worksheets.First().Cells[8, 10].Value = AppHelper.GetPayDeadlinePeriodes().FirstOrDefault(x => x.Value == (int) model.periode);
        excelPackage.Workbook.Worksheets.First().Cells[8, 13].Value = (object) model.chiffreAffaire;
        // With a null or empty invoice list the header is still written and the file is still
        // saved, leaving the invoice rows as the template has them.
        if (model.listeFacturesHorsDelai != null && model.listeFacturesHorsDelai.Any<FactureHorsDelai>())
        {
          // DateLivrColumnName is 11 and doubles here as the first invoice row, so three invoices
          // fill rows 11, 12 and 13.
          int num1 = DateLivrColumnName;
          foreach (FactureHorsDelai factureHorsDelai in model.listeFacturesHorsDelai)
          {
            excelPackage.Workbook.Worksheets.First().Cells[num1, 2].Value = (object) factureHorsDelai.numFacture;
            // Dates are written as text in the current culture's short date format, not as Excel
            // dates. The nullable dates further down leave the cell null when they are missing.
            excelPackage.Workbook.Worksheets.First().Cells[num1, 3].Value = (object) factureHorsDelai.dateEmission.ToShortDateString();
            excelPackage.Workbook.Worksheets.First().Cells[num1, 4].Value = (object) factureHorsDelai.identifiantFiscal;
            excelPackage.Workbook.Worksheets.First().Cells[num1, 5].Value = (object) factureHorsDelai.adresseSiegeSocial;
            excelPackage.Workbook.Worksheets.First().Cells[num1, 6].Value = (object) factureHorsDelai.numRC;
            excelPackage.Workbook.Worksheets.First().Cells[num1, 7].Value = (object) factureHorsDelai.montantFactureTtc;
            excelPackage.Workbook.Worksheets.First().Cells[num1, 8].Value = (object) factureHorsDelai.penalty;
            excelPackage.Workbook.Worksheets.First().Cells[num1, 9].Value = (object) factureHorsDelai.montantNonEncorePaye;
            excelPackage.Workbook.Worksheets.First().Cells[num1, 10].Value = (object) factureHorsDelai.montantPayeHorsDelai;
            excelPackage.Workbook.Worksheets.First().Cells[num1, DateLivrColumnName].Value = (object) factureHorsDelai.dateLivraisonMarchandise?.ToShortDateString();
            excelPackage.Workbook.Worksheets.First().Cells[num1, DatePrévueColumnName].Value = (object) factureHorsDelai.datePrevuePaiement?.ToShortDateString();
            excelPackage.Workbook.Worksheets.First().Cells[num1, 13].Value = (object) factureHorsDelai.dateConvenuePaiementFacture?.ToShortDateString();
            excelPackage.Workbook.Worksheets.First().Cells[num1, ModePaieColumnName].Value = (object) factureHorsDelai.modePaiement;
            // Month and year are joined with a slash and no zero padding, so month 4 gives text
            // starting with "4/" followed by the year.
            excelPackage.Workbook.Worksheets.First().Cells[num1, MoisAnneColumnName].Value = (object) $"{factureHorsDelai.moisTransaction}/{factureHorsDelai.anneeTransaction}";
            excelPackage.Workbook.Worksheets.First().Cells[num1, DateConstationColumnName].Value = (object) factureHorsDelai.dateConstatation?.ToShortDateString();
            excelPackage.Workbook.Worksheets.First().Cells[num1, DateJugementColumnName].Value = (object) factureHorsDelai.dateJugementDefinitif?.ToShortDateString();
            excelPackage.Workbook.Worksheets.First().Cells[num1, DatePaieHorsDelaiColumnName].Value = (object) factureHorsDelai.datePaiementHorsDelai?.ToShortDateString();
            excelPackage.Workbook.Worksheets.First().Cells[num1, DateRecoursJudColumnName].Value = (object) factureHorsDelai.dateRecoursJudiciaire?.ToShortDateString();
            excelPackage.Workbook.Worksheets.First().Cells[num1, MontantApresRecColumnName].Value = (object) factureHorsDelai.montantApresJugement;
            excelPackage.Workbook.Worksheets.First().Cells[num1, MontantObjetLitigeColumnName].Value = (object) factureHorsDelai.montantObjetDeLitige;
            excelPackage.Workbook.Worksheets.First().Cells[num1, NatureMarchandiseColumnName].Value = (object) factureHorsDelai.natureMarchandise;
            // The post-increment happens after this last cell of the row is written, which moves
            // the next invoice to the following row.
            excelPackage.Workbook.Worksheets.First().Cells[num1++, RefPaimentColumnName].Value = (object) factureHorsDelai.referencePaiement;
          }
        }
        FileInfo fileInfo = new FileInfo(fileName);
        excelPackage.SaveAs(fileInfo);
        // The alert is reached only when SaveAs returns without throwing.
        Utility.AlerteSuccess("Le délai de paiement sont exportés avec succès");
      }
    }
  }
}
