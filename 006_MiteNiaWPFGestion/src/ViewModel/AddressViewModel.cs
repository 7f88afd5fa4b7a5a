/*
 * Wraps one service-layer Address for WPF data binding. Each field property reads and writes
 * straight through to the wrapped entity and then raises a change notification under its own name.
 * Swapping the whole entity through Address raises a notification for every field name, so bound
 * controls reread all values at once. Initialize ignores its dictionary and hands back the
 * instance itself.
 */
using MiteNia.Common.WPF;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Windows;
using MiteNia.Gestion.Service.Data.Enum;
using MiteNia.Gestion.Service.Data;

namespace MiteNia.WPF.Gestion.ViewModel
{
    public class AddressViewModel : ViewModelBase
    {
        /// <summary>
        /// Backing entity that every field property dereferences without a null check. The
        /// parameterless constructor fills it with a new Address, and the other constructor uses
        /// whatever is passed in.
        /// </summary>
        private MiteNia.Gestion.Service.Data.Address _address;

        /// <summary>
        ///     Gets the New Command.
        /// </summary>
        public RelayCommand NewCommand { get; set; }

        /// <summary>
        ///     Gets the Add Command.
        /// </summary>
        public RelayCommand AddCommand { get; set; }

        /// <summary>
        ///     Gets the Edit Command.
        /// </summary>
        public RelayCommand EditCommand { get; set; }

        public MiteNia.Gestion.Service.Data.Address Address
        {
            get { return _address; }
            // Replacing the address notifies "Address" and every field property so bindings refresh.
            set
            {
                _address = value;
                RaisePropertyChanged("Address");
                RaisePropertyChanged("Id");
                RaisePropertyChanged("AdresseLine1");
                RaisePropertyChanged("AdresseLine2");
                RaisePropertyChanged("Zip");
                RaisePropertyChanged("Phone");
                RaisePropertyChanged("Email");
                RaisePropertyChanged("City");
                RaisePropertyChanged("Country");
                RaisePropertyChanged("TypeId");
                RaisePropertyChanged("CustomerId");
                RaisePropertyChanged("SupplierId");
            }
        }

        #region Address Property

        public int Id
        {
            get { return _address.Id; }
            set { _address.Id = value; RaisePropertyChanged("Id"); }
        }

        public String AdresseLine1
        {
            get { return _address.AdresseLine1; }
            set { _address.AdresseLine1 = value; RaisePropertyChanged("AdresseLine1"); }
        }

        public String AdresseLine2
        {
            get { return _address.AdresseLine2; }
            set { _address.AdresseLine2 = value; RaisePropertyChanged("AdresseLine2"); }
        }

        public String Zip
        {
            get { return _address.Zip; }
            set { _address.Zip = value; RaisePropertyChanged("Zip"); }
        }

        /// <summary>
        /// The setter stores any string without checking it. The Phone and Email attributes only
        /// take effect where something runs DataAnnotations validation against this view model.
        /// </summary>
        [Phone(ErrorMessage = "- Le Téléphone est invalide.")]
        public string Phone
        {
            get { return _address.Phone; }
            set { _address.Phone = value; RaisePropertyChanged("Phone"); }
        }

        [EmailAddress(ErrorMessage = "- Entrez une adresse valide. Exemple : contact@nom.com.")]
        public String Email
        {
            get { return _address.Email; }
            set { _address.Email = value; RaisePropertyChanged("Email"); }
        }

        public String City
        {
            get { return _address.City; }
            set { _address.City = value; RaisePropertyChanged("City"); }
        }

        public String Country
        {
            get { return _address.Country; }
            set { _address.Country = value; RaisePropertyChanged("Country"); }
        }

        /// <summary>
        /// Bound as a plain int and cast to and from AddressTypeEnum. The cast does not check its
        /// range, so setting 99 stores (AddressTypeEnum)99 even if the enum has no such member.
        /// </summary>
        public int TypeId
        {
            get { return (int)_address.TypeId; }
            set { _address.TypeId = (AddressTypeEnum)value; RaisePropertyChanged("TypeId"); }
        }

        /// <summary>
        /// Nullable, so an address can hold no customer link. SupplierId below works the same way.
        /// </summary>
        public int? CustomerId
        {
            get { return _address.CustomerId; }
            set { _address.CustomerId = value; RaisePropertyChanged("CustomerId"); }
        }

        public int? SupplierId
        {
            get { return _address.SupplierId; }
            set { _address.SupplierId = value; RaisePropertyChanged("SupplierId"); }
        }

        #endregion

        /// <summary>
        /// The items dictionary is not read, and the same instance is returned.
        /// </summary>
        public override object Initialize(Dictionary<string, object> items)
        {
            return this;
        }

        public AddressViewModel()
        {
            _address = new Address();
        }

        /// <summary>
        /// The getters need this entity, so the passed address should not be null.
        /// </summary>
        public AddressViewModel(Address address)
        {
            _address = address;
        }
    }
}
