/*
 * List view model with a selected item, an item collection and edit, add, remove and refresh
 * commands. Each setter stores the value first and then raises the change notification with the
 * negated HasChanged flag. Initialize only forwards to the base class.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Newtonsoft.Json;

namespace MiteNia.Common.WPF
{
    public class ListViewModelBase<T> : ViewModelBase where T : class
    {
        public RelayCommand EditCommand { get; set; }
        public RelayCommand AddCommand { get;  set; }
        public RelayCommand RemoveCommand { get; set; }
        public RelayCommand RefreshCommand { get; set; }

        T _selected;
        public T Selected
        {
            get { return _selected; }
            set
            {
                _selected = value;
                RaisePropertyChanged("Selected", !HasChanged);
            }
        }

        ObservableCollection<T> _items;
        public ObservableCollection<T> Items
        {
            get
            {
                return _items;
            }

            set
            {
                _items = value;
                RaisePropertyChanged("Items", !HasChanged);
            }
        }

        public override object Initialize(Dictionary<string, object> items = null)
        {
            return base.Initialize(items);
        }
    }
}
