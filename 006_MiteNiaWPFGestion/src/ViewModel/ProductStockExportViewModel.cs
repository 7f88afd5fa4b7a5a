/*
 * View model for a product stock export dialog: it loads product families asynchronously into a
 * tree and lets the user pick a family and enter keywords. Picking a tree node sets FamilyTree,
 * which also updates FamilyName. Export and Cancel both close the dialog, and only Export sets
 * DoExport, so after closing DoExport tells which button ended it.
 */
using MiteNia.Common.WPF;
using MiteNia.Gestion.Service.Data;
using MiteNia.WPF.Gestion.Helper;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Collections.Generic;

namespace MiteNia.WPF.Gestion.ViewModel
{
    public class ProductStockExportViewModel : ViewModelBase
    {
        private ObservableCollection<FamilyTreeViewModel> _productsFamiliesTreeList;
        private bool _familyButton = false;
        private bool _isOpen = false;
        private FamilyTreeViewModel _familyTree;
        private string _keywords;
        private string _familyName;

        public RelayCommand ExportCommand { get; set; }

        public RelayCommand CancelCommand { get; set; }

        /// <summary>
        /// Stays false unless Export ran, because Cancel closes without touching it.
        /// </summary>
        public bool DoExport { get; set; }

        public FamilyTreeViewModel FamilyTree
        {
            get
            {
                return _familyTree;
            }
            set
            {
                _familyTree = value;
                // A null family gives an empty FamilyName, not null.
                this.FamilyName = _familyTree?.Name ?? string.Empty;
                RaisePropertyChanged("FamilyTree", true);
            }
        }

        public string FamilyName
        {
            get
            {
                return _familyName;
            }
            set
            {
                _familyName = value;
                RaisePropertyChanged("FamilyName", true);
            }
        }

        public string Keywords
        {
            get
            {
                return _keywords;
            }
            set
            {
                _keywords = value;
                RaisePropertyChanged("Keywords", false);
            }
        }

        public bool FamilyButton
        {
            get
            {
                return _familyButton;
            }
            set
            {
                _familyButton = value;
                // Toggling the family button opens or closes the popup to match it.
                this.IsOpen = _familyButton;
                RaisePropertyChanged("FamilyButton", !HasChanged);
            }
        }

        public bool IsOpen
        {
            get
            {
                return _isOpen;
            }
            set
            {
                _isOpen = value;
                RaisePropertyChanged("IsOpen", !HasChanged);
            }
        }

        public ObservableCollection<FamilyTreeViewModel> ProductsFamiliesTreeList
        {
            get { return _productsFamiliesTreeList; }
            set
            {
                _productsFamiliesTreeList = value;
                RaisePropertyChanged("ProductsFamiliesTreeList", true);
            }
        }

        public override object Initialize(Dictionary<string, object> items = null)
        {
            this.CancelCommand = new RelayCommand((op) => CloseAction());
            this.ExportCommand = new RelayCommand(Export);

            // Not awaited, so Initialize returns before the family list arrives, and
            // ProductsFamiliesTreeList stays null until the load finishes.
            LoadDataAsync();

            return base.Initialize(items);
        }

        private void Export(object obj)
        {
            this.DoExport = true;
            this.CloseAction();
        }


        protected async void LoadDataAsync()
        {
            List<ProductFamily> productsFamilies = await AppContext.Current.GetProductsFamiliesAsync();
            // OnAPropertyChanged is handed to the helper that builds the tree, so it can be
            // notified when the nodes it creates change.
            ProductsFamiliesTreeList = ProductHelper.ToTreeView(productsFamilies, OnAPropertyChanged);
        }

        private void OnAPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only selection changes matter. The static SelectedItem is read rather than the
            // sender, and a null selection keeps the family chosen before.
            if (e.PropertyName == "IsSelected")
            {
                if (FamilyTreeViewModel.SelectedItem != null)
                    FamilyTree = (FamilyTreeViewModel)FamilyTreeViewModel.SelectedItem;
            }
        }
    }
}
