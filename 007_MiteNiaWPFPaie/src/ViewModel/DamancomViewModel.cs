/*
 * Drives the CNSS teledeclaration screen by reconciling the selected period's payroll CNSS lines
 * with a preestablished text file, then writing a generated declaration file. LoadDataAsync fills
 * the periods and employees, and setting SelectedPeriod reloads CnssLineList, which holds one
 * merged line per employee. The preestablished command first checks the file's name and then its
 * content against the company and the period. GetEmployeeState then builds Items and sets
 * generateBds, which controls whether GenerateBDSCommand can run. GenerateBds builds the B00–B06
 * records from pree and CnssLineList and saves them through a save dialog.
 */
using MiteNia.Common.Log;
using MiteNia.Common.Util;
using MiteNia.Common.WPF;
using MiteNia.Paie.Service.Data;
using MiteNia.Paie.Service.Data.Enum;
using MiteNia.WPF.Paie.Helper;
using MiteNia.WPF.Paie.Teledeclaration.DAMANCOM;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;

namespace MiteNia.WPF.Paie.ViewModel
{
    class DamancomViewModel : ViewModelBase
    {
        #region Members

        /// <summary>
        /// Periods offered for selection, wrapped from the service's company exercise periods.
        /// </summary>
        private List<CompanyExercicePeriodViewModel> _periodsList;

        private CompanyExercicePeriodViewModel _selectedPeriod;

        /// <summary>
        /// Backing collection for Items; it is replaced whole on each reconciliation, so
        /// LinesSummary is raised from the setter too.
        /// </summary>
        private ObservableCollection<DamancomItemViewModel> _items;

        /// <summary>
        /// Payroll CNSS lines for SelectedPeriod, merged so each employee appears once.
        /// GetEmployeeState may append extra lines for released employees found only in the file.
        /// </summary>
        private List<BulletinCnssViewModel> CnssLineList;

        /// <summary>
        /// True only while the last reconciliation found no blocking problem; this is the
        /// CanExecute of GenerateBDSCommand.
        /// </summary>
        private bool generateBds;

        /// <summary>
        /// Ids of employees whose situation GetEmployeeState switched to INCOMING in memory;
        /// UpdateEmployeesSituations persists them. Preestablished recreates it before each
        /// reconciliation.
        /// </summary>
        private List<Guid> registred;

        /// <summary>
        /// Path of the last accepted preestablished file; it is set together with pree, and Refresh
        /// does nothing unless both are set.
        /// </summary>
        private string filename;

        private Preestablished pree;

        /// <summary>
        /// All employees, searched by GetEmployeeState for released employees whose CNSS number
        /// appears in the file but who have no line this period.
        /// </summary>
        private List<Employee> EmployeeList;
        #endregion

        #region COMMANDS
        public RelayCommand PreestablishedCommand { get; set; }
        public RelayCommand GenerateBDSCommand { get; set; }
        public RelayCommand RefreshCommand { get; set; }
        #endregion

        #region PROPERTIES

        /// <summary>
        /// Public backing store of SituationList, filled from AppHelper.GetEmployeeSituation.
        /// </summary>
        public List<DSelectItem> _situationList { get; set; }

        public ObservableCollection<DamancomItemViewModel> Items
        {
            get
            {
                return _items;
            }
            set
            {
                _items = value;
                RaisePropertyChanged("Items");
                RaisePropertyChanged("LinesSummary");
            }
        }

        public List<DSelectItem> SituationList
        {
            get
            {
                return _situationList;
            }
            set
            {
                _situationList = value;
                RaisePropertyChanged("SituationList");
            }
        }
        public List<CompanyExercicePeriodViewModel> PeriodsList
        {
            get
            {
                return _periodsList;
            }
            set
            {
                _periodsList = value;
                RaisePropertyChanged("PeriodsList");
            }
        }
        public CompanyExercicePeriodViewModel SelectedPeriod
        {
            get
            {
                return _selectedPeriod;
            }
            set
            {
                _selectedPeriod = value;
                // The reload is started but not awaited, so the property change is raised before
                // CnssLineList is rebuilt. A failed reload is only logged, through the
                // OnlyOnFaulted continuation.
                Load_Cnss_Lines().ContinueWith(t => Logger.TraceLog(LProjectEnum.PAIE_WPF, t.Exception.InnerException), TaskContinuationOptions.OnlyOnFaulted);
                RaisePropertyChanged("SelectedPeriod");
            }
        }

