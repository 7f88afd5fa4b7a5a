/*
 * Wraps an ItemAttach record, linked to an item through ItemTypeId and ItemId, for binding. Each
 * property writes through to the record and raises a notification. Icon is looked up from
 * Extension through AppHelper on every read. A new instance is stamped with the current time,
 * while one built from an existing record keeps the record's stored date.
 */
using MiteNia.Common.WPF;
using MiteNia.Gestion.Service.Data;
using MiteNia.Gestion.Service.Data.Enum;
using MiteNia.WPF.Gestion.Helper;
using System;
using System.Collections.Generic;

namespace MiteNia.WPF.Gestion.ViewModel
{
    public class ItemAttachViewModel : ViewModelBase
    {
        #region Commands
        public RelayCommand NewCommand { get; set; }
        public RelayCommand AddCommand { get; set; }
        public RelayCommand EditCommand { get; set; }
        #endregion


        #region Propietes
        #region Objets

        /// <summary>
        /// This is the backing record, held by reference. Everything under Caracteristiques
        /// delegates to it.
        /// </summary>
        private ItemAttach _itemattach;
        public ItemAttach ItemAttach { get => _itemattach; }

        #endregion

        /// <summary>
        /// This plain auto-property is not part of the wrapped record. It raises no notification
        /// and is not carried in ItemAttach.
        /// </summary>
        public string FilePath { get; set; }

        #region Caracteristiques
        public Guid Id
        {
            get
            {
                return _itemattach.Id;
            }
            set
            {
                _itemattach.Id = value;
                RaisePropertyChanged(nameof(Id));
            }
        }

        public string Name
        {
            get
            {
                return _itemattach.Name;
            }
            set
            {
                _itemattach.Name = value;
                RaisePropertyChanged(nameof(Name));
            }
        }

        public string Extension
        {
            get
            {
                return _itemattach.Extension;
            }
            set
            {
                _itemattach.Extension = value;
                RaisePropertyChanged(nameof(Extension));
            }
        }

        public DateTime Date
        {
            get
            {
                return _itemattach.Date;
            }
            set
            {
                _itemattach.Date = value;
                RaisePropertyChanged(nameof(Date));
            }
        }

        /// <summary>
        /// Together with ItemId, this names the item the record belongs to.
        /// </summary>
        public ItemsEnum ItemTypeId
        {
            get
            {
                return _itemattach.ItemTypeId;
            }
            set
            {
                _itemattach.ItemTypeId = value;
                RaisePropertyChanged(nameof(ItemTypeId));
            }
        }

        /// <summary>
        /// This is derived from Extension on each read. Changing Extension raises no notification
        /// for Icon.
        /// </summary>
        public string Icon => AppHelper.GetFileIcon(Extension);

        public int ItemId
        {
            get
            {
                return _itemattach.ItemId;
            }
            set
            {
                _itemattach.ItemId = value;
                RaisePropertyChanged(nameof(ItemId));
            }
      }
        #endregion

        #endregion

        #region Constructeurs
        public ItemAttachViewModel()
        {
            // Date defaults to the local current time, so a new record is dated when this view
            // model is built, not when it is stored.
            _itemattach = new ItemAttach() { Date = DateTime.Now };

        }

        public ItemAttachViewModel(ItemAttach itemattach)
        {
            // Keeps the caller's record by reference and leaves its Date as stored.
            _itemattach = itemattach;

        }
        #endregion

        #region Initalize
        /// <summary>
        /// Ignores the dictionary and returns this instance.
        /// </summary>
        public override object Initialize(Dictionary<string, object> items)
        {

            return this;
        }
        #endregion

    }
}
