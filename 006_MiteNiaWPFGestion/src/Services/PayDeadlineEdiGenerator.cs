/*
 * Builds a payment-deadline declaration for one period of the current fiscal exercise from the
 * supplier invoices with status 1 dated up to that period's closing date. GenerateAsync drives the
 * work. It takes the closing date from GetDateLimite and each invoice's payment term from
 * GetPayDealineAsync. It counts months late with MonthDifference, which CalculatePenalty turns
 * into an amount. Payment conditions and condition items are kept in static fields for the life of
 * the process. Any exception is logged and the caller gets null instead of a partial declaration.
 */
using Newtonsoft.Json;
using MiteNia.Common.Communication;
using MiteNia.Gestion.Service.Data;
using MiteNia.WPF.Gestion.EDI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using static System.Net.Mime.MediaTypeNames;

namespace MiteNia.WPF.Gestion.Services
{
    static class PayDeadlineEdiGenerator
    {
        /// <summary>
        /// Filled on the first GenerateAsync call that finds it null, then reused by every later
        /// call.
        /// </summary>
        static List<PaymentCondition> paymentConditions = null;
        /// <summary>
        /// Term in days given to an invoice with no usable payment condition.
        /// </summary>
        const int DEFAULT_DEADLINE = 60;

        /// <summary>
        /// Condition items per condition id, filled by GetPayDealineAsync. An empty list is stored
        /// when the service returns null, so that id is not fetched again.
        /// </summary>
        static readonly Dictionary<int, List<PaymentConditionItem>> _conditionItems = new Dictionary<int, List<PaymentConditionItem>>();
        /// <summary>
        /// The period selects the closing date. The rate is the first-month penalty percentage. The
        /// revenue is truncated to an int for the declaration.
        /// </summary>
        internal static async Task<DeclarationDelaiPaiement> GenerateAsync(
            int periode, double rate = 3, double revenue = 0)
        {
            try
            {
                var result = new DeclarationDelaiPaiement()
                {
                    identifiantFiscal = AppContext.Current.Company.TaxIdentifier,
                    annee = AppContext.Current.Exercice.StartDate.Year,
                    activite = DeclarationDelaiPaiementActivite.Item1,
                    periode = (DeclarationDelaiPaiementPeriode)periode,
                    chiffreAffaire = (int)revenue,
                    listeFacturesHorsDelai = new List<FactureHorsDelai>()
                };
                // Last day of the chosen quarter, or of the year for any other period value, in
                // the exercise's start year.
                var dateLimite = GetDateLimite(periode);

                DateTime? startDate = null;

                paymentConditions = paymentConditions ?? (await AppContext.Current.GetPaymentConditionsAsync())?.ToList();

                // No lower date bound is sent, so every matching invoice up to the closing date is
                // fetched in a single page of up to 100000.
                var invoiceMsg = await AppContext.Current.GetSupplierInvoicesAsync(statusId: 1, startDate: startDate, endDate: dateLimite, page: 1, size: 100000);
                var supplierInvoices = invoiceMsg?.List;
                if (supplierInvoices != null && supplierInvoices.Any())
                {
                    foreach (var si in supplierInvoices)
                    {
                        var paymentConditionItem = await GetPayDealineAsync(si.ConditionId);
                        var payDeadline = (await AppContext.Current.GetPaymentDeadlinesAsync(si.Id))?.FirstOrDefault();
                        var supplierAdress = (await AppContext.Current.GetAddressesAsync(supplierId: si.SupplierId))?.FirstOrDefault();

                        // Maturity is the invoice date plus the longest term of its condition, so
                        // 60 days when it has none.
                        var maturityDate = si.Date.AddDays(paymentConditionItem.NumberOfDays);
                        // An invoice that is not yet due at the closing date is left out only when
                        // its TTC is under 10000. Larger ones are declared anyway.
                        if (maturityDate > dateLimite && si.TTC < 10000)
                            continue;
                        var notPaidAmount = si.TTC - si.AdvancePayment;
                        // Months from maturity to the closing date, as MonthDifference counts
                        // them. A zero or negative value gives CalculatePenalty zero.
                        var monthDifference = MonthDifference(dateLimite, maturityDate);
                        var penalty = CalculatePenalty(notPaidAmount, rate, monthDifference);

                        var payedAmount = 0.0;
                        DateTime? lastAdvanceDate = null;
                        if (si.AdvancePayment > 0)
                        {
                            var advanceMsg = await AppContext.Current.GetSupplierAdvancesAsync(
                                invoiceId: si.Id,
                                supplierId: si.SupplierId,
                                page: 1, size: 150);
                            var supplierAdvances = advanceMsg?.List;
                            if (supplierAdvances != null && supplierAdvances.Any())
                            {
                                foreach (var adv in supplierAdvances)
                                {
                                    // Only advances dated after the closing date add to the
                                    // penalty and to the amount paid late.
                                    if (adv.Date <= dateLimite)
                                        continue;
                                    var monthDiff = MonthDifference(adv.Date, dateLimite);
                                    penalty += CalculatePenalty(adv.Value, rate, monthDiff);
                                    payedAmount += adv.Value;
                                }
                                // Taken over every advance returned, whatever its date. Used below
                                // when the deadline record has no late-payment date.
                                lastAdvanceDate = supplierAdvances.Max(a => a.Date);
                            }
                        }

                        result.listeFacturesHorsDelai.Add(new FactureHorsDelai()
                        {
                            numFacture = si.Number,
                            dateEmission = si.Date,
                            anneeTransaction = si.Date.Year,
                            moisTransaction = si.ReceiptDate == null ? si.Date.Month : 0,
                            name = si.Supplier?.Name,
                            adresseSiegeSocial = $"{supplierAdress?.AdresseLine1} {supplierAdress?.AdresseLine2} {supplierAdress?.City}",
                            identifiantFiscal = si?.Supplier?.TaxIdentifier,
                            numRC = si?.Supplier?.Patent,
                            ice = si?.Supplier?.ICE,

                            moisRetard = monthDifference,
                            montantFactureTtc = si.TTC,
                            penalty = penalty,
                            montantNonEncorePaye = notPaidAmount,
                            montantPayeHorsDelai = payedAmount,
                            dateLivraisonMarchandise = si.ReceiptDate,

                            delaiPaiementSecteurActivite = payDeadline?.DelaiPaiementSecteurActivite ?? 0,
                            datePrevuePaiement = si.ConditionId == null ? maturityDate : (DateTime?)null,
                            dateConvenuePaiementFacture = si.ConditionId != null ? maturityDate : (DateTime?)null,

                            datePrevueSelonDelaiFixeSecteur = payDeadline?.DelaiPaiementSecteurActivite == null ? default(DateTime) : si.Date.AddDays(payDeadline.DelaiPaiementSecteurActivite ?? 0),
                            modePaiement = GetPaymentMode(paymentConditionItem.PaymentModeId),
                            dateConstatation = payDeadline?.DateConstatation,
                            dateJugementDefinitif = payDeadline?.DateJugementDefinitif,
                            datePaiementHorsDelai = (payDeadline?.DatePaiementHorsDelai ?? lastAdvanceDate),
                            dateRecoursJudiciaire = payDeadline?.DateRecoursJudiciaire,
                            montantApresJugement = payDeadline?.MontantApresJugement ?? 0.0,
                            montantObjetDeLitige = payDeadline?.MontantObjetDeLitige ?? 0.0,
                            natureMarchandise = payDeadline?.NatureMarchandise,

                            referencePaiement = null
                        });
                    }
                }
                return result;
            }
            catch (Exception e)
            {
                Common.Log.Logger.TraceLog(Common.Log.LProjectEnum.GESTION_WPF, e);
            }
            // Reached only after an exception has been logged.
            return null;
        }