        public string LinesSummary
        {
            // Singular or plural label from the current count, e.g. " 1 ligne" or " 3 lignes". It
            // reads Items.Count, so Items must be set before the view binds.
            get => $" {Items.Count} " + (Items.Count == 1 ? "ligne" : "lignes");
        }

        #endregion

        public override object Initialize(Dictionary<string, object> items)
        {
            // The commands are created before loading starts. LoadDataAsync is async void, so
            // Initialize returns before the periods and employees arrive.
            PreestablishedCommand = new RelayCommand(Preestablished);
            GenerateBDSCommand = new RelayCommand(GenerateBds, (op) => generateBds);
            RefreshCommand = new RelayCommand(Refresh);
            LoadDataAsync();
            return base.Initialize(items);
        }
        
        private async void Refresh(object obj)
        {
            try
            {
                // Refresh only rebuilds the state once a preestablished file has been accepted. It
                // reloads the lines and reconciles them again against the same pree.
                if (!string.IsNullOrEmpty(filename) && pree != null)
                {
                    var cList = await AppContext.Current.GetBulletinCnsssAsync(SelectedPeriod.Id);
                    cList = cList.Where(a => AppHelper.IsIntern(a.Employee)).ToList();
                    await Load_Cnss_Lines();
                    Items = GetEmployeeState(pree);
                }
            }
            catch (Exception er)
            {
                Logger.TraceLog(LProjectEnum.PAIE_WPF, er);
            }
        }

        /// <summary>
        /// Generate
        /// </summary>
        private void GenerateBds(object obj)
        {
            try
            {
                StartLoading();
                // The records are built in order because each later record is derived from earlier
                // ones. B03 comes from B02, B05 from B04, and B06 from B03 and B05, all for the
                // file's period.
                var bds = new Bds
                {
                    B00 = new B_Type_1()
                    {
                        N_Identif_Transfert = pree.A00.N_Identif_Transfert
                    },
                    B01 = DamancomHelper.GetB01(pree)
                };
                // ToList passes a copy of the merged lines to the helper.
                bds.B02 = DamancomHelper.GetB02(CnssLineList?.ToList(), pree.A01.L_Periode);
                bds.B03 = DamancomHelper.GetB03(bds.B02, pree.A01.L_Periode);
                bds.B04 = DamancomHelper.GetB04(CnssLineList?.ToList(), pree.A01.L_Periode);
                bds.B05 = DamancomHelper.GetB05(bds.B04, pree.A01.L_Periode);
                bds.B06 = DamancomHelper.GetB06(bds.B03, bds.B05, pree.A01.L_Periode);

                var dialog = new SaveFileDialog
                {
                    Filter = "Fichiers Text (*.txt)|*.txt",
                    FileName = "DS_" + pree.A01.N_Num_Affilie + "_" + pree.A01.L_Periode + ".txt"
                };
                var result = dialog.ShowDialog();
                // Nothing is written if the dialog is cancelled. Errors are only logged here,
                // unlike Preestablished, which also alerts the user.
                if (result == DialogResult.OK && !String.IsNullOrEmpty(dialog.FileName))
                {
                    File.WriteAllLines(dialog.FileName, DamancomHelper.GetBdsLines(bds));
                }
            }
            catch (Exception er)
            {
                Logger.TraceLog(LProjectEnum.PAIE_WPF, er);
            }
            // Runs after the catch, so the loading indicator is cleared on both success and
            // failure.
            EndLoading();
        }
        /// <summary>
        /// Load Cotisations
        /// </summary>
        private async void LoadDataAsync()
        {
            try
            {
                StartLoading();
                // Items is set to an empty collection first, so LinesSummary and Load_Cnss_Lines
                // can use it before any file is loaded.
                Items = new ObservableCollection<DamancomItemViewModel>();
                SituationList = AppHelper.GetEmployeeSituation();
                var plist = await AppContext.Current.GetCompanyExercicePeriodsAsync();
                PeriodsList = plist?.ConvertAll(a => new CompanyExercicePeriodViewModel(a));
                // Selects the period current in AppContext. This setter already starts a
                // background load of the lines.
                SelectedPeriod = PeriodsList.FirstOrDefault(a => a.Id == AppContext.Current.Period.Id);
                EmployeeList = await AppContext.Current.GetEmployeesAsync();
                // Awaited after EmployeeList is fetched, so EndLoading does not run before a load
                // of CnssLineList has finished.
                await Load_Cnss_Lines();
            }
            catch (Exception er)
            {
                Logger.TraceLog(LProjectEnum.PAIE_WPF, er);
            }
            EndLoading();
        }

