/*
 * View model for an activation dialog. Initialize empties the email and serial fields and wires
 * the two commands before calling the base initializer. Activate checks the pair through
 * LicensingHelper, then shows either the matching error message or a success alert. The dialog
 * closes only on success, and exceptions are logged rather than shown.
 */
using MiteNia.WPF.Gestion.Helper;
using System;
using System.Collections.Generic;
using System.Windows;
using MiteNia.Common.WPF;
using MiteNia.Common.Log;
using MiteNia.Common.Util;

namespace MiteNia.WPF.Gestion.ViewModel
{
    internal class ActivationViewModel : ViewModelBase
    {
        public RelayCommand ActivateCommand { get; set; }

        public RelayCommand CancelCommand { get; set; }

        #region properties

        string _email;
        public string Email
        {
            get { return _email; }
            set { _email = value; RaisePropertyChanged("Email"); }
        }

        string _serial;
        public string Serial
        {
            get { return _serial; }
            set { _serial = value; RaisePropertyChanged("Serial"); }
        }
        #endregion
        #region Initialize
        public override object Initialize(Dictionary<string, object> items)
        {
            Email = Serial = String.Empty;
            // Both fields are reset just above, so this predicate starts out false and stays false
            // until Email and Serial are each non-empty.
            ActivateCommand = new RelayCommand(Activate, x => (!String.IsNullOrEmpty(Email) && !String.IsNullOrEmpty(Serial)));
            CancelCommand = new RelayCommand(x => { CloseAction(); });
            return base.Initialize(items);
        }
        #endregion
        #region Commands implementation

        private void Activate(object obj)
        {
            StartLoading();
            try
            {
                var check = LicensingHelper.CheckLicense(Email, Serial);
                // Any result other than LicenseError.None is turned into its message and shown to
                // the user.
                if (check != LicenseError.None)
                {
                    string msg = LicensingHelper.GetErrorMessage(check);
                    Utility.AlerteError(msg);
                }
                else
                {
                    Utility.AlerteSuccess("Merci d'avoir activer Mitenia gestion commerciale !!!");
                    // Only a successful check closes the dialog, so after an error the typed
                    // values stay in place for correction.
                    CloseAction();
                }
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
            }
            // Placed after the try/catch so the loading state also ends after an error or a logged
            // exception.
            EndLoading();
        }
        #endregion
    }
}