        /// <summary>
        /// Picks a start date by revenue tier: 50 000 000 and above gets the earliest date, 10 000
        /// 000 up to that the middle one, and anything lower the latest.
        /// </summary>
        private static DateTime GetStartDate(double revenue)
        {
            if (revenue >= 50_000_000.0)
                return new DateTime(2023, 7, 1);
            if (revenue >= 10_000_000.0 && revenue < 50_000_000.0)
                return new DateTime(2024, 1, 1);
            return new DateTime(2025, 1, 1);
        }

        /// <summary>
        /// Maps a payment mode id to the declaration's mode code. Ids 3 and 4 both give 4, and any
        /// unknown id gives 5.
        /// </summary>
        private static int GetPaymentMode(int paymentModeId)
        {
            switch (paymentModeId)
            {
                case 1:
                    return 1;
                case 2:
                    return 2;
                case 3:
                    return 4;
                case 4:
                    return 4;
                default:
                    return 5;
            }
        }

        /// <summary>
        /// The first month costs rate percent of the amount and each further month 0.85 percent.
        /// For 10000 at rate 3 over 3 months, that is 300 + 2 × 85 = 470.
        /// </summary>
        static double CalculatePenalty(double notPaidAmount, double rate, int months)
        {
            if (months <= 0 )
                return 0;
            var penalty = notPaidAmount * rate / 100.0;
            if (months - 1 > 0)
            {
                penalty += (months - 1) * 0.85 * notPaidAmount / 100.0;
            }
            return penalty;
        }

        /// <summary>
        /// Whole-month gap from rValue to lValue, plus one when lValue's day is later. For lValue
        /// on 31 March and rValue on 15 January, that is 2 + 1 = 3.
        /// </summary>
        public static int MonthDifference(this DateTime lValue, DateTime rValue)
        {
            var monthDiff = (lValue.Month - rValue.Month) + 12 * (lValue.Year - rValue.Year);
            monthDiff = lValue.Day > rValue.Day ? monthDiff + 1: monthDiff;
            return monthDiff;
        }

        private static DateTime GetDateLimite(int periode)
        {
            var year = AppContext.Current.Exercice.StartDate.Year;
            switch (periode)
            {
                case 1: return new DateTime(year, 3, 31);
                case 2: return new DateTime(year, 6, 30);
                case 3: return new DateTime(year, 9, 30);
                default: return new DateTime(year, 12, 31);
            }
        }

        /// <summary>
        /// Null or non-positive ids get the default item: 60 days, payment mode 1.
        /// </summary>
        private static async Task<PaymentConditionItem> GetPayDealineAsync(int? conditionId)
        {
            if (conditionId == null || conditionId <= 0)
                return new PaymentConditionItem() { NumberOfDays = DEFAULT_DEADLINE, PaymentModeId = 1 };

            if (!_conditionItems.TryGetValue(conditionId.Value, out var condtionItems))
            {
                condtionItems = await AppContext.Current.GetPaymentConditionItemsAsync(conditionId.Value);
                _conditionItems.Add(conditionId.Value, condtionItems ?? new List<PaymentConditionItem>());
            }

            // The item with the most days wins. If the list is empty or that item has zero or
            // negative days, the default item is used.
            var item = condtionItems?.OrderByDescending(a => a.NumberOfDays).FirstOrDefault();
            return item != null && item.NumberOfDays > 0 ? item : new PaymentConditionItem { NumberOfDays = DEFAULT_DEADLINE, PaymentModeId = 1 };

        }
    }
}
