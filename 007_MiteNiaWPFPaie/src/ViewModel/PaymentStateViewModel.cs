/*
 * Lists bulletin payments for a chosen exercise period, payment method and payment type, plus a
 * fortnight order for fortnightly pay, with a salary total and a printable report. Initialize
 * wires the commands and starts LoadDataAsync. That method fills the type, order, period and
 * method lists, presets the selections through their fields and runs one refresh. After that,
 * changing any selection through its setter re-runs Refreash_State, which clears the grid, queries
 * the service and keeps only the newest reply using the _refreshVersion counter. The order picker
 * is shown only while the fortnight type (value 2) is selected.
 */
using MiteNia.Common.Log;
using MiteNia.Common.WPF;
using MiteNia.Paie.Service.Data;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace MiteNia.WPF.Paie.ViewModel
{
    class PaymentStateViewModel : ViewModelBase
    {
        #region Member Variables

        ObservableCollection<BulletinPaymentViewModel> _paymentList;
        List<CompanyExercicePeriodViewModel> _periodsList;
        List<PaymentMethod> _methodsList;
        CompanyExercicePeriodViewModel _selectedPeriod;
        PaymentMethod _selectedMethod;
        DSelectItem _selectedType;
        DSelectItem _selectedOrder;
        double _totalSalary;
        Visibility _orderVisibility;
        /// <summary>
        /// Each refresh that passes the selection check increments this counter; a reply is applied
        /// only if the number it captured still equals the field.
        /// </summary>
        int _refreshVersion;

        #endregion

        #region Public Properties

        public RelayCommand RefreshCommand { set; get; }
        public RelayCommand PrintCommand { set; get; }

        public ObservableCollection<DSelectItem> PaymentTypeList { set; get; }
        public ObservableCollection<DSelectItem> OrderList { set; get; }
        public double TotalSalary
        {
            get { return _totalSalary; }
            set { _totalSalary = value; RaisePropertyChanged("TotalSalary"); }
        }

        public ObservableCollection<BulletinPaymentViewModel> PaymentList
        {
            get { return _paymentList; }
            set { _paymentList = value; RaisePropertyChanged("PaymentList"); }
        }
        public List<CompanyExercicePeriodViewModel> PeriodsList
        {
            get { return _periodsList; }
            set { _periodsList = value; RaisePropertyChanged("PeriodsList"); }
        }

        public CompanyExercicePeriodViewModel SelectedPeriod
        {
            get { return _selectedPeriod; }
            // Refreash_State runs before the change notification and returns at its first await.
            set { _selectedPeriod = value; Refreash_State(); RaisePropertyChanged("SelectedPeriod"); }
        }
        public DSelectItem SelectedType
        {
            get { return _selectedType; }
            set
            {
                _selectedType = value;

                // Value 2 is the "Quinzaine" entry; any other type hides the order picker.
                if (value.Value == 2)
                    OrderVisibility = Visibility.Visible;
                else
                {
                    // The order is cleared through the field instead of SelectedOrder, so only the
                    // single Refreash_State below runs. For example, switching from Quinzaine with
                    // order 1 to Mensuel sends type 3 with a null order.
                    _selectedOrder = null;
                    OrderVisibility = Visibility.Collapsed;
                }

                Refreash_State();
                // These notifications are raised after the refresh starts, so the view picks up
                // the new visibility, the type and the cleared order.
                RaisePropertyChanged("OrderVisibility");
                RaisePropertyChanged("SelectedType");
                RaisePropertyChanged("SelectedOrder");
            }
        }
        public DSelectItem SelectedOrder
        {
            get { return _selectedOrder; }
            set { _selectedOrder = value; Refreash_State(); RaisePropertyChanged("SelectedOrder"); }
        }

        public Visibility OrderVisibility
        {
            get { return _orderVisibility; }
            set { _orderVisibility = value; RaisePropertyChanged("SelectedOrder"); }
        }

        public List<PaymentMethod> MethodsList
        {
            get { return _methodsList; }
            set { _methodsList = value; RaisePropertyChanged("MethodsList"); }
        }

        public PaymentMethod SelectedMethod
        {
            get { return _selectedMethod; }
            set { _selectedMethod = value; Refreash_State(); RaisePropertyChanged("SelectedMethod"); }
        }
        #endregion
        public override object Initialize(Dictionary<string, object> items)
        {
            #region Setup Commands

            // Refresh is enabled only when both a period and a method are selected, which matches
            // the check inside Refreash_State.
            RefreshCommand = new RelayCommand((op) => Refreash_State(),
                (op) => SelectedPeriod != null && SelectedMethod != null);

            PrintCommand = new RelayCommand(Print, (op) => PaymentList != null && PaymentList.Any());

            #endregion

            // LoadDataAsync runs synchronously up to its first await, so the type and order lists
            // and the default type already exist when OrderVisibility is collapsed below.
            LoadDataAsync();


            // The default type is "Mensuel" (value 3), so the order picker starts hidden.
            OrderVisibility = Visibility.Collapsed;

            return base.Initialize(items);
        }

        void Print(object obj)
        {
            try
            {
                // The report model goes into the shared items before the viewer is opened; the
                // helper also receives the selected period's Months and the selected method.
                AppContext.Items["ReportViewerViewModel"] =
                    new ReportViewerViewModel
                    {
                        Title = "Aperçu - état paiements",
                        TypeId = Guid.Parse("defeeefd-6e3c-4e6c-94bb-e5eeea4ffc07"),
                        EmbeddedResourceName = "States.st_payment_state_Model_01.rdlc",
                        ReportDataTableList = new List<System.Data.DataTable>
                        {
                            PaymentList == null ? null : Helper.ReportHelper.GetPaymentStateData(PaymentList.ToList(),SelectedPeriod.Months,SelectedMethod)
                        }
                    };

                AppContext.AppViewModel?.OpenCommand?.Execute("ShowReportViewer");
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_WPF, ex);
            }
        }

        async void LoadDataAsync()
        {

            try
            {
                PaymentTypeList = new ObservableCollection<DSelectItem>
                {
                    new DSelectItem {Text="Mensuel", Value = 3},
                    new DSelectItem {Text="Quinzaine", Value = 2}
                };

                // Selections are set through their backing fields in this method so no setter
                // starts its own refresh; one set of notifications and a single Refreash_State
                // follow at the end.
                _selectedType = PaymentTypeList.FirstOrDefault();

                OrderList = new ObservableCollection<DSelectItem>
                {
                    new DSelectItem { Text ="1ére quinzaine",Value = 1},
                    new DSelectItem { Text ="2éme quinzaine",Value = 2}
                };

                var plist = await AppContext.Current.GetCompanyExercicePeriodsAsync();

                PeriodsList = plist?.ConvertAll(a => new CompanyExercicePeriodViewModel(a));

                // The period whose Id matches the application's current period is preselected; if
                // none matches, it stays null and the final refresh does nothing.
                _selectedPeriod = PeriodsList.FirstOrDefault(a => a.Id == AppContext.Current.Period.Id);

                MethodsList = await AppContext.Current.GetPaymentMethodsAsync();
                // The first payment method is preselected.
                _selectedMethod = MethodsList.FirstOrDefault();

                RaisePropertyChanged("SelectedPeriod");
                RaisePropertyChanged("SelectedType");
                RaisePropertyChanged("SelectedMethod");

                Refreash_State();
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_WPF, ex);
            }
        }

        public async void Refreash_State()

        {
            try
            {
                if (SelectedMethod != null && SelectedPeriod != null)
                {
                    // The grid is emptied at once so rows from the previous selection are not
                    // shown while the request runs.
                    PaymentList = new ObservableCollection<BulletinPaymentViewModel>();
                    // For example, a period change takes version 1, then a method change takes 2
                    // before the first reply arrives. Reply 1 no longer matches 2 and is
                    // discarded, so only reply 2 fills the grid.
                    var version = ++_refreshVersion;

                    // The order is cleared whenever a non-fortnight type is chosen, so monthly
                    // queries pass a null order.
                    var plist = await AppContext.Current.GetBulletinPaymentsAsync(SelectedPeriod?.Id, SelectedMethod?.Id, SelectedType?.Value
                        , SelectedOrder?.Value);

                    if (version != _refreshVersion)
                        return;

                    PaymentList = new ObservableCollection<BulletinPaymentViewModel>(plist.ConvertAll(a => new BulletinPaymentViewModel(a)));

                    // TotalSalary is the sum of Amount over the displayed rows and changes only
                    // when a reply is applied.
                    TotalSalary = PaymentList.Sum(a => a.Amount);
                }
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_WPF, ex);
            }


        }

        #region constructor
        public PaymentStateViewModel()
        {
        }
        #endregion
    }
}