        /// <summary>
        /// Preestablished Load Checking
        /// </summary>
        /// <param name="obj"></param>
        private void Preestablished(object obj)
        {
            try
            {
                // Reset before validation so ids from an earlier file never carry over into this
                // reconciliation.
                registred = new List<Guid>();
                if (SelectedPeriod == null)
                {
                    throw new InvalidOperationException($"Séléctionnez une period s'il vous plaît !!!");
                }
                var dialog = new OpenFileDialog
                {
                    Filter = "Fichiers Text (*.txt)|*.txt",
                };
                // The dialog result is not checked. A cancelled dialog leaves FileName empty, so
                // the block below is skipped and only the loading indicator toggles.
                dialog.ShowDialog();
                StartLoading();
                if (!String.IsNullOrEmpty(dialog.FileName))
                {
                    // The name is checked before the file is parsed. A wrong affiliate number or
                    // period in the name stops processing, and filename and pree keep their
                    // earlier values.
                    CheckFileName(dialog.FileName);
                    filename = dialog.FileName;
                    pree = DamancomHelper.GetPreestablished(filename);
                    // A00 and A01 are needed by CheckContent and GenerateBds, so a file without
                    // them is rejected here. A missing A02 instead makes GetEmployeeState return
                    // null.
                    if (pree == null || pree.A00 == null || pree.A01 == null)
                    {
                        throw new NoNullAllowedException("Le Fichier Préetabli est non conforme !!");
                    }
                    CheckContent(pree);
                    Items = GetEmployeeState(pree);

                    //update situation for entering employees
                    if (generateBds)
                    {
                        UpdateEmployeesSituations();
                    }
                }
            }
            catch (Exception ex)
            {
                // Every validation failure above arrives here. It is both logged and shown to the
                // user with its message.
                Logger.TraceLog(LProjectEnum.PAIE_WPF, ex);
                Utility.AlerteError(ex.Message, false);
            }
            EndLoading();
        }

        /// <summary>
        /// Update Employee Situation to inmatriculated
        /// </summary>
        /// <returns></returns>
        private async Task UpdateEmployeesSituations()
        {
            try
            {
                // Entering
                if (registred != null && registred.Any())
                {
                    foreach (var empId in registred)
                    {
                        var emp = (await AppContext.Current.GetEmployeesAsync(null, null, empId)).FirstOrDefault();
                        if (emp != null && (emp.SituationId == EmployeeSituationEnum.OUTGOING || emp.SituationId == null))
                        {
                            emp.SituationId = EmployeeSituationEnum.INCOMING;
                            await AppContext.Current.SaveEmployeeAsync(emp);
                        }
                    }
                }
                // Outing
                var incomes = CnssLineList.Where(a => a.Employee.SituationId == null);
                if (incomes != null && incomes.Any())
                {
                    foreach (var income in incomes)
                    {
                        var emp = (await AppContext.Current.GetEmployeesAsync(null, null, income.Employee.Id)).FirstOrDefault();
                        if (emp != null && emp.SituationId == null)
                        {
                            emp.SituationId = EmployeeSituationEnum.OUTGOING;
                            await AppContext.Current.SaveEmployeeAsync(emp);
                        }
                    }
                }
            }
            catch (Exception er)
            {
                Logger.TraceLog(LProjectEnum.PAIE_WPF, er);
            }
        }

