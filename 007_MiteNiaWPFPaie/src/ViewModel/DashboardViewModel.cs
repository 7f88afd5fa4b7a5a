/*
 * Builds the payroll dashboard: Initialize creates the refresh command and four child view models,
 * then loads them all at once. LoadDataAsync lets the salary-evolution child fetch its own data. A
 * single request for the statistics list feeds the two pie charts and the state summary, and each
 * of them receives only the entries whose Type matches its own key. The refresh command reruns the
 * same load.
 */
using MiteNia.Common.Log;
using MiteNia.Common.WPF;
using MiteNia.WPF.Paie.ViewModel.Dashboard;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MiteNia.WPF.Paie.ViewModel
{
    public class DashboardViewModel : ViewModelBase
    {
        #region Model

        private SalaryEvolutionViewModel _salaryEvolution;
        private PieChartViewModel _socialOrganizations;
        private PieChartViewModel _employeeSexes;
        private StateResumeViewModel _employeeSituations;

        public RelayCommand RefreshCommand { get; set; }

        public SalaryEvolutionViewModel SalaryEvolution { get => _salaryEvolution; set { _salaryEvolution = value; RaisePropertyChanged("SalaryEvolution"); } }
        public PieChartViewModel SocialOrganizations { get => _socialOrganizations; set { _socialOrganizations = value; RaisePropertyChanged("SocialOrganizations"); } }
        public PieChartViewModel EmployeeSexes { get => _employeeSexes; set { _employeeSexes = value; RaisePropertyChanged("EmployeeSexes"); } }
        public StateResumeViewModel EmployeeSituations { get => _employeeSituations; set { _employeeSituations = value; RaisePropertyChanged("EmployeeSituations"); } }

        #endregion Model

        public override object Initialize(Dictionary<string, object> items = null)
        {
            RefreshCommand = new RelayCommand(op => LoadDataAsync());
            // The child view models are created before the first load because LoadDataAsync calls
            // into each of them.
            SalaryEvolution = new SalaryEvolutionViewModel();
            SocialOrganizations = new PieChartViewModel();
            EmployeeSexes = new PieChartViewModel();
            EmployeeSituations = new StateResumeViewModel();

            LoadDataAsync();

            return base.Initialize(items);
        }

        public async void LoadDataAsync()
        {
            try
            {
                StartLoading();

                SalaryEvolution.LoadDataAsync();

                // One request serves three panels; if it returns null, the ?. makes each child
                // receive null instead of a filtered sequence.
                var allStatics = await AppContext.Current.GetAllStaticsAsync();
                SocialOrganizations.LoadDataAsync(allStatics?.Where(a => a.Type == "Social") , "RÉPARTITION DES CHARGES SOCIALES - EXERCICE EN COURS");
                EmployeeSexes.LoadDataAsync(allStatics?.Where(a => a.Type == "Sexe"), "RÉPARTITION DES EMPLOYEES - EXERCICE EN COURS");
                EmployeeSituations.LoadDataAsync(allStatics?.Where(a => a.Type == "Working"), "SITUATIONS(Entrées, Sorties & congés) - EXERCICE EN COURS");
            }
            catch (Exception em)
            {
                Logger.TraceLog(LProjectEnum.PAIE_WPF, em);
            }

            // Placed outside the try, so the loading state ends whether the load succeeded or its
            // failure was logged.
            EndLoading();
        }
    }
}
