/*
 * Builds a dashboard summary of either sales or purchases for the current Exercice period. The key
 * passed to the constructor selects the branch in LoadDataAsync. That method sets the title from
 * the period bounds, fetches the matching summary through AppContext, and replaces Items with a
 * fixed list of labelled amounts. All of this runs between StartLoading and EndLoading.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using MiteNia.Common.WPF;
using MiteNia.Gestion.Service.Data;

namespace MiteNia.WPF.Gestion.ViewModel.Dashboard
{
    public class StateResumeViewModel : ViewModelBase
    {
        #region Variables
        /// <summary>
        /// Selects the summary kind: only "sales" or "purchases" trigger a load. Any other value
        /// makes LoadDataAsync only toggle loading, leaving Title and Items untouched. That
        /// includes null, which the parameterless constructor leaves here.
        /// </summary>
        private readonly string resume;

        private string _title;

        /// <summary>
        /// Replaced wholesale on each successful load rather than edited in place, so bindings are
        /// notified through the Items setter.
        /// </summary>
        private ObservableCollection<StateResumeItemViewModel> _items;
        #endregion

        #region Properties 

        public string Title
        {
            get { return _title; }
            set
            {
                _title = value;
                RaisePropertyChanged(nameof(Title), false);
            }
        }

        public ObservableCollection<StateResumeItemViewModel> Items
        {
            get { return _items; }
            set
            {
                _items = value;
                RaisePropertyChanged(nameof(Items), false);
            }
        }
        #endregion

        #region Constructors
        public StateResumeViewModel(string resume)
        {
            this.resume = resume;
        }

        public StateResumeViewModel()
        {
        }
        #endregion

        public override object Initialize(Dictionary<string, object> items = null)
        {
            return base.Initialize(items);
        }

        /// <summary>
        /// Callers cannot await this method. commercialId reaches only the sales query; the
        /// purchases branch ignores it.
        /// </summary>
        public async void LoadDataAsync(int? commercialId)
        {
            StartLoading();
            // Plain string equality is ordinal and case-sensitive, so "Sales" matches neither
            // branch.
            if (resume == "sales")
            {
                // Both bounds use the dd/MM/yyyy format and come from the current Exercice. The
                // title is set before the fetch, so it changes even if the summary comes back
                // null.
                this.Title = $"VENTES ({AppContext.Current.Exercice.StartDate:dd/MM/yyyy} - " + $"{AppContext.Current.Exercice.EndDate:dd/MM/yyyy})";
                var sResume = await AppContext.Current.GetSalesResumeAsync(commercialId: commercialId);
                // A null summary keeps the previous Items, which are still null on a first load.
                if (sResume != null)
                {
                    // Five rows in fixed display order, each pairing a label with one amount from
                    // the sales summary.
                    this.Items = new ObservableCollection<StateResumeItemViewModel>
                    {
                        new StateResumeItemViewModel
                        {
                            Name = "Devis non transferés",
                            Value = sResume.QutationWithoutTaxAmount
                        },
                        new StateResumeItemViewModel
                        {
                            Name = "Commandes non soldés",
                            Value = sResume.OrderWithoutTaxAmount
                        },
                        new StateResumeItemViewModel
                        {
                            Name = "Bons de livraison non facturés",
                            Value = sResume.DeliveryWithoutTaxAmount
                        },
                        new StateResumeItemViewModel
                        {
                            Name = "Factures non réglées",
                            Value = sResume.InvoiceWithoutTaxAmount
                        },
                        new StateResumeItemViewModel
                        {
                            Name = "Avoirs non réglés",
                            Value = sResume.HaveWithoutTaxAmount
                        },
                    };
                }
            }
            else if (resume == "purchases")
            {
                this.Title = $"ACHATS ({AppContext.Current.Exercice.StartDate:dd/MM/yyyy} - " + $"{AppContext.Current.Exercice.EndDate:dd/MM/yyyy})";
                var pResume = await AppContext.Current.GetPurchasesResumeAsync();
                if (pResume != null)
                {
                    this.Items = new ObservableCollection<StateResumeItemViewModel>
                    {
                        new StateResumeItemViewModel
                        {
                            // Purchases show four rows: there is no quotation row, and receipts
                            // take the place of deliveries.
                            Name = "Commandes non soldés",
                            Value = pResume.OrderWithoutTaxAmount
                        },
                        new StateResumeItemViewModel
                        {
                            Name = "Bons de réception non facturés",
                            Value = pResume.ReceiptWithoutTaxAmount
                        },
                        new StateResumeItemViewModel
                        {
                            Name = "Factures non réglées",
                            Value = pResume.InvoiceWithoutTaxAmount
                        },
                        new StateResumeItemViewModel
                        {
                            Name = "Avoirs non réglés",
                            Value = pResume.HaveWithoutTaxAmount
                        },
                    };
                }
            }
            // Runs whichever branch was taken, including when neither matched.
            EndLoading();
        }
    }
}
