/*
 * Collects a login and password and enables the login command only when both are non-empty. On
 * login it checks the pair through AppContext, stores the returned user as the current user and
 * closes the dialog.
 */
using MiteNia.Common.Log;
using MiteNia.Common.Util;
using MiteNia.Common.WPF;
using System;
using System.Collections.Generic;

namespace MiteNia.WPF.Paie.ViewModel
{
    internal class LoginViewModel : ViewModelBase
    {
        public RelayCommand LoginCommand { get; set; }
        public RelayCommand CancelCommand { get; set; }

        private string _login;

        public string Login
        {
            get { return _login; }
            set { _login = value; RaisePropertyChanged("Login"); }
        }

        private string _password;

        public string Password
        {
            get { return _password; }
            set { _password = value; RaisePropertyChanged("Password"); }
        }


        public override object Initialize(Dictionary<string, object> items = null)
        {
            LoginCommand = new RelayCommand(DoLogin, CanLogin);
            CancelCommand = new RelayCommand((op) => CloseAction());

            // When this feature flag is on, both fields are prefilled, so CanLogin is true from
            // the start.
            if (Constant.FeatureCredsAutoSetEnabled)
            {
                Login = "admin";
                Password = "123456";
            }

            return base.Initialize(items);
        }


        private async void DoLogin(object obj)
        {
            try
            {
                StartLoading();


                var user = await AppContext.Current.CheckLogin(Login, Password);

                // A null result leaves the dialog open with no message. Only an exception shows an
                // error.
                if (user != null)
                {
                    AppContext.Current.User = user;
                    CloseAction();
                }
            }
            catch(Exception exp)
            {
                Logger.TraceLog(Constant.Project, exp);

                Utility.AlerteError(exp.Message);
            }

            // Reached after both success and failure, so the loading state always ends.
            EndLoading();
        }

        bool CanLogin(object obj)
        {
            return !(string.IsNullOrEmpty(Login) || string.IsNullOrEmpty(Password));
        }
    }
}
