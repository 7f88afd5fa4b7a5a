/*
 * Wraps a ProductAttach record for data binding, writing each property change through to the
 * record and raising a notification. Icon is worked out from Extension on every read and raises no
 * notification of its own. FilePath is held only on the view model, not on the record.
 */
using System;
using System.Collections.Generic;
using MiteNia.Common.WPF;
using MiteNia.WPF.Gestion.Helper;
using MiteNia.Gestion.Service.Data;

namespace MiteNia.WPF.Gestion.ViewModel
{
    public class ProductAttachViewModel : ViewModelBase
    {
        #region Fields
        public string FilePath { get; set; }
        private ProductAttach _productattach;
        public ProductAttach ProductAttach => _productattach;
        
        public Guid Id { get { return _productattach.Id; } set { _productattach.Id = value; RaisePropertyChanged(); } }
        public string Icon { get { return AppHelper.GetFileIcon(Extension); } }

        public string Name { get { return _productattach.Name; } set { _productattach.Name = value; RaisePropertyChanged();  } }

        public string Extension { get { return _productattach.Extension; } set { _productattach.Extension = value; RaisePropertyChanged();  } }

        public DateTime Date { get { return _productattach.Date; } set { _productattach.Date = value; RaisePropertyChanged();  } }
        
        public int ProductId { get { return _productattach.ProductId; } set { _productattach.ProductId = value; RaisePropertyChanged();  } }
        #endregion

        #region Constructors
        /// <summary>
        /// A new attachment is stamped with the current local time; the wrapping constructor keeps
        /// the record's own date.
        /// </summary>
        public ProductAttachViewModel()
        {
            _productattach = new ProductAttach();
            _productattach.Date = DateTime.Now;
        }
        public ProductAttachViewModel(ProductAttach productattach)
        {
            _productattach = productattach;
        }
        #endregion

        #region Methods

        public override object Initialize(Dictionary<string, object> items)
        {
            return this;
        }
        #endregion
    }
}
