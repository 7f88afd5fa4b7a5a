/*
 * Backs the warehouse editing form: each property reads and writes the wrapped Warehouse and
 * raises change notification, and Save sends it to AppContext.Current.SaveWarehouseAsync and then
 * closes the form. Initialize must run before the commands are bound, because it creates
 * SaveCommand, enabled only while HasChanged is true, and CancelCommand. Initialize also takes
 * over a Warehouse handed in through AppContext.Items under the key "electedWarehouse".
 */
using MiteNia.Common.Exception;
using MiteNia.Common.Log;
using MiteNia.Common.Util;
using MiteNia.Common.WPF;
using System;
using System.Collections.Generic;
using MiteNia.Gestion.Service.Data;

namespace MiteNia.WPF.Gestion.ViewModel
{
    public class WarehouseViewModel : ViewModelBase
    {
        #region Properties

        private Warehouse _warehouse;

        public RelayCommand SaveCommand { get; set; }

        public RelayCommand CancelCommand { get; set; }

        public Warehouse Warehouse
        {
            get { return _warehouse; }
            set
            {
                _warehouse = value;
                // An empty property name tells INotifyPropertyChanged listeners that all
                // properties changed, so every field bound to this view model refreshes after the
                // model is swapped.
                RaisePropertyChanged(string.Empty);
            }
        }

        /// <summary>
        /// This property and the ones below write straight into the wrapped model, so an edit
        /// reaches the object passed to the constructor.
        /// </summary>
        public int Id
        {
            get { return _warehouse.Id; }
            set
            {
                _warehouse.Id = value;
                RaisePropertyChanged(nameof(Id));
            }
        }

        public bool IsDefault
        {
            get { return _warehouse.IsDefault; }
            set
            {
                _warehouse.IsDefault = value;
                RaisePropertyChanged(nameof(IsDefault));
            }
        }

        public string Name
        {
            get { return _warehouse.Name; }
            set
            {
                _warehouse.Name = value;
                RaisePropertyChanged(nameof(Name));
            }
        }

        public string Responsable
        {
            get { return _warehouse.Responsable; }
            set
            {
                _warehouse.Responsable = value;
                RaisePropertyChanged(nameof(Responsable));
            }
        }

        public string AddressLine1
        {
            get { return _warehouse.AddressLine1; }
            set
            {
                _warehouse.AddressLine1 = value;
                RaisePropertyChanged(nameof(AddressLine1));
            }
        }

        public string AddressLine2
        {
            get { return _warehouse.AddressLine2; }
            set
            {
                _warehouse.AddressLine2 = value;
                RaisePropertyChanged(nameof(AddressLine2));
            }
        }

        public string City
        {
            get { return _warehouse.City; }
            set
            {
                _warehouse.City = value;
                RaisePropertyChanged(nameof(City));
            }
        }

        public string Zip
        {
            get { return _warehouse.Zip; }
            set
            {
                _warehouse.Zip = value;
                RaisePropertyChanged(nameof(Zip));
            }
        }

        public string Country
        {
            get { return _warehouse.Country; }
            set
            {
                _warehouse.Country = value;
                RaisePropertyChanged(nameof(Country));
            }
        }

        public string Phone
        {
            get { return _warehouse.Phone; }
            set
            {
                _warehouse.Phone = value;
                RaisePropertyChanged(nameof(Phone));
            }
        }

        public string Fax
        {
            get { return _warehouse.Fax; }
            set
            {
                _warehouse.Fax = value;
                RaisePropertyChanged(nameof(Fax));
            }
        }

        public string Mobile
        {
            get { return _warehouse.Mobile; }
            set
            {
                _warehouse.Mobile = value;
                RaisePropertyChanged(nameof(Mobile));
            }
        }

        public string Email
        {
            get { return _warehouse.Email; }
            set
            {
                _warehouse.Email = value;
                RaisePropertyChanged(nameof(Email));
            }
        }

        public int CompanyId
        {
            get { return _warehouse.CompanyId; }
            set
            {
                _warehouse.CompanyId = value;
                RaisePropertyChanged(nameof(CompanyId));
            }
        }

        #endregion

        #region Constructor

        public WarehouseViewModel()
        {
            _warehouse = new Warehouse();
        }

        /// <summary>
        /// Keeps a reference to the given model instead of a copy.
        /// </summary>
        public WarehouseViewModel(Warehouse warehouse)
        {
            _warehouse = warehouse;
        }

        #endregion

        #region Method

        public override object Initialize(Dictionary<string, object> items)
        {
            SaveCommand = new RelayCommand(Save, op => HasChanged);
            CancelCommand = new RelayCommand(op =>CloseAction());
            // The handed-over entry is removed after it is read, so a later form starts from its
            // own model. Assigning the field directly raises no change notification.
            if (Utility.Existe(AppContext.Items, "electedWarehouse"))
            {
                _warehouse = Utility.Get<Warehouse>(AppContext.Items, "electedWarehouse");
                AppContext.Items.Remove("electedWarehouse");
            }
            return this;
        }
        /// <summary>
        /// The result of the save replaces the model. The form closes before the success alert is
        /// shown. On failure, the error is logged and an alert is shown, the form stays open, and
        /// EndLoading runs in every case because both handlers catch and swallow the exception.
        /// </summary>
        public override async void Save(object obj = null)
        {
            try
            {
                StartLoading();
                _warehouse = await AppContext.Current.SaveWarehouseAsync(_warehouse);
                CloseAction();
                Utility.AlerteSuccess("vos informations sont bien enregistrés");
            }
            catch (MiteNiaNonSaveException ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
                Utility.AlerteError("L'operation n'a pas réussi, Merci de contactez l'administrateur svp !!!");
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
                Utility.AlerteError("Un problème technique empêche actuellement le bon fonctionnement de votre application, Merci de contactez votre administrateur.");
            }
            EndLoading();
        }

        #endregion
    }
}
