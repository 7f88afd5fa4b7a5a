/*
 * Holds paging state in a Pagination object and exposes it for binding. Setting Total or Size
 * rebuilds PageList, the navigation commands move Page within the numbers in PageList, and Summary
 * formats the visible range. The item kind given at construction only decides which total panels
 * are shown. Page and SelectedPage both write _pagination.Page directly, so they stay in step only
 * through what each setter raises.
 */
using MiteNia.Common.Communication;
using MiteNia.Common.WPF;
using MiteNia.Gestion.Service.Data.Enum;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using static MiteNia.Gestion.Service.Data.Enum.ItemsEnum;

namespace MiteNia.WPF.Gestion.ViewModel
{
    internal class PaginationViewModel : ViewModelBase
    {
        #region Private Members

        private Pagination _pagination;
        private ItemsEnum? _item;
        private ObservableCollection<DSelectItem> _pageList;
        private DSelectItem _selectedPage;

        #endregion

        #region Public Properties
        public RelayCommand FirstCommand { get; set; }
        public RelayCommand PreviousCommand { get; set; }
        public RelayCommand NextCommand { get; set; }
        public RelayCommand LastCommand { get; set; }

        public Pagination Pagination { get => _pagination;
            set 
            {
                // _pagination is set in the constructor, so this check passes after construction;
                // a null value is swapped for an empty Pagination.
                if (_pagination != null)
                {
                    _pagination = value ?? new Pagination();
                    Reload();
                    // An empty property name tells WPF bindings to refresh every property of this
                    // object.
                    RaisePropertyChanged(string.Empty, true);
                }
            }
        }

        public int Page { get => _pagination.Page;
            set
            {
                // Negative pages are ignored; 0 and pages beyond PageList are accepted as they
                // are.
                if (value >= 0)
                {
                    _pagination.Page = value;
                    RaisePropertyChanged(nameof(Page), true);
                    RaisePropertyChanged(nameof(Summary), true);
                }             
            }              
        }
        /// <summary>
        /// Total and Size do nothing when the value is unchanged, so PageList is rebuilt only on a
        /// real change.
        /// </summary>
        public int Total { get => _pagination.Total; set { if (_pagination.Total != value) { _pagination.Total = value; Reload(); RaisePropertyChanged(nameof(Total), true); } }  }
        public int Size { get => _pagination.Size; set { if (_pagination.Size != value) { _pagination.Size = value; Reload(); RaisePropertyChanged(nameof(Size), true); } } }
        public ObservableCollection<DSelectItem> PageList { get => _pageList; set { _pageList = value; RaisePropertyChanged(nameof(PageList), true); } }
        /// <summary>
        /// Writes _pagination.Page without going through the Page setter, so Page and Summary are
        /// not raised again; a null selection keeps the previous page.
        /// </summary>
        public DSelectItem SelectedPage { get => _selectedPage; set { if (value != null) { _selectedPage = value; _pagination.Page = value.Value; } RaisePropertyChanged(nameof(SelectedPage), true); } }

        public string Summary
        {
            get
            {
                // Caps the last shown item at Total. Example: with Size 10 and Total 25, Page 2
                // gives 11 to 20, and Page 3 gives 21 to 25 because 30 exceeds 25.
                int max = Page * Size < Total ? Page * Size : Total;
                string summary= string.Format("Affichage de l'élément {0} à {1} sur {2} éléments", (Page - 1) * Size + 1, max, Total);
                return summary;
            }
        }   

        public double TotalWithoutTaxAmount { get => _pagination.TotalWithoutTaxAmount; set { _pagination.TotalWithoutTaxAmount=value; RaisePropertyChanged(nameof(TotalWithoutTaxAmount), true); } }
        public double TotalTavAmount { get => _pagination.TotalTavAmount; set { _pagination.TotalTavAmount=value; RaisePropertyChanged(nameof(TotalTavAmount), true); } }
        public double TotalAdvancePayment { get => _pagination.TotalAdvancePayment; set { _pagination.TotalAdvancePayment=value; RaisePropertyChanged(nameof(TotalAdvancePayment), true); } }
        public double TotalTTC { get => _pagination.TotalTTC; set { _pagination.TotalTTC=value; RaisePropertyChanged(nameof(TotalTTC), true); } }

