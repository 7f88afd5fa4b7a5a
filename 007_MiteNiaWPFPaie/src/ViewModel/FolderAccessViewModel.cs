/*
 * Edits each user's access level to one company. Initialize wires the commands and starts the load
 * without awaiting it. The load reads the company from AppContext.Items, fetches the company's
 * stored rights and all users, and adds an empty right for each non-admin user who has none. Any
 * edit to a row sets HasChanged, which enables Save. Save sends only the changed rows, one at a
 * time, and then closes the view.
 */
using MiteNia.Common.Log;
using MiteNia.Common.Util;
using MiteNia.Common.WPF;
using MiteNia.Paie.Service.Data;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MiteNia.WPF.Paie.ViewModel
{
    public class FolderAccessViewModel : ViewModelBase
    {
        public RelayCommand SaveCommand { get; set; }
        public RelayCommand CancelCommand { get; set; }

        private string _title;

        public string Title
        {
            get { return _title; }
            set { _title = value; RaisePropertyChanged("Title", !HasChanged); }
        }

        private List<DSelectItem> _accessTypes;

        public List<DSelectItem> AccessTypes
        {
            get { return _accessTypes; }
            set { _accessTypes = value; RaisePropertyChanged("AccessTypes", !HasChanged); }
        }

        

        Company _company;

        List<CompanyRightViewModel> rights;

        public List<CompanyRightViewModel> Rights
        {
            get { return rights; }
            set { rights = value; RaisePropertyChanged("Rights", !HasChanged); }
        }

        
        public override object Initialize(Dictionary<string, object> items = null)
        {
            // Save is enabled only once HasChanged is set by an edit to a row.
            SaveCommand = new RelayCommand(Save, (op) => HasChanged);
            CancelCommand = new RelayCommand(Cancel);
            // LoadDataAsync is async void and not awaited, so Initialize returns before the rights
            // and users arrive.
            LoadDataAsync();
            return base.Initialize(items);
        }

        


        private async void LoadDataAsync()
        {
            AccessTypes = new List<DSelectItem>
            {
                new DSelectItem { Text = "Pas d'accès", Value = (int)MiteNia.Paie.Service.Data.Enum.AccessTypeEnum.None},
                new DSelectItem { Text = "Lecture", Value = (int)MiteNia.Paie.Service.Data.Enum.AccessTypeEnum.Read},
                new DSelectItem { Text = "Complet", Value = (int)MiteNia.Paie.Service.Data.Enum.AccessTypeEnum.Full},
            };


            // The company entry is removed once it has been read, so a later open of this view
            // does not pick it up again.
            if (Utility.Existe(AppContext.Items, "CompnayAcess"))
            {
                _company = Utility.Get<Company>(AppContext.Items, "CompnayAcess");
                AppContext.Items.Remove("CompnayAcess");

                Title = "Gestion des accès - " + _company?.Name;

            }

            var rs = await AppContext.Current.GetCompanyRightsAsync(_company.Id, null);

            List<User> users = await AppContext.Current.GetUsersAsync();

            // Each stored right is wrapped so the rows share the record that Save sends back.
            var accessList = rs.ConvertAll((a) => new CompanyRightViewModel(a));
            foreach (var user in users)
            {
                // A user who already has a stored right is skipped. Admin users with no stored
                // right get no row, so they never appear in the list.
                if (!rs.Any((a) => a.UserId == user.Id))
                {
                    if (!user.IsAdmin)
                        accessList.Add(new CompanyRightViewModel
                        {
                            UserId = user.Id,
                            User = user,
                            CompanyId = _company.Id
                        });
                }
            }

            Rights = accessList;

            // Subscribing after the list is built means filling in the new rows above does not set
            // HasChanged.
            Rights.ForEach((a) => a.PropertyChanged += A_PropertyChanged);
        }

        private void A_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            HasChanged = true;
        }

        public override async void Save(object obj = null)
        {
            try
            {
                StartLoading();

                // The filter is lazy and runs twice, once for Any and again in the foreach.
                var toSave = Rights.Where((a) => a.HasChanged == true);

                if (toSave != null && toSave.Any())
                {
                    foreach (var item in toSave)
                    {
                        // Rights are saved one after another. If one save throws, the earlier ones
                        // stay saved, the loop stops, and the view stays open with an error.
                        await AppContext.Current.SaveCompanyRightAsync(item.Model);
                    }
                }

                CloseAction?.Invoke();

                Utility.AlerteSuccess("💾 Vos informations ont été enregistrées avec succès.");
                

            }
            catch (Exception ex)
            {
                Logger.TraceLog(Constant.Project, ex);

                Utility.AlerteError("⚠️ L'opération n'a pas réussi, contacter l'administrateur svp !!!");
            }

            // EndLoading runs after both the success path and the error path.
            EndLoading();
        }

        void Cancel(object obj)
        {
            CloseAction?.Invoke();
        }
    }
}
