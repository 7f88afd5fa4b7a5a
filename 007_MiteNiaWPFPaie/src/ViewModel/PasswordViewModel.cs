/*
 * Changes the signed-in user's password. Save re-checks the old password against the current
 * user's login, requires the new password and its confirmation to match, hashes the new password
 * with the user's existing salt, and saves the user. It then makes the returned user the current
 * user and closes the dialog. Each failure shows an alert and leaves the dialog open.
 */
using MiteNia.Common.Cryptography;
using MiteNia.Common.Exception;
using MiteNia.Common.Log;
using MiteNia.Common.Util;
using MiteNia.Common.WPF;
using System;
using System.Collections.Generic;

namespace MiteNia.WPF.Paie.ViewModel
{
    internal class PasswordViewModel : ViewModelBase
    {
        public RelayCommand SaveCommand { get; set; }
        public RelayCommand CancelCommand { get; set; }

        private string _oldPassword;

        public string OldPassword
        {
            get { return _oldPassword; }
            set { _oldPassword = value; RaisePropertyChanged("OldPassword"); }
        }

        private string _password;

        public string Password
        {
            get { return _password; }
            set { _password = value; RaisePropertyChanged("Password"); }
        }

        private string _confirm;

        public string Confirm
        {
            get { return _confirm; }
            set { _confirm = value; RaisePropertyChanged("Confirm"); }
        }


        public override object Initialize(Dictionary<string, object> items = null)
        {
            SaveCommand = new RelayCommand(Save, CanSave);
            CancelCommand = new RelayCommand((op) => CloseAction());
            return base.Initialize(items);
        }

        public async override void Save(object obj)
        {
            try
            {
                StartLoading();

                // The old password is checked first. A null result and MiteNiaNonLoadException
                // both show the same message.
                var user = await AppContext.Current.CheckLogin(AppContext.Current.User.Login, OldPassword);

                if (user != null)
                {
                    // The match is checked only after the old password is accepted. EndLoading is
                    // called here because the early return skips the call at the end of the
                    // method.
                    if (Password != Confirm)
                    {
                        Utility.AlerteError("Le mot de passe de confirmation est différent de celui saisi en premier !!!");
                        EndLoading();
                        return;
                    }
                    // The salt is kept, and only the hash stored in Password is replaced.
                    user.Password = Hash.GenerateSHA256String(Password, user.Salt);

                    await AppContext.Current.SaveUserAsync(user);

                    // The current user is replaced with this object, so later checks use the new
                    // hash.
                    AppContext.Current.User = user;
                    CloseAction();

                    Utility.AlerteSuccess("✅ Votre operation a bien réussi");
                }
                else
                {
                    Utility.AlerteError("L'ancien mot de passe est incorrect essayez avec un autre");
                }
            }
            catch (MiteNiaNonLoadException exp)
            {
                Logger.TraceLog(Constant.Project, exp);

                Utility.AlerteError("L'ancien mot de passe est incorrect essayez avec un autre");
            }
            catch (Exception exp)
            {
                Logger.TraceLog(Constant.Project, exp);

                Utility.AlerteError(exp.Message);
            }

            EndLoading();
        }

        /// <summary>
        /// Only emptiness is checked here. Whether the two new passwords match is checked in Save.
        /// </summary>
        bool CanSave(object obj)
        {
            return !(string.IsNullOrEmpty(OldPassword) || string.IsNullOrEmpty(Password) || string.IsNullOrEmpty(Confirm));
        }


    }
}