        /// <summary>
        /// Return Employee Cnss's State
        /// </summary>
        /// <returns></returns>
        public ObservableCollection<DamancomItemViewModel> GetEmployeeState(Preestablished pree)
        {
            // Starts as true, and any blocking finding in the three passes below clears it. An
            // unvalidated bulletin alone marks a row NoValide but does not block generation.
            generateBds = true;
            if (pree.A02 == null) return null;
            var items = new ObservableCollection<DamancomItemViewModel>();
            // First pass: each insured person listed in the file is matched by trimmed CNSS number
            // against this period's lines.
            foreach (var item in pree.A02)
            {
                var viewmodel = new DamancomItemViewModel
                {
                    FullName = DamancomHelper.GetTrimString(item.L_Nom_Prenom),
                    CNSS = item.N_Num_Assure,
                };

                var cnss = CnssLineList.FirstOrDefault(a => a.CNSS != null && a.CNSS.Trim().Equals(item.N_Num_Assure));
                if (cnss == null)
                {
                    //search in all employees
                    var emp = EmployeeList.FirstOrDefault(a => a.CNSS != null && a.CNSS.Trim().Equals(item.N_Num_Assure) && a.ReleaseDate != null);
                    if (emp != null)
                    {
                        CnssLineList.Add(new BulletinCnssViewModel() { Employee = emp, IsValidated = true});
                        viewmodel.Matricule = emp.Number;
                        viewmodel.State = "OutWorking";
                        viewmodel.Situation = EmployeeSituationEnum.OUTGOING;
                        items.Add(viewmodel);
                        continue;
                    }
                    else
                    {
                        generateBds = false;
                        // An insured person unknown to the system blocks generation.
                        viewmodel.State = "NotExistIn";
                        viewmodel.Observation = "L'assuré n'existe pas dans le système";
                    }
                }
                else
                {
                    viewmodel.Matricule = cnss.Employee.Number;
                    // A matched employee with no situation or OUTGOING is switched to INCOMING in
                    // memory and recorded in registred. This also keeps the employee out of the
                    // second pass, which selects OUTGOING or unset situations.
                    if (cnss.Employee.SituationId == null || cnss.Employee.SituationId == EmployeeSituationEnum.OUTGOING)
                    {
                        cnss.Employee.SituationId = EmployeeSituationEnum.INCOMING;
                        registred.Add(cnss.Employee.Id);
                    }
                    viewmodel.Situation = EmployeeSituationEnum.INCOMING;

                    if (!cnss.IsValidated)
                    {
                        viewmodel.State = "NoValide";
                        viewmodel.Observation = "Le bulletin pour cette periode n'est pas encore validé";
                    }
                    else if (cnss.NumberOfDays > 0 && cnss.Ceiling <=0 && cnss.Employee.SituationId != EmployeeSituationEnum.HS)
                    {
                        generateBds = false;
                        viewmodel.State = "NoValide";
                        viewmodel.Observation = "Le salaire n'est pas renseigné";
                    }
                }
                items.Add(viewmodel);
            }

            //getting remaining employees in dots
            var remaining = CnssLineList.Where((a) => a.Employee.SituationId == EmployeeSituationEnum.OUTGOING || a.Employee.SituationId == null)
                                        .Where(a => a.Employee.ContratTypeId != EmployeeContratTypeEnum.TRAINEE);
            if (remaining != null && remaining.Any())
            {
                foreach (var curamat in remaining)
                {
                    var viewmodel = new DamancomItemViewModel
                    {
                        Matricule = curamat.Employee.Number,
                        FullName = curamat.Employee.FirstName + " " + curamat.Employee.LastName,
                        CNSS = curamat.CNSS,
                        Situation = EmployeeSituationEnum.OUTGOING,
                    };
                    
                    // The checks run in order and only the first failing one sets the observation.
                    // The CNSS number must be present and at most 9 characters, and the CIN must
                    // be present and at most 8 characters.
                    if (!curamat.IsValidated)
                    {
                        viewmodel.State = "NoValide";
                        viewmodel.Observation = "Le bulletin pour cette periode n'est pas encore validé";
                    }
                    else if(string.IsNullOrEmpty(curamat.CNSS))
                    {
                        generateBds = false;
                        viewmodel.State = "NoValide";
                        viewmodel.Observation = "Le N° CNSS de l'assuré n'est pas renseigné";
                    }
                    else if (!string.IsNullOrEmpty(curamat.CNSS) && curamat.Employee.CNSS.Length > 9)
                    {
                        generateBds = false;
                        viewmodel.State = "NoValide";
                        viewmodel.Observation = "Le N° CNSS de l'assuré n'est pas valide, nombre de caractères > 9";
                    }
                    else if(string.IsNullOrEmpty(curamat.Employee.CIN))
                    {
                        generateBds = false;
                        viewmodel.State = "NoValide";
                        viewmodel.Observation = "Le N° CIN de l'assuré n'est pas renseigné";
                    }
                    else if (!string.IsNullOrEmpty(curamat.Employee.CIN) && curamat.Employee.CIN.Length > 8)
                    {
                        generateBds = false;
                        viewmodel.State = "NoValide";
                        viewmodel.Observation = "Le N° CIN de l'assuré n'est pas valide, nombre de caractères > 8";
                    }
                    else if (curamat.NumberOfDays > 0 && curamat.Ceiling <= 0 && curamat.Employee.SituationId != EmployeeSituationEnum.HS)
                    {
                        generateBds = false;
                        viewmodel.State = "NoValide";
                        viewmodel.Observation = "Le salaire n'est pas renseigné";
                    }
                    else
                    {
                        // Only a line that passes every check is reported as entering.
                        viewmodel.State = "Entrant";
                    }

                    items.Add(viewmodel);
                }
            }

            //getting remaining employees out dots
            var remaining_ = CnssLineList.Where(a => a.Employee.SituationId != null 
                                            && a.Employee.SituationId != EmployeeSituationEnum.OUTGOING
                                            && a.Employee.ContratTypeId != EmployeeContratTypeEnum.TRAINEE
                                            && !pree.A02.Any(b => b.N_Num_Assure.Equals(a.CNSS)));
            foreach (var curamat in remaining_)
            {
                generateBds = false;
                var viewmodel = new DamancomItemViewModel
                {
                    Matricule = curamat.Employee.Number,
                    FullName = curamat.Employee.FirstName + " " + curamat.Employee.LastName,
                    CNSS = curamat.CNSS,
                    Situation = curamat.Employee.SituationId,
                    State ="NotExistOut",
                    Observation= "L'assuré est dans le système mais pas dans le préétabli !!!"
                };
                items.Add(viewmodel);
            }

            return items;
        }
        /// <summary>
        /// Check if pre-established belongs to the period and company
        /// </summary>
        /// <param name="pree"></param>
        public void CheckContent(Preestablished pree)
        {
            // The affiliate number inside the file must equal the company's CNSS number exactly,
            // or the file is refused.
            if (!pree.A01.N_Num_Affilie.Equals(AppContext.Current.Company.CNSS))
            {
                throw new NoNullAllowedException($"Le numéro de l'affilié {pree.A01.N_Num_Affilie} dans le contenu de fichier ne correspond pas à celui de la société {AppContext.Current.Company.CNSS}");
            }
            if (AppContext.Current.Exercice.StartDate != null)
            {
                // The expected period is the exercise start year followed by the two-digit month
                // of SelectedPeriod, e.g. month 3 gives "yyyy03". The check is skipped when the
                // exercise has no start date.
                var curperiod = AppContext.Current.Exercice.StartDate?.ToString("yyyy");
                curperiod += ((int)SelectedPeriod.Months).ToString("00");
                if (!pree.A01.L_Periode.Equals(curperiod))
                {
                    throw new NoNullAllowedException($"La periode n'est pas valide, dans le contenu de fichier préétabli est {pree.A01.L_Periode} et la séléctionné est {curperiod}");
                }
            }
        }
        /// <summary>
        /// Check file format
        /// </summary>
        /// <param name="filename"></param>
        public void CheckFileName(string filename)
        {
            // The name without extension must split on '_' into exactly three parts. The second
            // part must be the company's CNSS number and the third the same year-month string as
            // CheckContent. The first part is not checked, and a name with an extra underscore is
            // refused.
            filename = Path.GetFileNameWithoutExtension(filename);
            var split = filename.Split('_');
            if (split.Length != 3)
            {
                throw new NoNullAllowedException("Le Fichier Préetabli est non conforme !!");
            }
            if (!split[1].Equals(AppContext.Current.Company.CNSS))
            {
                throw new NoNullAllowedException($"Le numéro de l'affilié {split[1]} ne correspond pas à celui de la société {AppContext.Current.Company.CNSS}");
            }
            if (AppContext.Current.Exercice.StartDate != null)
            {
                var curperiod = AppContext.Current.Exercice.StartDate?.ToString("yyyy");
                curperiod += ((int)SelectedPeriod.Months).ToString("00");
                if (!split[2].Equals(curperiod))
                {
                    throw new NoNullAllowedException($"La periode n'est pas valide, dans le préétabli est {split[2]} et la séléctionné est {curperiod}");
                }
            }
        }

