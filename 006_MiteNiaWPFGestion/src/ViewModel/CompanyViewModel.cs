/*
 * Edits a company folder and, for a new one, saves it together with its first fiscal year.
 * Initialize wires the save command, builds a default calendar-year exercice and starts an
 * unawaited load. That load fetches the legal status and bank lists and swaps in the current
 * company unless the folder list asked for a blank form. Save stores the company and saves the
 * exercice only when the Id was 0. When the saved folder is the one open in AppContext, Save also
 * pushes it there. Initialize must run before StartDate, EndDate or Save are used, because
 * _exercice is only created in Initialize.
 */
using MiteNia.Common.Log;
using MiteNia.Common.Util;
using MiteNia.Common.WPF;
using MiteNia.Gestion.Service.Data;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MiteNia.WPF.Gestion.ViewModel
{
    /// <summary>
    /// Folder (company) sheet and creation wizard, after the payroll program's CompanyViewModel: a
    /// new folder is saved with its first fiscal year.
    /// </summary>
    public class CompanyViewModel : ViewModelBase
    {
        private Company _company;
        private CompanyExercice _exercice;

        public RelayCommand SaveCommand { get; set; }
        public List<LegalStatus> LegalStatusList { get; set; }
        public List<Bank> BanksList { get; set; }

        public Company Company
        {
            get { return _company; }
            set
            {
                // A null value is ignored, so the pass-through properties never read a null
                // company. The empty name refreshes every binding.
                if (value != null)
                {
                    _company = value;
                    RaisePropertyChanged(string.Empty);
                }
            }
        }

        public int Id { get => _company.Id; set { _company.Id = value; RaisePropertyChanged(); } }
        public string Name { get => _company.Name; set { _company.Name = value; RaisePropertyChanged(); } }

        /// <summary>
        /// Fiscal year of a new folder; by default the current calendar year.
        /// </summary>
        public DateTime StartDate { get => _exercice.StartDate; set { _exercice.StartDate = value; RaisePropertyChanged(); } }
        public DateTime EndDate { get => _exercice.EndDate; set { _exercice.EndDate = value; RaisePropertyChanged(); } }

        public CompanyViewModel()
        {
            _company = new Company();
        }
        public CompanyViewModel(Company company)
        {
            _company = company;
        }

        public override object Initialize(Dictionary<string, object> items)
        {
            SaveCommand = new RelayCommand(Save);
            // For any day of year Y this gives 1 January Y to 31 December Y, flagged as current.
            _exercice = new CompanyExercice { StartDate = new DateTime(DateTime.Today.Year, 1, 1), EndDate = new DateTime(DateTime.Today.Year, 12, 31), IsCurrent = true };
            // This is not awaited: Initialize returns before the lists and the company arrive, and
            // load errors are only logged.
            LoadDataAsync();
            return this;
        }

        private async void LoadDataAsync()
        {
            try
            {
                LegalStatusList = await AppContext.Current.GetLegalStatusAsync();
                BanksList = await AppContext.Current.GetBanksAsync();
                // The flag is set by the folder list to open a blank form; it is removed so later
                // openings show the current folder.
                if (!AppContext.Items.Get<bool>("CreateNewCompnay") && AppContext.Current.Company != null)
                    Company = AppContext.Current.Company;
                if (AppContext.Items.ContainsKey("CreateNewCompnay"))
                    AppContext.Items.Remove("CreateNewCompnay");
                RaisePropertyChanged(string.Empty);
                // Cleared after the load so that loaded values do not count as user edits.
                HasChanged = false;
            }
            catch (Exception ex) { Logger.TraceLog(LProjectEnum.GESTION_WPF, ex); }
        }

        public override async Task Save()
        {
            // Captured before saving, because the Id is overwritten from the saved result further
            // down.
            var isNew = _company.Id == 0;
            var company = await AppContext.Current.SaveCompanyAsync(_company);
            // A null result skips everything, including the success alert and the HasChanged
            // reset.
            if (company != null)
            {
                Id = company.Id;
                // A new folder starts with its first fiscal year.
                if (isNew)
                {
                    _exercice.CompanyId = company.Id;
                    _company.CurrentExcerice = await AppContext.Current.SaveCompanyExerciceAsync(_exercice);
                }
                // Only when the edited folder is the one open in the app is the app's company
                // replaced and its header info refreshed. Editing another folder leaves the
                // context unchanged.
                if (AppContext.Current.Company?.Id == company.Id)
                {
                    AppContext.Current.Company = _company;
                    AppContext.AppViewModel?.UpdateInfos();
                }
                Utility.AlerteSuccess("Vos informations ont été enregistrées avec succès.");
                HasChanged = false;
            }
        }

        /// <summary>
        /// Command entry point. As an async void method it must catch here, so a failed Save is
        /// logged and shown to the user rather than escaping.
        /// </summary>
        public async override void Save(object obj)
        {
            try
            {
                await Save();
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
                Utility.AlerteError(ex.Message);
            }
        }
    }
}
