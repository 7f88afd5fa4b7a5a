/*
 * Wraps one ProductFamily model so it can be bound. Each property reads from and writes to the
 * wrapped model and raises a change notification named after itself. The family list screen saves
 * the model through the ProductFamily property, so whatever is written here is what gets stored. A
 * new instance either creates an empty model or wraps the one it is given, and Initialize only
 * returns the instance.
 */
using MiteNia.Common.WPF;
using MiteNia.Gestion.Service.Data;
using System.Collections.Generic;


namespace MiteNia.WPF.Gestion.ViewModel
{
    public class ProductFamilyViewModel : ViewModelBase
    {
        #region Commands
        public RelayCommand NewCommand { get; set; }
        public RelayCommand AddCommand { get; set; }
        public RelayCommand EditCommand { get; set; }

        #endregion

        #region Properties
        ProductFamily _productfamily;
        /// <summary>
        /// This is read-only access to the wrapped model. The family list passes it to the service
        /// when saving.
        /// </summary>
        public ProductFamily ProductFamily { get => _productfamily; }
      
        public int Id
        {
            get
            {
                return _productfamily.Id;
            }
            set
            {
                _productfamily.Id = value;
                RaisePropertyChanged("Id");
            }
        }

        public string Name
        {
            get
            {
                return _productfamily.Name;
            }
            set
            {
                _productfamily.Name = value;
                RaisePropertyChanged("Name");
            }
        }

        /// <summary>
        /// Null marks a root family. The family list derives its "F" or "S" mode from this value
        /// and sets it to null when "F" is chosen.
        /// </summary>
        public int? ParentId
        {
            get
            {
                return _productfamily.ParentId;
            }
            set
            {
                _productfamily.ParentId = value;
                RaisePropertyChanged("ParentId");
            }
        }

        public int? CompanyId
        {
            get
            {
                return _productfamily.CompanyId;
            }
            set
            {
                _productfamily.CompanyId = value;
                RaisePropertyChanged("CompanyId");
            }
        }

        /// <summary>
        /// The family list overwrites this with the chosen parent's value whenever a parent is
        /// picked.
        /// </summary>
        public bool StockTracking
        {
            get
            {
                return _productfamily.StockTracking;
            }
            set
            {
                _productfamily.StockTracking = value;
                RaisePropertyChanged("StockTracking");
            }
        }

        public int Warranty
        {
            get
            {
                return _productfamily.Warranty;
            }
            set
            {
                _productfamily.Warranty = value;
                RaisePropertyChanged("Warranty");
            }
        }


        #endregion
        #region Initialize
        public override object Initialize(Dictionary<string, object> items)
        {
            return this;
        }
        #endregion
        #region Methodes
        /// <summary>
        /// This constructor is used for families that have not been stored yet. The family list
        /// allows a delete only once Id is non-zero.
        /// </summary>
        public ProductFamilyViewModel()
        {
            _productfamily = new ProductFamily();
        }

        /// <summary>
        /// The given model is stored as the wrapped instance. The family list uses this for a
        /// family taken from its cached list.
        /// </summary>
        public ProductFamilyViewModel(ProductFamily productfamily)
        {
            _productfamily = productfamily;
        }

        #endregion
    }
}
