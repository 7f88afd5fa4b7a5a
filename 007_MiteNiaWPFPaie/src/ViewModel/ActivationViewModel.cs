/*
 * Backs the product activation dialog, where the user enters an email and a serial. The activate
 * command checks them with the licensing helper and closes the dialog only on success. Cancel
 * closes it at once. Initialize must run before binding, because it creates both commands.
 */
using MiteNia.Common.Log;
using MiteNia.Common.Util;
using MiteNia.Common.WPF;
using System.Collections.Generic;
using System.Windows;

namespace MiteNia.WPF.Paie.ViewModel
{
    class ActivationViewModel : ViewModelBase
    {
        public RelayCommand ActivateCommand { get; set; }
        public RelayCommand CancelCommand { get; set; }

        private string _email;
        public string Email
        {
            get { return _email; }
            set
            {
                _email = value;
                RaisePropertyChanged("Email");
            }
        }

        private string _serial;
        public string Serial
        {
            get { return _serial; }
            set
            {
                _serial = value;
                RaisePropertyChanged("Serial");
            }
        }
        public override object Initialize(Dictionary<string, object> items)
        {
            // Starting both fields empty keeps the activate command disabled until the user fills
            // in both.
            Email = Serial = string.Empty;

            ActivateCommand = new RelayCommand(Activate, (op) => !string.IsNullOrEmpty(Email) && !string.IsNullOrEmpty(Serial));
            CancelCommand = new RelayCommand((op) =>
            {
                CloseAction();
            });
            return base.Initialize(items);
        }

        private void Activate(object obj)
        {
            var checkResult = Helper.LicensingHelper.CheckLicense(Email, Serial);

            // Any result other than LicenseError.None shows that error's message and leaves the
            // dialog open for another try.
            if (checkResult != LicenseError.None)
            {
                var message = Helper.LicensingHelper.GetErrorMessage(checkResult);
                Utility.AlerteError(message, false);
            }
            else
            {
                Utility.AlerteSuccess("Merci d'avoir activer Mitenia gestion de paie !!!", false);
                CloseAction();
            }
        }
    }
}
