/*
 * Builds the yearly salary tax declaration for the current fiscal year and writes it as an XML
 * file. Initialize offers the current exercice as the only choice and wires the commands, and
 * Browse picks the target path. Save first calls GenerateSalaryHandler, which rebuilds the
 * traitement field from company data and per-employee income tax states, sorting employees by
 * contract type into the declaration's lists while the Control methods append missing-data
 * findings to ControlErrors. Save writes traitement to Path only when generation threw nothing and
 * ControlErrors is empty, then opens the written file.
 */
using MiteNia.Common.Log;
using MiteNia.Common.Util;
using MiteNia.Common.WPF;
using MiteNia.Paie.Service.Data;
using MiteNia.Paie.Service.Data.Enum;
using MiteNia.WPF.Paie.Helper;
using MiteNia.WPF.Paie.Model;
using MiteNia.WPF.Paie.Teledeclaration.ETAT9421;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace MiteNia.WPF.Paie.ViewModel {
    class IRTeledeclarationViewModel : ViewModelBase {
        /// <summary>
        /// Declaration under construction. It is replaced by a fresh instance at the start of every
        /// generation, so repeated saves never carry employees over from an earlier run, and Save
        /// reads it for serialization.
        /// </summary>
        TraitementEtSalaire traitement;

        public RelayCommand BrowseCommand { get; set; }
        public RelayCommand SaveCommand { get; set; }
        public RelayCommand CancelCommand { get; set; }

        public List<GDSelectItem<Guid>> ExerciceList { get; set; }
        public Guid ExerciceId { get; set; }

        /// <summary>
        /// Backing store for the validation findings. GenerateSalaryHandler swaps in a new empty
        /// collection before any Control method appends to it.
        /// </summary>
        ObservableCollection<IRTeledeclarationError> _errors;
        public ObservableCollection<IRTeledeclarationError> ControlErrors {
            get { return _errors; }
            set {
                _errors = value;
                RaisePropertyChanged("ControlErrors");
            }
        }

        /// <summary>
        /// Target file chosen through Browse. It starts as an empty string, in which case the
        /// StreamWriter in Save throws and the catch there shows the exception message.
        /// </summary>
        public string Path {
            get { return _path; }
            set {
                _path = value; RaisePropertyChanged("Path");
            }
        }

        /// <summary>
        /// Offers only the current exercice and wires the three commands. A failure here is logged
        /// and shown to the user, but base.Initialize still runs and its result is returned.
        /// </summary>
        public override object Initialize(Dictionary<string, object> items) {
            try
            {
                ExerciceList = new List<GDSelectItem<Guid>>()
                {
                    new GDSelectItem<Guid>() {
                        Value = AppContext.Current.Exercice.Id,
                        Text = $"de {AppContext.Current.Exercice?.StartDate?.ToString("dd/MM/yyyy")} à {AppContext.Current.Exercice?.EndDate?.ToString("dd/MM/yyyy")}"
                    }
                };
                // Preselects the single entry so the bound selection matches the list.
                ExerciceId = AppContext.Current.Exercice.Id;
                BrowseCommand = new RelayCommand(Browse);
                SaveCommand = new RelayCommand(Save);
                // Cancel only closes the view through CloseAction when one is set; nothing is
                // generated or written.
                CancelCommand = new RelayCommand((op) => CloseAction?.Invoke());
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_WPF, ex);
                Utility.AlerteError("⚠️ L'opération n'a pas réussi, contacter l'administrateur svp !!!");
            }
            return base.Initialize(items);
        }
        public IRTeledeclarationViewModel() {
            traitement = new TraitementEtSalaire();
        }


        /// <summary>
        /// Generates, validates and writes, in that order. Being async void, it cannot hand a
        /// failure back to its caller, so every failure path ends in a log entry and a user alert.
        /// </summary>
        public override async void Save(object obj = null) {

            try {
                // GenerateSalaryHandler rethrows after logging and alerting, so reaching this
                // catch means the declaration is incomplete and must not be written.
                await GenerateSalaryHandler();
            }
            catch (Exception) {
                // Generation has already logged and reported the error.
                return;
            }

            // Any missing-data finding blocks the file. Raising the notification again makes the
            // view refresh the list the user has to correct.
            if (ControlErrors.Any()) {
                RaisePropertyChanged("ControlErrors");
                return;
            }

            try {
                // The whole traitement object graph is serialized by XmlSerializer, so the XML
                // element names come from that type and its members.
                var xs = new XmlSerializer(typeof(TraitementEtSalaire));
                using (StreamWriter wd = new StreamWriter(Path)) {
                    xs.Serialize(wd, traitement);
                    wd.Close();
                    Utility.AlerteSuccess("Votre fichiers XML est bien construit ");
                    // Process.Start with a file path opens the file in the program the system
                    // associates with .xml. It runs after Close, so the content is already
                    // flushed.
                    Process.Start(Path);
                }
            }
            catch (Exception ex) {
                Logger.TraceLog(LProjectEnum.PAIE_WPF, ex);
                Utility.AlerteError(ex.Message);
            }
        }
        /// <summary>
        /// The dialog proposes a name built from the company name, today's date as dd_MM_yyyy and
        /// the suffix _EDI.xml. Path changes only when the dialog's FileName is non-empty.
        /// </summary>
        void Browse(object obj) {
            var openFile = new SaveFileDialog { Filter = "XML files (*.xml)|*.xml", FileName = $"{AppContext.Current?.Company?.Name}_{DateTime.Now:dd_MM_yyyy}_EDI.xml" };
            openFile.ShowDialog();
            if (!string.IsNullOrEmpty(openFile.FileName)) {
                Path = openFile.FileName;
            }
        }

        /// <summary>
        /// Rebuilds traitement in a fixed order: header from the current company and exercice, then
        /// one list per contract type, then payment entries, then totals computed from those lists.
        /// Header gaps throw InvalidDataException and stop everything, while per-employee gaps only
        /// go into ControlErrors. The loading indicator is ended on both the normal and the failing
        /// path.
        /// </summary>
        async Task GenerateSalaryHandler() {
            try {
                StartLoading();
                traitement = new TraitementEtSalaire();

                // Only the first settings record is used; its DaysPerMonths sets the yearly day
                // count below.
                var basisSettings = (await AppContext.Current.GetSettingBasissAsync()).FirstOrDefault();

                ControlErrors = new ObservableCollection<IRTeledeclarationError>();

                //Entete
                traitement.nom = string.Empty;
                traitement.prenom = string.Empty;
                traitement.raisonSociale = AppContext.Current.Company.Name;
                traitement.identifiantTP = AppContext.Current.Company.Patent;
                traitement.identifiantFiscal = AppContext.Current.Company.TaxIdentifier ?? string.Empty;
                // A missing fiscal identifier is fatal. The throw lands in the catch below, which
                // shows this message and rethrows to Save.
                if (string.IsNullOrEmpty(traitement.identifiantFiscal)) throw new InvalidDataException("L'identifiant fiscale de l'entreprise est obligatoire pour la déclaration");

                // Value throws when either exercice date is missing, and the catch below turns
                // that into an alert too. The declared year is the year of the end date.
                traitement.exerciceFiscalDu = AppContext.Current.Exercice.StartDate.Value;
                traitement.exerciceFiscalAu = AppContext.Current.Exercice.EndDate.Value;
                traitement.annee = traitement.exerciceFiscalAu.Year;
                traitement.adresse = AppContext.Current.Company.AdresseLine1 + " " + AppContext.Current.Company.AdresseLine2;
                traitement.commune = new Commune {
                    code = AppContext.Current.Company?.Municipality?.Code
                };
                // The municipality code is mandatory; both a missing municipality and an empty
                // code end here.
                if (string.IsNullOrEmpty(traitement.commune.code)) throw new InvalidDataException("La commune ou le code edi de la commune n'est pas rensigné");

                traitement.numeroCIN = AppContext.Current.Company.CIN ?? string.Empty;
                traitement.numeroCE = string.Empty;
                traitement.numeroCNSS = AppContext.Current.Company.CNSS ?? string.Empty;
                traitement.numeroRC = AppContext.Current.Company.TradeRegister ?? string.Empty;
                traitement.numeroTelephone = AppContext.Current.Company.Phone ?? string.Empty;
                traitement.numeroFax = AppContext.Current.Company.Fax ?? string.Empty;
                traitement.email = AppContext.Current.Company.Email ?? string.Empty;

                var all_amployees = await AppContext.Current.GetIncomeTaxStateAsync(null, null, null, null, true);
                // Each state lands in at most one list by contract type, and the four ANAPEC and
                // IDMAJ types share one list. A state with any other contract type is in no list,
                // so it does not appear in the file.
                List<IncomeTaxState> Pemployees = all_amployees.Where(a => a.ContratTypeId == EmployeeContratTypeEnum.PERMANENT).ToList();
                List<IncomeTaxState> Oemployees = all_amployees.Where(a => a.ContratTypeId == EmployeeContratTypeEnum.OCCASIONAL).ToList();
                List<IncomeTaxState> Temployees = all_amployees.Where(a => a.ContratTypeId == EmployeeContratTypeEnum.TRAINEE).ToList();
                List<IncomeTaxState> Tahfizemployees = all_amployees.Where(a => a.ContratTypeId == EmployeeContratTypeEnum.TAHFIZ).ToList();
                List<IncomeTaxState> AnapecEmployees = all_amployees.Where(a => a.ContratTypeId == EmployeeContratTypeEnum.ANAPEC_I || a.ContratTypeId == EmployeeContratTypeEnum.ANAPEC_II
                                                                        || a.ContratTypeId == EmployeeContratTypeEnum.ANAPEC_III || a.ContratTypeId == EmployeeContratTypeEnum.IDMAJ)
                                                                        .ToList();
                List<IncomeTaxState> phdStudents = all_amployees.Where(a => a.ContratTypeId == EmployeeContratTypeEnum.PhdStudent).ToList();

                // Number of days in a full working year. For example, 26 days per month gives 312.
                // It caps each permanent employee's declared period.
                double itemsNumber = 12 * basisSettings.DaysPerMonths;

                var settingProRateBands = await AppContext.Current.GetSettingProRateBandsAsync(AppContext.Current.SettingProfile.Id);

                if (Pemployees != null && Pemployees.Any()) {
                    foreach (var state in Pemployees) {
                        var professionalAbat = state.ProfessionalAbatementFeeRate;
                        // For an exercice starting after the cut-off date in this condition, the
                        // professional fee rate is recomputed from the prorate bands, the regime,
                        // the taxable gross and the ratio of CNSS days to the yearly count.
                        // Otherwise the stored rate is kept. The ratio uses the uncapped day
                        // count, so 330 days over 312 gives about 1.06.
                        if(AppContext.Current.Exercice.StartDate > new DateTime(2022, 12, 30))
                        {
                            professionalAbat = IRHelper.GetProFeesRate(settingProRateBands, state.RegimeId, professionalAbat, state.TaxableGrossSalary, (state.CnssNumberOfDays / itemsNumber));
                        }
                        // The period is capped at the yearly count: 330 CNSS days in a 312-day
                        // year gives 312, while 200 stays 200. The int cast below drops any
                        // fraction.
                        var periode = state.CnssNumberOfDays;
                        periode = periode < itemsNumber ? periode : itemsNumber;

                        // Text fields fall back to empty strings and amounts are rounded to two
                        // decimals. The insurance contribution is computed by GetPrivateInssurance
                        // for each employee.
                        var person = new PersonnelPermanent {
                            numMatricule = state.Number ?? string.Empty,
                            nom = state.LastName ?? string.Empty,
                            prenom = state.FirstName ?? string.Empty,
                            adressePersonnelle = state.AdresseLine1 + " " + state.AdresseLine2,
                            numCNI = state.CIN ?? string.Empty,
                            numCE = state.CENumber ?? string.Empty,
                            numPPR = state.PPRNumber ?? string.Empty,
                            numCNSS = state.CNSS ?? string.Empty,
                            ifu = state.TaxIdentifier ?? string.Empty,
                            refSituationFamiliale = new RefSituationFamiliale {
                                code = IRHelper.GetFamilySituation(state.FamilySituationId) ?? string.Empty
                            },
                            casSportif = false,
                            nbrReductions = state.DeductionsNumber,
                            periode = (int)periode,

                            mtRevenuNetImposable = Math.Round(state.TaxableNetSalary, 2),
                            mtBrutTraitementSalaire = Math.Round(state.GrossSalary, 2),
                            salaireBaseAnnuel = Math.Round(state.BaseSalary, 2),
                            mtTotalDeduction = Math.Round(state.TotalWageShare, 2),

                            Idemntity = Math.Round(state.Indemnity, 2),
                            mtAvantages = 0,
                            mtExonere = 0,

                            mtRevenuBrutImposable = Math.Round(state.TaxableGrossSalary, 2),
                            refTaux = new RefTaux {
                                code = IRHelper.GetProfestionalRate(professionalAbat) ?? string.Empty
                            },
                            mtFraisProfess = Math.Round(state.ProfessionalAbatementFee, 2),
                            mtCotisationAssur = Math.Round(await GetPrivateInssurance(state), 2),

                            mtAutresRetenues = Math.Round(state.SocialOrganization, 2),
                            irPreleve = Math.Round(state.IncomeTax, 2),
                            mtEcheances = Math.Round(state.HomeLoan),
                            dateAutorisationedit = null,
                            datePermisEdit = null,
                        };

                        // The checks run on the built record. An empty-string CIN or CNSS is
                        // therefore still flagged, because the checks test for null or whitespace.
                        ControlBase(person, person.numMatricule);
                        ControlCnss(person.numCNSS, person.numMatricule, person.nom + " " + person.prenom);

                        // Fills the exempt elements and sets mtExonere, replacing the zero set
                        // above whenever exempt amounts exist.
                        await ComputeIdemintyBonus(person, state.ExemptIndemnityBonusList);
                        traitement.listPersonnelPermanent.Add(person);
                    }
                }

                if (Temployees != null && Temployees.Any()) {
                    foreach (var trainee in Temployees) {
                        // Trainee text fields are copied without empty-string fallbacks. The
                        // period comes from NumberOfDays, not from the CNSS day count used for
                        // permanent staff.
                        var person = new Stagiaire {
                            nom = trainee.LastName,
                            prenom = trainee.FirstName,
                            adressePersonnelle = trainee.AdresseLine1 + " " + trainee.AdresseLine2,
                            numCNI = trainee.CIN,
                            numCE = trainee.CENumber,
                            numCNSS = trainee.CNSS,
                            ifu = trainee.TaxIdentifier,
                            mtBrutTraitementSalaire = Math.Round(trainee.GrossSalary, 2),
                            mtBrutIndemnites = Math.Round(trainee.Indemnity, 2),
                            mtRetenues = Math.Round(trainee.TotalWageShare, 2),
                            mtRevenuNetImposable = Math.Round(trainee.TaxableNetSalary, 2),
                            periode = (int)trainee.NumberOfDays
                        };

                        ControlBase(person, trainee.Number);
                        ControlCnss(person.numCNSS, trainee.Number, person.nom + " " + person.prenom);
                        traitement.listStagiaires.Add(person);
                    }
                }
                // The count is taken after the loop, so it equals the number of trainee records
                // added.
                traitement.nbrStagiaires = traitement.listStagiaires.Count();

                // The occasional list is created here, and occasional staff get no CNSS check.
                traitement.listPersonnelOccasionnel = new List<PersonnelOccasionnel>();
                if (Oemployees != null && Oemployees.Any()) {
                    foreach (var employee in Oemployees) {
                        var person = new PersonnelOccasionnel {
                            prenom = employee.FirstName ?? string.Empty,
                            nom = employee.LastName ?? string.Empty,
                            ifu = employee.TaxIdentifier ?? string.Empty,
                            adressePersonnelle = employee.AdresseLine1 + " " + employee.AdresseLine2,
                            numCNI = employee.CIN ?? string.Empty,
                            numCE = employee.CENumber ?? string.Empty,
                            irPreleve = Math.Round(employee.IncomeTax, 2),
                            mtBrutSommes = Math.Round(employee.GrossSalary, 2),
                            profession = employee.FunctionName ?? string.Empty,
                        };
                        ControlBase(person, employee.Number);
                        traitement.listPersonnelOccasionnel.Add(person);
                    }
                }
                traitement.nbrPersoOccasionnel = traitement.listPersonnelOccasionnel.Count;

                traitement.listDoctorants = new List<Doctorant>();
                if (phdStudents != null && phdStudents.Any()) {
                    foreach (var employee in phdStudents) {
                        // Doctoral students get only the CIN and address checks, and their gross
                        // salary is declared as indemnities.
                        var doctorant = new Doctorant {
                            prenom = employee.FirstName ?? string.Empty,
                            nom = employee.LastName ?? string.Empty,
                            adressePersonnelle = employee.AdresseLine1 + " " + employee.AdresseLine2,
                            numCNI = employee.CIN ?? string.Empty,
                            numCE = employee.CENumber ?? string.Empty,
                            mtBrutIndemnites = Math.Round(employee.GrossSalary, 2)
                        };
                        ControlBase(doctorant, employee.Number);
                        traitement.listDoctorants.Add(doctorant);
                    }
                }

                if (Tahfizemployees != null && Tahfizemployees.Any()) {
                    foreach (var trainee in Tahfizemployees) {
                        // Tahfiz employees are declared as exempt staff. A missing entry date
                        // becomes DateTime's default value in the record and is flagged by
                        // ControlDateRecrutement.
                        var person = new PersonnelExonere {
                            nom = trainee.LastName ?? string.Empty,
                            prenom = trainee.FirstName ?? string.Empty,
                            adressePersonnelle = trainee.AdresseLine1 + " " + trainee.AdresseLine2,
                            numCNI = trainee.CIN,
                            numCE = trainee.CENumber ?? string.Empty,
                            numCNSS = trainee.CNSS,
                            ifu = trainee.TaxIdentifier ?? string.Empty,
                            mtBrutTraitementSalaire = Math.Round(trainee.GrossSalary, 2),
                            mtRevenuBrutImposable = Math.Round(trainee.TaxableGrossSalary, 2),
                            dateRecrutement = trainee.EntryDate ?? new DateTime(),
                            mtIndemniteFraisPro = Math.Round(trainee.Indemnity, 2),
                            mtRetenuesOperees = Math.Round(trainee.TotalWageShare, 2),
                            mtRevenuNetImposable = Math.Round(trainee.TaxableNetSalary, 2),
                            periode = (int)trainee.CnssNumberOfDays,
                            mtIndemniteArgentNature = 0,
                        };
                        ControlBase(person, trainee.Number);
                        ControlCnss(person.numCNSS, trainee.Number, person.nom + " " + person.prenom);
                        ControlDateRecrutement(trainee.EntryDate, trainee.Number, person.nom + " " + person.prenom);
                        traitement.listPersonnelExonere.Add(person);
                    }
                }

                if (AnapecEmployees != null && AnapecEmployees.Any()) {
                    foreach (var emp in AnapecEmployees) {
                        // ANAPEC and IDMAJ employees go into the 5725 exempt list. Missing entry
                        // or birth dates default the same way and are each flagged. The
                        // loss-of-employment date is filled from the entry date.
                        var person = new PersonnelExonere5725 {
                            nom = emp.LastName ?? string.Empty,
                            prenom = emp.FirstName ?? string.Empty,
                            adressePersonnelle = emp.AdresseLine1 + " " + emp.AdresseLine2,
                            numCNI = emp.CIN,
                            numCE = emp.CENumber ?? string.Empty,
                            numCNSS = emp.CNSS,
                            ifu = emp.TaxIdentifier ?? string.Empty,
                            mtBrutTraitementSalaire = Math.Round(emp.GrossSalary, 2),
                            dateRecrutement = emp.EntryDate ?? new DateTime(),
                            dateNaissance = emp.BirthDate ?? new DateTime(),
                            mtIndemniteFraisPro = Math.Round(emp.Indemnity, 2),
                            mtIndemniteArgentNature = 0,
                            mtRevenuBrutImposable = Math.Round(emp.TaxableGrossSalary, 2),
                            mtRetenuesOperees = Math.Round(emp.TotalWageShare, 2),
                            mtRevenuNetImposable = Math.Round(emp.TaxableNetSalary, 2),
                            datePerteEmploi = emp.EntryDate ?? new DateTime(),
                            periode = (int)emp.CnssNumberOfDays,
                        };
                        ControlBase(person, emp.Number);
                        ControlCnss(person.numCNSS, emp.Number, person.nom + " " + person.prenom);
                        ControlDateRecrutement(emp.EntryDate, emp.Number, person.nom + " " + person.prenom);
                        ControlDateNaissance(emp.BirthDate, emp.Number, person.nom + " " + person.prenom);
                        traitement.listPersonnelExonere5725.Add(person);
                    }
                }

                var receipts = new List<ExerciceReceipt>();

                traitement.listVersements = new List<VersementTraitementSalaire>();

                // Each receipt becomes one payment holding a single detail line, and its month and
                // date are set only when present.
                foreach (var receipt in receipts) {
                    var versement = new VersementTraitementSalaire {
                        listDetailPaiement = new List<DetailPaiementTraitementSalaire>()
                    };

                    var details = new DetailPaiementTraitementSalaire();
                    {
                        if (receipt.MonthsId != null) versement.mois = (int)receipt.MonthsId;
                        if (receipt.Date != null) {
                            details.dateVersement = versement.dateDerniereVersment = (DateTime)receipt.Date;
                        }
                        details.principal = receipt.Main;
                        details.majorations = receipt.Surcharge;
                        details.penalite = receipt.Penalty;
                        details.totalVerse = receipt.TotalMonths;
                        details.refMoyenPaiement = new RefMoyenPaiement {
                            code = IRHelper.GetPaymentCode(receipt.PaymentMethodId)
                        };
                        // The receipt number serves as both reference and receipt number. An empty
                        // one stops the whole generation with an error naming the receipt date.
                        details.reference = details.numQuittance = receipt.Number ?? string.Empty;
                        if (string.IsNullOrEmpty(details.reference)) throw new InvalidDataException($"Le référence de la quitance de la date {((DateTime)receipt.Date).ToShortDateString()} n'est rensigné");
                    }
                    versement.listDetailPaiement.Add(details);
                    traitement.listVersements.Add(versement);
                }

                // The permanent headcount includes both exempt lists, as montantPermanent below
                // does. For example, 10 permanent, 2 Tahfiz and 3 ANAPEC employees give 15.
                traitement.nbrPersoPermanent = traitement.listPersonnelPermanent.Count() +
                    traitement.listPersonnelExonere.Count() +
                    traitement.listPersonnelExonere5725.Count();
                traitement.totalIrPrelevePO = Math.Round(traitement.listPersonnelOccasionnel.Sum(a => a.irPreleve), 2);
                traitement.totalMtIrPrelevePP = Math.Round(traitement.listPersonnelPermanent.Sum(a => a.irPreleve), 2);
                traitement.totalMtRevenuBrutImposablePP = Math.Round(traitement.listPersonnelPermanent.Sum(a => a.mtRevenuBrutImposable), 2);
                traitement.totalMtRevenuNetImposablePP = Math.Round(traitement.listPersonnelPermanent.Sum(a => a.mtRevenuNetImposable), 2);
                traitement.totalMtTotalDeductionPP = Math.Round(traitement.listPersonnelPermanent.Sum(a => a.mtTotalDeduction), 2);
                traitement.totalMtBrutSommesPO = Math.Round(traitement.listPersonnelOccasionnel.Sum(a => a.mtBrutSommes), 2);

                traitement.totalMtBrutTraitSalaireSTG = Math.Round(traitement.listStagiaires.Sum(a => a.mtBrutTraitementSalaire), 2);
                traitement.totalMtBrutIndemnitesSTG = Math.Round(traitement.listStagiaires.Sum(a => a.mtBrutIndemnites), 2);
                traitement.totalMtRetenuesSTG = Math.Round(traitement.listStagiaires.Sum(a => a.mtRetenues), 2);
                traitement.totalMtRevenuNetImpSTG = Math.Round(traitement.listStagiaires.Sum(a => a.mtRevenuNetImposable), 2);

                traitement.montantPermanent = Math.Round(
                    traitement.listPersonnelPermanent.Sum(a => a.mtBrutTraitementSalaire) +
                    traitement.listPersonnelExonere.Sum(a => a.mtBrutTraitementSalaire) +
                    traitement.listPersonnelExonere5725.Sum(a => a.mtBrutTraitementSalaire), 2);
                traitement.montantOccasionnel = Math.Round(traitement.listPersonnelOccasionnel.Sum(a => a.mtBrutSommes), 2);
                // The trainee amount adds net taxable income and indemnities: 3000 and 500 give
                // 3500. totalSommePayeRTS then adds the three category amounts.
                traitement.montantStagiaire = Math.Round(traitement.listStagiaires.Sum(a => a.mtRevenuNetImposable + a.mtBrutIndemnites), 2);
                traitement.totalSommePayeRTS = Math.Round(traitement.montantPermanent + traitement.montantOccasionnel + traitement.montantStagiaire, 2);
                // The total headcount adds the occasional, permanent (exempt included) and trainee
                // counts; doctoral students are not counted.
                traitement.effectifTotal = traitement.nbrPersoOccasionnel + traitement.nbrPersoPermanent + traitement.nbrStagiaires;

            }
            catch (Exception ex) {
                // Logs, alerts, stops the loading indicator and rethrows, so Save sees the failure
                // and skips writing.
                Logger.TraceLog(LProjectEnum.PAIE_WPF, ex);
                Utility.AlerteError(ex.Message);
                EndLoading();
                throw;
            }
            EndLoading();
        }
        /// <summary>
        /// Adds one finding for each of CIN and address that is null or whitespace, so one person
        /// can produce two entries, and it never throws. It works on any record type implementing
        /// IControlBase, with the employee number passed in separately.
        /// </summary>
        void ControlBase(IControlBase person, string number) {
            if (string.IsNullOrWhiteSpace(person.numCNI)) {
                ControlErrors.Add(new IRTeledeclarationError {
                    Number = number,
                    Name = person.nom + " " + person.prenom,
                    ErrorMessage = "Le numéro de la carte nationale n'est pas renseigné"
                });
            }
            if (string.IsNullOrWhiteSpace(person.adressePersonnelle)) {
                ControlErrors.Add(new IRTeledeclarationError {
                    Number = number,
                    Name = person.nom + " " + person.prenom,
                    ErrorMessage = "L'adresse n'est pas renseignéé"
                });
            }
        }
        /// <summary>
        /// Flags only a null date; the record itself receives a default value in that case.
        /// </summary>
        void ControlDateRecrutement(DateTime? date, string matricule, string nomComplet) {
            if (date == null) {
                ControlErrors.Add(new IRTeledeclarationError {
                    Number = matricule,
                    Name = nomComplet,
                    ErrorMessage = "La date d'entrée n'est pas renseignée"
                });
            }
        }
        /// <summary>
        /// Same rule as ControlDateRecrutement, applied to the birth date of ANAPEC and IDMAJ
        /// employees.
        /// </summary>
        void ControlDateNaissance(DateTime? date, string matricule, string nomComplet) {
            if (date == null) {
                ControlErrors.Add(new IRTeledeclarationError {
                    Number = matricule,
                    Name = nomComplet,
                    ErrorMessage = "La date de naissance n'est pas renseignée"
                });
            }
        }
        /// <summary>
        /// Flags a CNSS number that is null or whitespace, under the given number and full name.
        /// </summary>
        void ControlCnss(string numCnss, string matricule, string nomComplet) {
            if (string.IsNullOrWhiteSpace(numCnss)) {
                ControlErrors.Add(new IRTeledeclarationError {
                    Number = matricule,
                    Name = nomComplet,
                    ErrorMessage = "Le numéro de la C.N.S.S n'est pas renseigné"
                });
            }
        }

        /// <summary>
        /// Starts a new exempt list per employee and loads the indemnity settings on every call,
        /// only to name indemnities in error messages. mtExonere sums every amount, zeros included,
        /// while zero amounts get no element: amounts 100, 0 and 50.5 give mtExonere 150.5 and two
        /// elements. An element without an EDI code is still added, together with an error naming
        /// the indemnity, or a blank name when no matching setting is found.
        /// </summary>
        async Task ComputeIdemintyBonus(PersonnelPermanent person, List<Exempt> exempts) {
            person.listElementsExonere = new List<ElementExonerePP>();

            var indems = await AppContext.Current.GetSettingIndemnityBonussAsync();

            if (exempts != null && exempts.Any()) {
                person.mtExonere = Math.Round(exempts.Sum(a => a.Amount), 2);
                foreach (var item in exempts) {
                    if (item.Amount == 0) continue;
                    if (string.IsNullOrEmpty(item.CodeEdi)) {
                        var name = indems.FirstOrDefault(a => a.Id == item.IndemnityBonusId)?.Designation;
                        ControlErrors.Add(new IRTeledeclarationError {
                            Number = person.numMatricule,
                            Name = person.nom + " " + person.prenom,
                            ErrorMessage = "Le code EDI n'est pas défini pour l'indemnité: " + name
                        });
                    }
                    person.listElementsExonere.Add(new ElementExonerePP {
                        montantExonere = Math.Round(item.Amount, 2),
                        refNatureElementExonere = new RefNatureElementExonere {
                            code = item.CodeEdi
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Sums the employee's salary share for the social organizations marked as retirement. The
        /// id list is cached in InssurIds on the first call and reused for every later employee and
        /// later generation of this view model. A null organization list on the state gives 0.
        /// </summary>
        async Task<double> GetPrivateInssurance(IncomeTaxState state) {
            var organizations = await AppContext.Current.GetSettingSocialOrganizationsAsync();
            InssurIds = InssurIds ?? organizations?.Where(a => a.IsRetirement)?.Select(a => a.Id)?.ToList() ?? new List<Guid>();
            var list = state.SocialOrganizationsList;
            return list?
                .Where(a => InssurIds.Contains(a.SocialOrganizationId))?
                .Sum(a => a.SalaryShare) ?? 0;
        }

        private string _path = "";
        /// <summary>
        /// Retirement organization ids cached by GetPrivateInssurance. It stays null until the
        /// first call and then holds a list, empty when no organizations are returned.
        /// </summary>
        private List<Guid> InssurIds = null;
    }
}