        private async Task Load_Cnss_Lines()
        {
            // The loading indicator is cleared in the finally block, so a failed service call
            // cannot leave it shown.
            StartLoading();
            try
            {
                var cList = await AppContext.Current.GetBulletinCnsssAsync(SelectedPeriod.Id);
                // Only lines whose employee passes AppHelper.IsIntern are kept.
                cList = cList.Where(a => AppHelper.IsIntern(a.Employee)).ToList();
                // A new list is created on every load, so lines added during an earlier
                // reconciliation are dropped.
                CnssLineList = new List<BulletinCnssViewModel>();
                // Keeps LinesSummary current when rows are added to the collection held by Items
                // at this moment.
                Items.CollectionChanged += (e, s) => { RaisePropertyChanged("LinesSummary"); };
                foreach (var item in cList)
                {
                    BulletinCnssViewModel exist;
                    // Several bulletins for one employee are folded into the first one's line by
                    // adding each amount. For example, NumberOfDays 10 and 16 give a single line
                    // with 26.
                    if ((exist = CnssLineList.FirstOrDefault((a) => a.Employee.Id == item.Employee.Id)) != null)
                    {
                        exist.BulletinCnss.ShortTermSalaryBenefit += item.ShortTermSalaryBenefit;
                        exist.BulletinCnss.LongTermSalaryBenefit += item.LongTermSalaryBenefit;
                        exist.BulletinCnss.ShortTermEmployeeBenefit += item.ShortTermEmployeeBenefit;
                        exist.BulletinCnss.LongTermEmployeeBenefit += item.LongTermEmployeeBenefit;
                        exist.BulletinCnss.FamilyAllowances += item.FamilyAllowances;
                        exist.BulletinCnss.ProfessionalTraining += item.ProfessionalTraining;
                        exist.BulletinCnss.SalaryWithOutCeiling += item.SalaryWithOutCeiling;
                        exist.BulletinCnss.Ceiling += item.Ceiling;
                        exist.BulletinCnss.JobLostSalaryTax += item.JobLostSalaryTax;
                        exist.BulletinCnss.JobLostEmployerTax += item.JobLostEmployerTax;
                        exist.BulletinCnss.AmoSolidarity += item.AmoSolidarity;
                        exist.BulletinCnss.AmoWage += item.AmoWage;
                        exist.BulletinCnss.AmoEmployer += item.AmoEmployer;
                        exist.BulletinCnss.NumberOfDays += item.NumberOfDays;
                    }
                    else
                        CnssLineList.Add(new BulletinCnssViewModel(item));
                }
            }
            finally
            {
                EndLoading();
            }
        }
    }
}
