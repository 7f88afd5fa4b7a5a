/*
 * Manages the editable list of receipts for the current exercise. Initialize builds commands gated
 * by the user's right, then LoadDataAsync pulls months, payment methods, receipts and that right
 * from AppContext.Current. Each receipt is wrapped in an ExerciceReceiptViewModel, and HasChanged
 * is raised when rows are added or removed or when a row reports its own HasChanged. Save sends
 * only changed rows and then reloads the whole list; Delete drops unsaved rows locally and asks
 * before deleting stored ones.
 */
using MiteNia.Common.Exception;
using MiteNia.Common.Log;
using MiteNia.Common.Util;
using MiteNia.Common.WPF;
using MiteNia.Paie.Service.Data;
using MiteNia.Paie.Service.Data.Enum;
using MiteNia.WPF.Paie.Helper;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace MiteNia.WPF.Paie.ViewModel
{
    class ExerciceReceiptListViewModel : ViewModelBase
    {
        #region Fields
        private ObservableCollection<ExerciceReceiptViewModel> _receiptList;
        private List<PaymentMethod> _paymentMethodList;
        /// <summary>
        /// Holds the enum's default value until LoadDataAsync reads the real right; every command
        /// checks it against Full.
        /// </summary>
        private AccessTypeEnum _userRight;
        #endregion
        #region Properties
        #region Commands
        public RelayCommand AddCommand { get; set; }
        public RelayCommand SaveCommand { get; set; }
        public RelayCommand EditCommand { get; set; }
        public RelayCommand DeleteCommand { get; set; }

        #endregion
        public ExerciceReceiptViewModel SelectedReceipt { get; set; }
        /// <summary>
        /// True for any right other than Full, so views can lock editing.
        /// </summary>
        public bool ReadOnly => _userRight != AccessTypeEnum.Full;
        public ObservableCollection<ExerciceReceiptViewModel> ReceiptList 
        { 
            // Created lazily so bindings and the Add count check never see null before loading
            // finishes.
            get { return _receiptList ?? (_receiptList = new ObservableCollection<ExerciceReceiptViewModel>()); }
            set
            {
                _receiptList = value;
                RaisePropertyChanged("ReceiptList", true);
            }
        }
        public List<PaymentMethod> PaymentMethodList 
        { 
            get { return _paymentMethodList ?? (_paymentMethodList = new List<PaymentMethod>()); }
            set
            {
                // A null assignment is ignored and the previous list is kept, so a null result
                // from the service leaves the old choices in place.
                if (value != null)
                {
                    _paymentMethodList = value;
                    RaisePropertyChanged("PaymentMethodList", true);
                }
            }
        }

        public List<DSelectItem> MonthsList { get; set; }
        #endregion
        #region Constructors
        public ExerciceReceiptListViewModel()
        {

        }
        #endregion
        #region Methods
        #region Commands Methods
        public override object Initialize(Dictionary<String, Object> items)
        {
            CloseCommand = new RelayCommand(op => CloseAction());
            AddCommand = new RelayCommand(op =>
            {
                // New rows are dated today; the collection change they cause sets HasChanged, so
                // Save becomes available.
                ReceiptList.Add(new ExerciceReceiptViewModel() { Date = DateTime.Today });
            }, op => ReceiptList.Count < 12 && _userRight == AccessTypeEnum.Full);
            SaveCommand = new RelayCommand(Save, op => HasChanged && _userRight == AccessTypeEnum.Full);
            DeleteCommand = new RelayCommand(Delete, op => SelectedReceipt != null && _userRight == AccessTypeEnum.Full);
            // LoadDataAsync is async void, so Initialize returns once it hits its first await;
            // until then the list is empty and the right is the default.
            LoadDataAsync();
            return base.Initialize(items);
        }
        /// <summary>
        /// Méthod de suppression de la quittance sélectionnée
        /// </summary>
        /// <param name="obj"></param>
        private async void Delete(object obj)
        {
            try
            {
                // An empty Id marks a row never saved, which is removed without asking; a stored
                // row is removed only after confirmation and a true result from the service.
                if (SelectedReceipt.Id != Guid.Empty)
                {
                    if (Utility.AlerteQuestion("Êtes-vous sûr de vouloir supprimer cette quittance ?"))
                    {
                        if (await AppContext.Current.DeleteExerciceReceiptAsync(SelectedReceipt.Id))
                        {
                            ReceiptList.Remove(SelectedReceipt);
                        }
                    }
                }
                else
                { ReceiptList.Remove(SelectedReceipt); }
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_WPF, ex);
                Utility.AlerteError("⚠️ L'opération n'a pas réussi, contacter l'administrateur svp !!!");
            }
        }
        /// <summary>
        /// Méthod d'enregistrement des quittances d'exercice
        /// </summary>
        /// <param name="obj"></param>
        public override async void Save(object obj = null)
        {
            try
            {
                // Only rows whose HasChanged is true are sent, each stamped with the current
                // exercise Id before saving.
                List<ExerciceReceipt> RList = ReceiptList?.Where(a => a.HasChanged).Select(a => a.ExerciceReceipt).ToList();
                RList?.ForEach(a => a.ExerciceId = AppContext.Current.Exercice.Id);
                await AppContext.Current.SaveExerciceReceiptListAsync(RList);
                Utility.AlerteSuccess("💾 Vos informations ont été enregistrées avec succès.");
                // Reloaded after saving so new rows get their stored Ids; the change handlers are
                // attached again so later edits still set HasChanged here.
                List<ExerciceReceipt> rList = await AppContext.Current.GetExerciceReceiptsAsync();
                ReceiptList = new ObservableCollection<ExerciceReceiptViewModel>(rList?.ConvertAll(a => new ExerciceReceiptViewModel(a)));
                // Attached after the collection is built, because filling it through the
                // constructor raises no CollectionChanged, so the reload itself does not mark the
                // list changed.
                ReceiptList.CollectionChanged += (sender, e) => { HasChanged = true; };
                ReceiptList?.ToList()?.ForEach(a => a.PropertyChanged += A_PropertyChanged);
            }
            catch (MiteNiaNonSaveException ex)
            {
                Utility.AlerteError("⚠️ L'opération n'a pas réussi, contacter l'administrateur svp !!!"); ;
                Logger.TraceLog(LProjectEnum.PAIE_WPF, ex);
            }
        }
        #endregion
        #region Others Methods
        private async void LoadDataAsync()
        {
            try
            {
                // Set before the first await, so months are ready when Initialize returns.
                MonthsList = AppHelper.GetMonthsList();
                PaymentMethodList = await AppContext.Current.GetPaymentMethodsAsync();
                List<ExerciceReceipt> rList = await AppContext.Current.GetExerciceReceiptsAsync();
                ReceiptList = new ObservableCollection<ExerciceReceiptViewModel>(rList?.ConvertAll(a => new ExerciceReceiptViewModel(a)));
                ReceiptList.CollectionChanged += (sender, e) => { HasChanged = true; };
                ReceiptList?.ToList()?.ForEach(a => a.PropertyChanged += A_PropertyChanged);
                // The right is read after the receipts load, then ReadOnly is announced so views
                // update their lock.
                _userRight = AppContext.Current.GetUserRight();
                RaisePropertyChanged(nameof(ReadOnly), true);
            }
            catch (MiteNiaNonLoadException em) { Logger.TraceLog(LProjectEnum.PAIE_WPF, em); }
        }
        private void A_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Any HasChanged notification from a row marks the list changed, whatever the row's
            // new value; other property names are ignored.
            if (e.PropertyName == "HasChanged")
            {
                HasChanged = true;
            }
        }
        #endregion
        #endregion
    }
}
