/*
 * Edits a company fiscal year (exercice) and saves it. The properties write straight into the
 * wrapped CompanyExercice, and setting the start date also sets the end date. The generate command
 * checks for a duplicate period, saves, makes the saved year the current one in the app context
 * and closes the window. Initialize must run before the window is used, since it creates the close
 * and generate commands.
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
    class CompanyExerciceViewModel : ViewModelBase
    {
        public RelayCommand GenerateCommand { get; set; }

        private CompanyExercice _companyexercice;
        public CompanyExercice CompanyExercice
        {
            get { return _companyexercice; }
            set
            {
                _companyexercice = value;
                // An empty name refreshes every binding, because all properties read through the
                // replaced record.
                RaisePropertyChanged(string.Empty);
            }
        }

        public string Number
        {
            // Builds the number from the first six hex digits of the id, upper-cased, after
            // "EXER-".
            get { return $"EXER-{Id.ToString("N").Substring(0, 6).ToUpper()}"; }
        }


        public Guid Id
        {
            get { return _companyexercice.Id; }
            set
            {
                _companyexercice.Id = value;
                RaisePropertyChanged("Id");
            }
        }

        public Guid CompanyId
        {
            get { return _companyexercice.CompanyId; }
            set
            {
                _companyexercice.CompanyId = value;
                RaisePropertyChanged("CompanyId");
            }
        }

        public DateTime? StartDate
        {
            get { return _companyexercice.StartDate; }
            set
            {
                _companyexercice.StartDate = value;
                // The end date follows the start: one year later minus one day, so a start of 1
                // January gives 31 December of that year. Setting EndDate afterwards overrides it.
                EndDate = _companyexercice.StartDate.Value.AddYears(1).AddDays(-1);
                RaisePropertyChanged("StartDate");
            }
        }

        public DateTime? EndDate
        {
            get { return _companyexercice.EndDate; }
            set
            {
                _companyexercice.EndDate = value;
                RaisePropertyChanged("EndDate");
            }
        }

        public bool Fenced
        {
            get { return _companyexercice.Fenced; }
            set
            {
                _companyexercice.Fenced = value;
                RaisePropertyChanged("Fenced");
            }
        }

        public bool IsCurrent
        {
            get { return _companyexercice.IsCurrent; }
            set
            {
                _companyexercice.IsCurrent = value;
                RaisePropertyChanged("IsCurrent");
            }
        }

        public override object Initialize(Dictionary<string, object> items)
        {
            CloseCommand = new RelayCommand((op) => CloseAction());
            GenerateCommand = new RelayCommand(Generate);
            return this;
        }

        private async void Generate(object obj)
        {
            var existErrorMessage = "L'opération n'a pas réussi, un exercice avec les mêmes caractéristiques existe déjà sur ce dossier";
            try
            {
                var list = await AppContext.Current.GetCompanyExercicesAsync(null);
                // Another year with the same start and end counts as a duplicate. The record's own
                // id is excluded, so saving an existing year again does not match itself.
                if (list.Any(a => a.StartDate == _companyexercice.StartDate && a.EndDate == _companyexercice.EndDate && a.Id != _companyexercice.Id))
                {
                    Utility.AlerteError(existErrorMessage, false);
                    return;
                }
                // The record returned by the service replaces the local one before it becomes the
                // current exercise.
                _companyexercice = await AppContext.Current.SaveCompanyExerciceAsync(_companyexercice);
                AppContext.Current.Exercice = _companyexercice;
                (AppContext.AppViewModel as AppViewModel).UpdateInfos();

                Utility.AlerteSuccess("💾 Vos informations ont été enregistrées avec succès.", false);
                CloseAction();
                // After the switch to the new year, each tab showing the changed mark is closed,
                // passing true.
                if ((AppContext.AppViewModel as AppViewModel).Tabs.Any(a => a.HasChangedMark == System.Windows.Visibility.Visible))
                {
                    foreach (var tab in (AppContext.AppViewModel as AppViewModel).Tabs.Where(a => a.HasChangedMark == System.Windows.Visibility.Visible))
                        await tab.Close(true);
                }
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_WPF, ex);
                // A database error naming the unique date constraint shows the same duplicate
                // message, which covers a duplicate the list check did not catch.
                if (ex.Message.Contains("UQ_smp_company_exercice_dates"))
                    Utility.AlerteError(existErrorMessage, false);
                else
                    Utility.AlerteError("⚠️ L'opération n'a pas réussi, contacter l'administrateur svp !!!", false);
            }
        }

        public CompanyExerciceViewModel()
        {
            // The record must exist before the property setters below, which write into it.
            // Setting StartDate here also fills EndDate with the last day of the current year.
            _companyexercice = new CompanyExercice
            {
                IsCurrent = true
            };
            StartDate = new DateTime(DateTime.Today.Year, 1, 1);
            CompanyId = AppContext.Current.Company.Id;
        }

        public CompanyExerciceViewModel(CompanyExercice companyexercice)
        {
            _companyexercice = companyexercice;
        }


    }
}
