/*
 * Base view model for picking a customer or supplier by typed name. Typing into SearchThird opens
 * the popup and starts a search that refills ThirdPartyList. Setting SelectedThird copies the name
 * back, sets ThirdId, closes the popup and calls ThirdChanged.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using MiteNia.Common.Log;
using MiteNia.Common.WPF;
using MiteNia.Gestion.Service.Data;

namespace MiteNia.WPF.Gestion.ViewModel.Common
{
  public abstract class ThirdBasedViewModel<TModel> : ViewModelBase where TModel: Third
  {
    private ObservableCollection<Third> _thirdList;
    private Third _selectedThird;
    private bool _isThirdPopUpOpen;
    protected string _searchThird;

    public bool IsThirdPopUpOpen
    {
      get => _isThirdPopUpOpen;
      set
      {
        _isThirdPopUpOpen = value;
        RaisePropertyChanged(nameof(IsThirdPopUpOpen), !HasChanged);
      }
    }

    public ObservableCollection<Third> ThirdPartyList
    {
      get => _thirdList;
      set
      {
        _thirdList = value;
        RaisePropertyChanged(nameof(ThirdPartyList), !HasChanged);
      }
    }

    public Third SelectedThird
    {
      get => _selectedThird;
      set
      {
        _selectedThird = value;
        // Sets the backing field, not SearchThird, so choosing an item neither reopens the popup
        // nor starts a search. The SearchThird notification is raised by hand at the end instead.
        _searchThird = _selectedThird?.Name ?? string.Empty;
        ThirdId = _selectedThird?.Id ?? 0;
        IsThirdPopUpOpen = false;
        ThirdChanged();
        RaisePropertyChanged(nameof(SearchThird));
      }
    }

    public string SearchThird
    {
      get => _searchThird;
      set
      {
        _searchThird = value;
        IsThirdPopUpOpen = true;
        RaisePropertyChanged(nameof(SearchThird));

        // Blank text clears the selection, which sets ThirdId to 0, calls ThirdChanged and closes
        // the popup just opened.
        if (string.IsNullOrWhiteSpace(_searchThird))
          SelectedThird = null;
        else
          SearchThirdsAsync();
      }
    }

    public abstract int ThirdId { get; set; }

    public abstract void ThirdChanged();

    /// <summary>
    /// Runs as async void, so callers do not wait for it. Failures are logged and leave the current
    /// list as it was.
    /// </summary>
    protected async void SearchThirdsAsync()
    {
      try
      {
        // TModel set to Customer searches customers; any other TModel searches suppliers. A null
        // result list becomes an empty collection.
        if (typeof(TModel) == typeof(Customer))
        {
          var result = await AppContext.Current.GetCustomersAsync(null, _searchThird, true, null, null, 1, 20);
          ThirdPartyList = new ObservableCollection<Third>(result.List ?? new List<Customer>());
        }
        else
        {
          var result = await AppContext.Current.GetSuppliersAsync(null, _searchThird, 1, 20);
          ThirdPartyList = new ObservableCollection<Third>(result.List ?? new List<Supplier>());
        }
      }
      catch (Exception e)
      {
        Logger.TraceLog(LProjectEnum.GESTION_WPF, e);
      }
    }
  }
}
