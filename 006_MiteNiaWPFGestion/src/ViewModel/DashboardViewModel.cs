/*
 * Drives the dashboard. Initialize creates the child view models for general statistics,
 * quotations, sales and purchase summaries and top products, then starts a load. LoadDataAsync
 * fills the commercial list once, with a leading "Tous" entry, and passes the selected
 * commercial's id to every child load; that entry stands for no particular commercial. Picking
 * another commercial or running RefreshCommand reloads every panel, and the child loads are
 * started without being awaited.
 */
using MiteNia.Common.WPF;
using MiteNia.Gestion.Service.Data;
using MiteNia.WPF.Gestion.ViewModel.Dashboard;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MiteNia.WPF.Gestion.ViewModel
{
    public class DashboardViewModel : ViewModelBase
    {
        #region Properties
        public RelayCommand RefreshCommand { get; set; }

        DashboardTopProduct _dashboardTopProduct;
        public DashboardTopProduct DashboardTopProduct
        {
            get { return _dashboardTopProduct; }
            set { _dashboardTopProduct = value; RaisePropertyChanged(); }
        }
        StateResumeViewModel _salesResumeViewModel;
        public StateResumeViewModel SalesResumeViewModel
        {
            get { return _salesResumeViewModel; }
            set { _salesResumeViewModel = value; RaisePropertyChanged(); }
        }
        StateResumeViewModel _purchasesResumeViewModel;
        public StateResumeViewModel PurchasesResumeViewModel
        {
            get { return _purchasesResumeViewModel; }
            set { _purchasesResumeViewModel = value; RaisePropertyChanged(); }
        }
        QuotationStaticsViewModel _quotationStaticsViewModel;
        public QuotationStaticsViewModel QuotationStaticsViewModel
        {
            get { return _quotationStaticsViewModel; }
            set { _quotationStaticsViewModel = value; RaisePropertyChanged(); }
        }

        DashBoardStaticsViewModel _staticsViewModel;
        public DashBoardStaticsViewModel StaticsViewModel
        {
            get { return _staticsViewModel; }
            set { _staticsViewModel = value; RaisePropertyChanged(); }
        }
        StaticsViewModel _currentTurnover;
        public StaticsViewModel CurrentTurnover
        {
            get { return _currentTurnover; }
            set { _currentTurnover = value; RaisePropertyChanged(); }
        }
        List<Commercial> _commercialsList;
        public List<Commercial> CommercialsList
        {
            get { return _commercialsList; }
            set { _commercialsList = value; RaisePropertyChanged(); }
        }
        Commercial _selectedCommercial;
        public Commercial SelectedCommercial
        {
            get { return _selectedCommercial; }
            // Every selection change reloads all panels before the change notification is raised.
            set { _selectedCommercial = value; LoadDataAsync(); RaisePropertyChanged(); }
        }
        #endregion
        #region Overriden Methods
        public override object Initialize(Dictionary<string, object> items = null)
        {
            RefreshCommand = new RelayCommand((op) => LoadDataAsync());
            // The children must exist before LoadDataAsync runs, because it calls into each of
            // them.
            StaticsViewModel = new DashBoardStaticsViewModel();
            QuotationStaticsViewModel = new QuotationStaticsViewModel();
            SalesResumeViewModel = new StateResumeViewModel("sales");
            PurchasesResumeViewModel = new StateResumeViewModel("purchases");
            DashboardTopProduct = new DashboardTopProduct();
            LoadDataAsync();
            return base.Initialize(items);
        }
        #endregion
        #region Methods
        public async void LoadDataAsync()
        {
            try
            {
                StartLoading();
                // The list is built only when it is missing or empty; later refreshes reuse it.
                if (CommercialsList == null || !CommercialsList.Any())
                {
                    var list = CommercialsList;
                    // The service is called only when the list is null. An existing empty list is
                    // kept as is, so it ends up holding just the "Tous" entry.
                    list = list ?? (await AppContext.Current.GetCommercialsAsync());
                    CommercialsList = list.ToList();
                    // The entry's Id is left unset, so the check below turns it into a null
                    // filter.
                    CommercialsList.Insert(0, new Commercial() { Name = "Tous" });
                    // Setting this re-enters LoadDataAsync through the setter. The list is
                    // non-empty by then, so the nested call skips this block and goes straight to
                    // the child loads.
                    SelectedCommercial = CommercialsList.FirstOrDefault();
                }

                int? commercialId = SelectedCommercial?.Id;
                // An id of 0 is passed to the children as null, the same as when nothing is
                // selected.
                if (commercialId == 0) commercialId = null;
                // These calls are not awaited, so the quotation panel's busy state is cleared as
                // soon as they return. For an asynchronous load, that may be before its data
                // arrives.
                QuotationStaticsViewModel.StartLoading();
                QuotationStaticsViewModel.LoadDataAsync(commercialId);
                LoadDataStaticsAsync(commercialId);
                SalesResumeViewModel.LoadDataAsync(commercialId);
                PurchasesResumeViewModel.LoadDataAsync(commercialId);
                DashboardTopProduct.LoadDataAsync(commercialId);
                QuotationStaticsViewModel.EndLoading();
            }
            catch (Exception ex)
            {
                // Failures are only logged, and EndLoading below still runs afterwards.
                MiteNia.Common.Log.Logger.TraceLog(MiteNia.Common.Log.LProjectEnum.GESTION_WPF, ex);
            }
            EndLoading();
        }
        private async void LoadDataStaticsAsync(int? commercialId)
        {
            var data = await AppContext.Current
                .GetDashboardStaticsAsync(commercialId);
            // A null response leaves the current turnover and the statistics as they were.
            if (data == null)
                return;
            if (data.TurnoverEvolutionList != null && data.TurnoverEvolutionList.Any())
            {
                // CurrentTurnover takes the period whose From–To range contains today; if none
                // does, the view model falls back to an empty Statics. TurnOver, however, sums
                // SalesWithoutTaxAmount over every period, so periods of 100, 200 and 300 give
                // 600.
                CurrentTurnover = new StaticsViewModel(data.TurnoverEvolutionList.FirstOrDefault(a => a.From <= DateTime.Today && a.To >= DateTime.Today))
                {
                    TurnOver = data.TurnoverEvolutionList.Sum(a => a.SalesWithoutTaxAmount)
                };
                // Statistics are passed on only when at least one period came back.
                StaticsViewModel.LoadDataStaticsAsync(data);
            }
        }
        #endregion
    }
}
