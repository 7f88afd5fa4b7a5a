using MiteNia.Common.Log;
using MiteNia.Common.Util;
using MiteNia.Common.WPF;
using MiteNia.Gestion.Service.Data;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace MiteNia.WPF.Gestion.ViewModel
{
    /// <summary>
    /// Products sold before to the customer put in AppContext.Items under
    /// "SelectedCustomerForSuggestion"; the document reads the ticked ones after the window closes.
    /// </summary>
    public class SuggestionListViewModel : ViewModelBase
    {
        private ObservableCollection<SuggestionViewModel> _suggestionList;

        public ObservableCollection<SuggestionViewModel> SuggestionList { get => _suggestionList; set { _suggestionList = value; RaisePropertyChanged(); } }
        public RelayCommand ValidateCommand { get; set; }

        public override object Initialize(Dictionary<string, object> items = null)
        {
            CloseCommand = new RelayCommand(op => { SuggestionList?.Clear(); CloseAction?.Invoke(); });
            ValidateCommand = new RelayCommand(op => CloseAction?.Invoke());
            LoadDataAsync();
            return this;
        }

        private async void LoadDataAsync()
        {
            StartLoading();
            try
            {
                // The key is read once and removed, so the next suggestion window asks again.
                var customer = AppContext.Items.Existe("SelectedCustomerForSuggestion") ? AppContext.Items["SelectedCustomerForSuggestion"] as Customer : null;
                AppContext.Items.Remove("SelectedCustomerForSuggestion");
                var list = customer != null ? await AppContext.Current.GetProductSuggestion(customer.Id) : new List<Suggestion>();
                SuggestionList = new ObservableCollection<SuggestionViewModel>(list.ConvertAll(a => new SuggestionViewModel(a)));
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
            }
            EndLoading();
        }
    }
}
