/*
 * Base for a search box with a drop-down of matches. Typing into SearchItem opens the pop-up and
 * asks the derived class to search, or clears the selection when the text is blank. Picking an
 * item copies its FullName into the search text and its Id into ItemId, closes the pop-up and
 * calls ItemChanged.
 */
using MiteNia.Common.WPF;
using System;
using System.Collections.ObjectModel;

namespace MiteNia.WPF.Paie.ViewModel
{
    public abstract class PopUpViewModelBase<TModel> : ViewModelBase
        where TModel: class, ISearchableItem
    {
        #region model

        private ObservableCollection<TModel> _itemsList;
        private TModel _selectedItem;
        private bool _isItemPopUpOpen;

        protected string _searchItem;

        public abstract Guid? ItemId { get; set; }
        public abstract void ItemChanged();

        public bool IsItemPopUpOpen { get => _isItemPopUpOpen; set { _isItemPopUpOpen = value; RaisePropertyChanged("IsItemPopUpOpen", !HasChanged); } }
        public ObservableCollection<TModel> ItemsList { get => _itemsList; set { _itemsList = value; RaisePropertyChanged("ItemsList", !HasChanged); } }
        public TModel SelectedItem
        {
            get => _selectedItem;
            set
            {
                _selectedItem = value;
                _searchItem = _selectedItem?.FullName ?? string.Empty;
                // Clearing the selection sets ItemId to Guid.Empty, not null.
                ItemId = _selectedItem?.Id ?? Guid.Empty;
                IsItemPopUpOpen = false;
                ItemChanged();

                // Only SearchItem is announced here, so a bound text box shows the chosen item's
                // name.
                RaisePropertyChanged("SearchItem");
            }
        }

        public string SearchItem
        {
            get => _searchItem;
            set
            {
                _searchItem = value;
                IsItemPopUpOpen = true;
                RaisePropertyChanged("SearchItem");

                if (string.IsNullOrWhiteSpace(_searchItem))
                    SelectedItem = default(TModel);
                else
                    SearchItemsAsync();
            }
        }
        #endregion model

        protected abstract void SearchItemsAsync();
    }
}