        /// <summary>
        /// With no item kind given, both panels stay visible; AdvanceVisibility also hides them for
        /// Bank.
        /// </summary>
        public Visibility TotalDetailsVisibility => _item == ItemsEnum.CustomerInvoice ||  _item == ItemsEnum.InvoiceState || _item == ItemsEnum.BLDetail || _item == ItemsEnum.Quotation ? Visibility.Collapsed : Visibility.Visible;

        public Visibility AdvanceVisibility => _item == ItemsEnum.CustomerInvoice || _item == ItemsEnum.InvoiceState || _item == ItemsEnum.BLDetail || _item == ItemsEnum.Quotation || _item == ItemsEnum.Bank ? Visibility.Collapsed : Visibility.Visible;
               
        #endregion

        #region Override Methods

        public override object Initialize(Dictionary<string, object> items = null)
        {
            FirstCommand = new RelayCommand(NavigateFirst, CanNavigateFirst);
            LastCommand = new RelayCommand(NavigateLast, CanNavigateLast);
            // Next reuses the "last" guard and Previous the "first" guard, so they are enabled
            // while Page is not the highest or lowest number in PageList.
            NextCommand = new RelayCommand(NavigateNext, CanNavigateLast);
            PreviousCommand = new RelayCommand(NavigatePrevious, CanNavigateFirst);
            return base.Initialize(items);
        }

        #endregion

        #region Private Methods
        private void NavigatePrevious(object obj)
        {
            Page = Page - 1;
        }

        private void NavigateNext(object obj)
        {
            Page = Page + 1;
        }

        private void NavigateLast(object obj)
        {
            // With an empty or null PageList this falls back to page 1.
            Page = PageList != null && PageList.Any() ? PageList.Max(a => a.Value) : 1;
        }

        private bool CanNavigateLast(object obj)
        {
            // An empty or null PageList disables the command.
            return PageList != null && PageList.Any() ? Page != PageList?.Max(a => a.Value) : false;
        }

        private void NavigateFirst(object obj)
        {
            Page = PageList != null && PageList.Any() ? PageList.Min(a => a.Value) : 1;
        }

        private bool CanNavigateFirst(object obj)
        {
            return PageList != null && PageList.Any() ? Page != PageList?.Min(a => a.Value) : false;
        }

        public void Reload()
        {
            PageList?.Clear();
            // Ceiling of Total / Size: Total 25 and Size 10 give 2 + 1 = 3 pages, and Total 0
            // gives no pages. Size 0 throws DivideByZeroException.
            int pageCount = Total % Size == 0 ? Total / Size : Total / Size + 1;
            // Page and SelectedPage are not adjusted, so they can point past the rebuilt list.
            foreach (int page in Enumerable.Range(1, pageCount))
            {
                PageList.Add(new DSelectItem() { Text = string.Format("{0}", page), Value = page });
            }
        } 
        
        #endregion


        #region Constructors
        public PaginationViewModel(ItemsEnum? item=null)
        {
            _pagination = new Pagination();
            _item = item;
            // Starts with a single page 1, so SelectedPage, and through it Pagination.Page, begin
            // at 1.
            PageList = new ObservableCollection<DSelectItem>() { new DSelectItem() { Text = "1", Value = 1 } };
            SelectedPage = PageList?.FirstOrDefault();
        }

        /// <summary>
        /// Chains with no item kind, which leaves both total panels visible.
        /// </summary>
        public PaginationViewModel() : this(null)
        {
        }
       
        #endregion
    }
}
