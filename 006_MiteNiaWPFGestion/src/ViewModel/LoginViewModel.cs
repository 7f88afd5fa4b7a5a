/*
 * Backs a login dialog: Initialize wires the login and cancel commands, and the login command is
 * enabled only when both login and password are non-empty. Logging in asks the application context
 * to check the credentials asynchronously. A non-null user is stored as the current user and the
 * dialog closes. An exception is logged and shown as an error alert.
 */
using MiteNia.Common.Log;
using MiteNia.Common.Util;
using MiteNia.Common.WPF;
using System.Collections.Generic;
using System.Windows;

namespace MiteNia.WPF.Gestion.ViewModel
{
    internal class LoginViewModel : ViewModelBase
    {
        #region attributes & properties
        private string _login;
        private string _password;

        public RelayCommand LoginCommand { get; set; }
        public RelayCommand CancelCommand { get; set; }
        public string Login
        {
            get
            {
                return _login;
            }
            set
            {
                _login = value;
                RaisePropertyChanged("Login");
            }
        }
        public string Password
        {
            get
            {
                return _password;
            }
            set
            {
                _password = value;
                RaisePropertyChanged("Password");
            }
        }
        #endregion


        #region constructors

        public override object Initialize(Dictionary<string, object> items = null)
        {
            // CanLogin gates DoLogin, so a login attempt needs text in both fields.
            LoginCommand = new RelayCommand(DoLogin, CanLogin);
            CancelCommand = new RelayCommand((op) => CloseAction());

            // When the feature flag is on, both fields are prefilled through the setters, so the
            // bindings are notified of the values.
            if(Constant.FeatureCredsAutoSetEnabled)
            {
                Login = "admin";
                Password = "YOUR_PASSWORD";
            }

            return base.Initialize(items);
        }
        #endregion

        async void DoLogin(object obj)
        {
            try
            {
                StartLoading();
                var user = await AppContext.Current.CheckLogin(Login, Password);
                // A null user means the check found no match, and the dialog stays open.
                if (user != null)
                {
                    // S'il est bien existant dans la base de données
                    AppContext.Current.User = user;
                    CloseAction();
                }
            }
            catch (System.Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
                Utility.AlerteError(ex.Message, false);
            }
            // This runs after both the success path and the caught exception, so the loading state
            // ends even when CheckLogin throws.
            EndLoading();
        }

        bool CanLogin(object obj)
        {
            // A null value and an empty string both count as missing.
            return !string.IsNullOrEmpty(Login) && !string.IsNullOrEmpty(Password);
        }
    }
}
