/*
 * Edits product families that are shown as a tree. LoadDataAsync fetches every family and caches
 * it in ProductfamilliesList. It fills ParentList with the families that have no ParentId, builds
 * the tree through ProductHelper.ToTreeView with OnAPropertyChanged, and resets SelectedFamily to
 * a blank family. When a tree node with an empty Path is selected, its family becomes
 * SelectedFamily. That assignment sets FamilyType to "S" if the family has a parent and to "F" if
 * it has none. FamilyType and SelectedParent write back into SelectedFamily, while Save and Delete
 * call the service for SelectedFamily and then reload.
 */
using MiteNia.Common.Util;
using MiteNia.Common.WPF;
using MiteNia.Gestion.Service.Data;
using MiteNia.WPF.Gestion.Helper;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace MiteNia.WPF.Gestion.ViewModel
{
    class ProductFamilyListViewModel :ViewModelBase
    {
        #region Command
        public RelayCommand AddCommand { get; set; }
        public RelayCommand RemoveCommand { get; set; }
        public RelayCommand SaveCommand { get; set; }

        #endregion
        #region Properties
        ObservableCollection<FamilyTreeViewModel> _productsFamiliesTreeList;      
        /// <summary>
        /// This holds the families from the last fetch. OnAPropertyChanged looks up the selected
        /// node's Id here.
        /// </summary>
        private List<ProductFamily> ProductfamilliesList;
        
        ProductFamilyViewModel _selectedFamily;

        string _familyType;
        /// <summary>
        /// This is true only in "S" mode. It is raised again on every FamilyType change, so the
        /// parent choice follows the mode.
        /// </summary>
        public bool IsParentChoiceEnabled {
            get {
                return FamilyType == "S";
            }
        }

        public ProductFamilyViewModel SelectedFamily
        {
            get
            {
                return _selectedFamily;
            }
            set
            {
                _selectedFamily = value;
                // For example, ParentId 4 gives "S" and a null ParentId gives "F". Assigning null
                // leaves FamilyType unchanged.
                if (_selectedFamily != null)
                    FamilyType = _selectedFamily.ParentId != null ? "S" : "F";
                RaisePropertyChanged("SelectedFamily");
            }
        }
        public string FamilyType { 
            get 
            {
                return _familyType;
            } 
            set
            {
                // Assigning the current mode again raises nothing and does not touch ParentId.
                if(_familyType != value)
                {
                    // Switching to "F" clears the parent of SelectedFamily, so SelectedFamily has
                    // to be set before the mode changes to "F".
                    if (value == "F")
                    {
                        SelectedFamily.ParentId = null;
                    }
                    _familyType = value;
                    RaisePropertyChanged("FamilyType", true);
                    RaisePropertyChanged("IsParentChoiceEnabled");
                }
            } 
        }

        public ObservableCollection<FamilyTreeViewModel> ProductsFamiliesTreeList
        {
            get
            {
                return _productsFamiliesTreeList;
            }
            set
            {
                _productsFamiliesTreeList = value;
                RaisePropertyChanged("ProductsFamiliesTreeList", true);
            }
        }
        List<ProductFamily> _parentList;
        public List<ProductFamily> ParentList {
            get {
                return _parentList;
            }
            set
            {
                _parentList = value;
                RaisePropertyChanged("ParentList", true);
            }
        }


        ProductFamily _selectedParent;
        public ProductFamily SelectedParent
        {
            get
            {
                return _selectedParent;
            }
            set
            {
                _selectedParent = value;
                // Picking a parent copies its StockTracking onto the edited family. A null
                // selection leaves the family's own value unchanged.
                if (value != null)
                    SelectedFamily.StockTracking = value.StockTracking;
                RaisePropertyChanged("SelectedParent", true);
            }
        }



        #endregion
        #region Initialize
        public override object Initialize(Dictionary<string, object> items)
        {
            AddCommand = new RelayCommand((op) =>
            {
                SelectedFamily = new ProductFamilyViewModel();
                // Any property change on the blank family enables Save. This includes the ParentId
                // and StockTracking changes made by FamilyType and SelectedParent.
                SelectedFamily.PropertyChanged += (s, e) => HasChanged = true;
            });
            SaveCommand = new RelayCommand(Save, op => HasChanged);
            // Only a family with a non-zero Id, meaning one that has already been stored, can be
            // deleted.
            RemoveCommand = new RelayCommand(Delete, op => SelectedFamily != null && SelectedFamily.Id !=0 );
            LoadDataAsync();
            return base.Initialize(items);
        }
        #endregion
        #region Methodes
        async private void Delete(object obj)
        {
            try
            {
                // Loading starts before the confirmation prompt and ends after the try/catch,
                // whether the user confirms or not.
                StartLoading();
                if (Utility.AlerteQuestion("êtes-vous sûr pour supprimer cette famille de produit  ?"))
                {

                    // False means the family is still used by a product and nothing was removed.
                    if (await AppContext.Current.DeleteProductFamilyAsync(SelectedFamily.Id))
                    {
                        // The reload is not awaited. It rebuilds the tree and parent list and
                        // replaces SelectedFamily with a blank family.
                        LoadDataAsync();
                        Utility.AlerteSuccess("vos informations sont bien enregistrés");
                    }
                    else
                    {
                        Utility.AlerteError("La famille "+ SelectedFamily.Name +" est liée à un produit, impossible de la supprimer !!!");
                    }
                }
            }
            catch (Exception ex)
            {
                MiteNia.Common.Log.Logger.TraceLog(MiteNia.Common.Log.LProjectEnum.GESTION_WPF, ex);
                Utility.AlerteError("L'operation n'a pas réussi, Merci de contactez l'administrateur svp !!!");
            }
            EndLoading();
        }
        public async override void Save(object obj = null)
        {
            try
            {
                StartLoading();
                // This saves the model wrapped by SelectedFamily, whether it is a new family or
                // one picked in the tree. The reload that follows puts a blank family back in the
                // form.
                await AppContext.Current.SaveProductFamilyAsync(SelectedFamily.ProductFamily);
                LoadDataAsync();
            }
            catch (Exception ex)
            {
                MiteNia.Common.Log.Logger.TraceLog(MiteNia.Common.Log.LProjectEnum.GESTION_WPF, ex);
                Utility.AlerteError("L'operation n'a pas réussi, Merci de contactez l'administrateur svp !!!");
            }
            EndLoading();
        }
        async private void LoadDataAsync()
        {
            try
            {
                StartLoading();
                ProductfamilliesList = await AppContext.Current.GetProductsFamiliesAsync();
                // Only root families, those with no ParentId, are offered as parents. A family
                // edited here can therefore only be placed under a root.
                ParentList = ProductfamilliesList.Where(a => !a.ParentId.HasValue).ToList();
                // The helper receives OnAPropertyChanged, and its "IsSelected" check below is what
                // turns a tree selection into the edited family.
                ProductsFamiliesTreeList = ProductHelper.ToTreeView(ProductfamilliesList, OnAPropertyChanged);                
                // Every load ends with the form on a blank family, so any earlier selection is
                // dropped.
                SelectedFamily = new ProductFamilyViewModel();
                SelectedFamily.PropertyChanged += (s, e) => HasChanged = true;
                EndLoading();
            }
            catch (Exception ex)
            {
                MiteNia.Common.Log.Logger.TraceLog(MiteNia.Common.Log.LProjectEnum.GESTION_WPF, ex);
            }            
        }

        void OnAPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The node is read from FamilyTreeViewModel.SelectedItem, not from the sender, so the
            // current selection is used no matter which node raised the event.
            if (e.PropertyName == "IsSelected" &&  FamilyTreeViewModel.SelectedItem != null)
            {
                FamilyTreeViewModel FamilyTree = (FamilyTreeViewModel)FamilyTreeViewModel.SelectedItem;
                // Only nodes with an empty Path are loaded into the form. Other nodes leave
                // SelectedFamily as it is.
                if (String.IsNullOrEmpty(FamilyTree.Path))
                {
                    // The family is looked up by Id in the cached list instead of calling the
                    // service again.
                    ProductFamily food = ProductfamilliesList.FirstOrDefault(f => f.Id == FamilyTree.Id);
                    SelectedFamily = new ProductFamilyViewModel(food);
                }
            }
        }
        #endregion
    }
}
