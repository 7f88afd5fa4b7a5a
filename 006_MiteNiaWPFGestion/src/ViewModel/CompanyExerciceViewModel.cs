/*
 * Creates a company fiscal exercise. The parameterless constructor prepares a current exercise for
 * the logged-in company that starts on 1 January of this year. Setting StartDate always moves
 * EndDate to the day before the same date one year later. Generate saves the exercise only when
 * today falls within that period. After saving, it makes the saved exercise the application's
 * current one, refreshes the main view's info, closes the dialog, and closes every open tab marked
 * as changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.RightsManagement;
using System.Windows;
using MiteNia.Common.Log;
using MiteNia.Common.Util;
using MiteNia.Common.WPF;
using MiteNia.Gestion.Service.Data;

namespace MiteNia.WPF.Gestion.ViewModel
{
    /// <summary>
    /// Defines the <see cref="CompanyExerciceViewModel" />
    /// </summary>
    class CompanyExerciceViewModel : ViewModelBase
    {

        private CompanyExercice _companyexercice;
        public RelayCommand GenerateCommand { set; get; }

        public CompanyExercice CompanyExercice
        {
            get { return _companyexercice; }
            set { _companyexercice = value; RaisePropertyChanged(string.Empty); }
        }

        public int Id
        {
            get => _companyexercice.Id;
            set { _companyexercice.Id = value; RaisePropertyChanged(); }
        }
        public int CompanyId
        {
            get => _companyexercice.CompanyId;
            set { _companyexercice.CompanyId = value; RaisePropertyChanged(); }
        }

        public DateTime StartDate
        {
            get => _companyexercice.StartDate;
            // Example: a start of 1 January gives an end of 31 December of the same year. A start
            // of 1 March gives the last day of February of the following year. EndDate is set
            // first, so its notification goes out before StartDate's.
            set
            {
                _companyexercice.StartDate = value;
                var d = _companyexercice.StartDate;
                d = d.AddYears(1);
                EndDate = d.AddDays(-1);
                RaisePropertyChanged();
            }
        }

        public DateTime EndDate
        {
            get => _companyexercice.EndDate;
            set { _companyexercice.EndDate = value; RaisePropertyChanged(); }
        }

        public bool Fenced
        {
            get => _companyexercice.Fenced;
            set { _companyexercice.Fenced = value; RaisePropertyChanged(); }
        }

        public bool IsCurrent
        {
            get => _companyexercice.IsCurrent;
            set { _companyexercice.IsCurrent = value; RaisePropertyChanged(); }
        }

        /// <summary>
        /// The Initialize
        /// </summary>
        /// <param name="items">The items</param>
        public override object Initialize(Dictionary<string, object> items)
        {

            CloseCommand = new RelayCommand(op => CloseAction());
            GenerateCommand=new RelayCommand(Generate);
            return this;
        }

        private async void Generate(object obj)
        {
            try
            {
                StartLoading();

                // Both ends are inclusive, so the exercise can be created on its first or its last
                // day.
                if (_companyexercice.StartDate <= DateTime.Today && _companyexercice.EndDate >= DateTime.Today)
                {

                    _companyexercice = await AppContext.Current.SaveCompanyExerciceAsync(_companyexercice);
                    // The instance returned by the service, not the edited one, becomes the
                    // application's current exercise.
                    AppContext.Current.Exercice = _companyexercice;
                    AppContext.AppViewModel.UpdateInfos();
                    Utility.AlerteSuccess("vos informations sont bien enregistrés");
                    CloseAction();

                    // These tabs are closed only after the new exercise is in place. Each
                    // Close(true) is awaited before the next tab is handled.
                    if (AppContext.AppViewModel.Tabs.Any(a => a.HasChangedMark == Visibility.Visible))
                    {
                        var modChTabs = AppContext.AppViewModel.Tabs.Where(a => a.HasChangedMark == Visibility.Visible);
                        foreach (var tab in modChTabs)
                        {
                            await tab.Close(true);

                        }
                    }
                }
                else
                {
                    Utility.AlerteError("Impossible de créer cet exercice, la date d'aujourd'hui doit être entre la date début et date fin de l'exercice");
                    // EndLoading is called here because the return skips the EndLoading at the end
                    // of the method.
                    EndLoading();

                    return;
                }

            }
            catch (Exception e)
            {
                Utility.AlerteError("L'operation n'a pas réussi, Merci de contactez l'administrateur svp !!!",
                    false);
                // Only the exception message is logged here.
                Logger.TraceLog(LProjectEnum.GESTION_WPF, e.Message, true);
            }
            EndLoading();

        }
        public CompanyExerciceViewModel()
        {
            _companyexercice = new CompanyExercice { IsCurrent=true};
            // This goes through the StartDate property so EndDate is computed too, which is why it
            // must follow the creation of _companyexercice.
            StartDate =new DateTime(DateTime.Today.Year,1,1);
            // Requires AppContext.Current.Company to be set before this dialog is built.
            CompanyId = AppContext.Current.Company.Id;
        }
        public CompanyExerciceViewModel(CompanyExercice companyexercice)
        {
            // Wraps an existing exercise as it is: no default dates and no company id are applied.
            _companyexercice = companyexercice;
        }
    }
}
