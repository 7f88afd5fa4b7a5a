/*
 * Backs a change-password form. Initialize wires SaveCommand and CancelCommand. Save checks the
 * old password by calling AppContext.Current.CheckLogin with the current user's login, then hashes
 * and stores the new password. Each password property raises a change notification when set.
 * CanSave enables saving only while all three fields are non-empty. Save wraps its work in
 * StartLoading and EndLoading and shows failures as alerts instead of letting them escape.
 */
using MiteNia.Common.Cryptography;
using MiteNia.Common.Exception;
using MiteNia.Common.Log;
using MiteNia.Common.Util;
using MiteNia.Common.WPF;
using MiteNia.Gestion.Service;
using MiteNia.Gestion.Service.Data;
using System;
using System.Collections.Generic;

namespace MiteNia.WPF.Gestion.ViewModel
{
    class PasswordViewModel : ViewModelBase
    {
        private string _oldPassword;
        private string _password;
        private string _confirm;

        public RelayCommand SaveCommand { set; get; }
        public RelayCommand CancelCommand { set; get; }
        public string OldPassword
        {
            set
            {
                _oldPassword = value;
                RaisePropertyChanged("OldPassword");
            }
            get { return _oldPassword; }
        }

        public string Password
        {
            set
            {
                _password = value;
                RaisePropertyChanged("Password");
            }
            get
            {
                return _password;
            }
        }
        public string Confirm
        {
            set
            {
                _confirm = value;
                RaisePropertyChanged("Confirm");
            }
            get
            {
                return _confirm;
            }
        }

        /// <summary>
        /// The commands are created here, not in a constructor, so they are null until Initialize
        /// runs. The base Initialize result is passed through.
        /// </summary>
        public override object Initialize(Dictionary<string, object> items = null)
        {
            SaveCommand = new RelayCommand(Save, CanSave);
            CancelCommand = new RelayCommand(op => CloseAction());

            return base.Initialize(items);
        }

        /// <summary>
        /// Callers cannot await an async void method, so exceptions are caught here and shown as
        /// alerts. EndLoading sits after both catch blocks, so the loading state ends on success
        /// and on any caught error.
        /// </summary>
        public override async void Save(object obj)
        {
            try
            {
                StartLoading();

                // Checks the old password by logging in again with the current login. A null user
                // and MiteNiaNonLoadException both report a wrong old password.
                User user = await AppContext.Current.CheckLogin(AppContext.Current.User.Login, OldPassword);

                if (user != null)
                {
                    // The mismatch check runs only once the old password is confirmed. On a
                    // mismatch nothing is saved and the form stays open.
                    if (Password != Confirm)
                    {
                        Utility.AlerteError("Le mot de passe de confirmation est différent de celui saisi en premier !!!");
                    }
                    else
                    {
                        // The user's existing Salt is reused, so only the stored hash changes.
                        user.Password = Hash.GenerateSHA256String(Password, user.Salt);

                        await AppContext.Current.SaveUserAsync(user);

                        // The session user is replaced only after SaveUserAsync completes, so a
                        // failed save leaves AppContext.Current.User unchanged.
                        AppContext.Current.User = user;

                        CloseAction();

                        Utility.AlerteSuccess("votre operation a bien réussi");
                    }
                }
                else
                {
                    Utility.AlerteError("L'ancien mot de passe est incorrect essayez avec un autre");
                }
            }
            catch (MiteNiaNonLoadException ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);

                Utility.AlerteError("L'ancien mot de passe est incorrect essayez avec un autre");
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);

                Utility.AlerteError(ex.Message);
            }

            EndLoading();
        }

        private bool CanSave(object obj)
        {
            return !String.IsNullOrEmpty(OldPassword) && !String.IsNullOrEmpty(Password) && !String.IsNullOrEmpty(Confirm);
        }
    }
}
