/*
 * Edits the end-of-contract settlement (AccountBalance) for one employee bulletin in a WPF dialog.
 * Initialize wires the commands and starts LoadDataAsync. LoadDataAsync takes the employee,
 * bulletin and holiday figures that the calling screen left in AppContext.Items, removing each key
 * once read. It then fetches the existing balance for that bulletin, or starts a new one dated
 * today. Property setters write straight through to the wrapped AccountBalance and raise
 * notifications, including for the derived Have and Period values. Save checks the end date
 * against the bulletin span before persisting and closing.
 */
using MiteNia.Common.Log;
using MiteNia.Common.Util;
using MiteNia.Common.WPF;
using MiteNia.Paie.Service.Data;
using MiteNia.WPF.Paie.Helper;
using System;
using System.Linq;

namespace MiteNia.WPF.Paie.ViewModel
{
	public class AccountBalanceViewModel : ViewModelBase
	{
		#region Fields
		/// <summary>
		/// Backing model for every data property below. LoadDataAsync replaces it wholesale, so the
		/// getters always read the record loaded last.
		/// </summary>
		private AccountBalance _accountbalance;
		private EmployeeViewModel _employee;
        private EmployeeBulletinViewModel _bulletin;
        private EmployeeExerciceHolidayViewModel _holidys;

        #endregion
        #region Properties
        public RelayCommand SaveCommand { get; set; }
        public RelayCommand CancelCommand { get; set; }
        //Set less accountbalance references
        public AccountBalance Model { get { return _accountbalance; } }

        public EmployeeViewModel Employee
        {
            get { return _employee; }
            set
            {
                _employee = value;
                RaisePropertyChanged(Reflect.GetPropertyName(this, p => Employee));
            }
        }
        public EmployeeBulletinViewModel Bulletin
        {
            get { return _bulletin; }
            set
            {
                _bulletin = value;
                RaisePropertyChanged(Reflect.GetPropertyName(this, p => Bulletin));
                // Period is computed from Bulletin, so it is re-announced whenever the bulletin
                // changes.
                RaisePropertyChanged(Reflect.GetPropertyName(this, p => Period));
			}
        }
        public EmployeeExerciceHolidayViewModel Holidys
        {
            // Created on first read so Have never dereferences a null holiday object, even before
            // any holiday data is supplied.
            get { return _holidys??(_holidys = new EmployeeExerciceHolidayViewModel()); }
            set
            {
                _holidys = value;
                RaisePropertyChanged(Reflect.GetPropertyName(this, p => Holidys));
                // Have is computed from Holidys, so replacing the holiday object must refresh it
                // too.
                RaisePropertyChanged(Reflect.GetPropertyName(this, p => Have));
            }
        }

        /// <summary>
        /// Gets or sets the Id.
        /// </summary>
        public Guid Id
        {
            get { return _accountbalance.Id; }
            set
            {
                _accountbalance.Id = value;
                RaisePropertyChanged(Reflect.GetPropertyName(this, p => Id));
            }
        }
        /// <summary>
        /// Gets or sets the BulletinId.
        /// </summary>
        public Guid BulletinId
        {
            get { return _accountbalance.BulletinId; }
            set
            {
                _accountbalance.BulletinId = value;
                RaisePropertyChanged(Reflect.GetPropertyName(this, p => BulletinId));
            }
        }

        /// <summary>
        /// Gets or sets the EndDate.
        /// </summary>
        public DateTime EndDate
        {
            get { return _accountbalance.EndDate; }
            set
            {
                _accountbalance.EndDate = value;
                RaisePropertyChanged(Reflect.GetPropertyName(this, p => EndDate));
            }
        }

        /// <summary>
        /// Gets or sets the IsFired.
        /// </summary>
        public bool IsFired
        {
            get { return _accountbalance.IsFired; }
            set
            {
                _accountbalance.IsFired = value;
                RaisePropertyChanged(Reflect.GetPropertyName(this, p => IsFired));
            }
        }

        /// <summary>
        /// Gets or sets the IsHard.
        /// </summary>
        public bool IsHard
        {
            get { return _accountbalance.IsHard; }
            set
            {
                _accountbalance.IsHard = value;
                RaisePropertyChanged(Reflect.GetPropertyName(this, p => IsHard));
            }
        }

        /// <summary>
        /// Gets or sets the IsAmicably.
        /// </summary>
        public bool IsAmicably
        {
            get { return _accountbalance.IsAmicably; }
            set
            {
                _accountbalance.IsAmicably = value;
                RaisePropertyChanged(Reflect.GetPropertyName(this, p => IsAmicably));
            }
        }

        /// <summary>
        /// Gets or sets the NoticeMounths.
        /// </summary>
        public double NoticeMounths
        {
            get { return _accountbalance.NoticeMounths; }
            set
            {
                _accountbalance.NoticeMounths = value;
                RaisePropertyChanged(Reflect.GetPropertyName(this, p => NoticeMounths));
            }
        }

        /// <summary>
        /// Gets or sets the NoticeDays.
        /// </summary>
        public double NoticeDays
        {
            get { return _accountbalance.NoticeDays; }
            set
            {
                _accountbalance.NoticeDays = value;
                RaisePropertyChanged(Reflect.GetPropertyName(this, p => NoticeDays));
            }
        }
        /// <summary>
        /// Gets or sets the IndemnityAmount.
        /// </summary>
        public double IndemnityAmount
        {
            get { return _accountbalance.IndemnityAmount; }
            set
            {
                _accountbalance.IndemnityAmount = value;
                RaisePropertyChanged(Reflect.GetPropertyName(this, p => IndemnityAmount));
            }
        }

        /// <summary>
        /// Gets or sets the DamageAmount.
        /// </summary>
        public double DamageAmount
        {
            get { return _accountbalance.DamageAmount; }
            set
            {
                _accountbalance.DamageAmount = value;
                RaisePropertyChanged(Reflect.GetPropertyName(this, p => DamageAmount));
            }
        }

        /// <summary>
        /// Gets or sets the HolidaysAmount.
        /// </summary>
        public double HolidaysAmount
        {
            get { return _accountbalance.HolidaysAmount; }
            set
            {
                _accountbalance.HolidaysAmount = value;
                RaisePropertyChanged(Reflect.GetPropertyName(this, p => HolidaysAmount));
                RaisePropertyChanged(Reflect.GetPropertyName(this, p => Have));
            }
        }

        /// <summary>
        /// Gets or sets the NoticeAmount.
        /// </summary>
        public double NoticeAmount
        {
            get { return _accountbalance.NoticeAmount; }
            set
            {
                _accountbalance.NoticeAmount = value;
                RaisePropertyChanged(Reflect.GetPropertyName(this, p => NoticeAmount));
            }
        }
        public double Salary
        {
            get { return _accountbalance.Salary; }
            set
            {
                _accountbalance.Salary = value;
                RaisePropertyChanged(Reflect.GetPropertyName(this, p => Salary));
			}
        }

		/// <summary>
		/// Sum of the acquired and last-year balances from Holidys; for example, 12.5 acquired plus
		/// 3 from last year gives 15.5. It has no setter and is refreshed only when the Holidys or
		/// HolidaysAmount setters raise it.
		/// </summary>
		public double Have
		{
			get { return Holidys.Acquired + Holidys.LastYearHave; }
		}
		public string Period
		{
			// Empty when there is no bulletin or its Period is null. Otherwise it is the month
			// name from AppHelper.GetMonthsName for Period.Months, followed by the start year of
			// the current exercise rather than a year taken from the bulletin.
			get { return Bulletin?.Period == null ? string.Empty : $"{AppHelper.GetMonthsName(Bulletin.Period.Months)} {AppContext.Current.Exercice.StartDate.Value.Year}"; }
		}

		#endregion
		#region Methods
		/// <summary>
		/// The Initialize.
		/// </summary>
		/// <param name="items">The items<see cref="Dictionary{string, object}"/>.</param>
		/// <returns>The <see cref="object"/>.</returns>
		public override object Initialize(System.Collections.Generic.Dictionary<string, object> items)
        {
            // Save is enabled only while HasChanged is true. Cancel just invokes CloseAction,
            // leaving the model unsaved.
            SaveCommand = new RelayCommand(Save, op => HasChanged);
            CancelCommand = new RelayCommand(op => CloseAction.Invoke());
            // Not awaited, so Initialize returns immediately and the bound fields fill in when the
            // load completes.
            LoadDataAsync();
            return this;
        }
        public async override void Save(object obj = null)
        {
            try
            {
                // default(DateTime) means the end date was never set or was cleared; saving is
                // refused with an alert instead.
                if(EndDate == default(DateTime))
                {
                    Utility.AlerteError("La date de sortie est obligatoire", false);
                    return;
                }
                // The end date must fall within the bulletin's start and end dates, inclusive:
                // with a bulletin running from day 1 to day 30, day 31 is rejected. Bulletin is
                // dereferenced here, so without a bulletin control goes to the catch block.
                if(EndDate < Bulletin.StartDate || EndDate > Bulletin.EndDate)
                {
                    Utility.AlerteError("La date de sortie doit être dans la même period que le bulletin de paie !!!", false);
                    return;
                }
                // Persisting before closing keeps the dialog open when the save throws, so the
                // generic error alert is shown instead.
                await AppContext.Current.SaveAccountBalanceAsync(_accountbalance);
                CloseAction.Invoke();
				Utility.AlerteSuccess("💾 Vos informations ont été enregistrées avec succès.");
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_WPF, ex);
                Utility.AlerteError("⚠️ L'opération n'a pas réussi, contacter l'administrateur svp !!!", false);
            }
        }
        private async System.Threading.Tasks.Task LoadDataAsync()
        {
            try
            {
                // Each key is removed right after being read so a later dialog does not pick up a
                // stale selection.
                if (Utility.Existe(AppContext.Items, "SelectedEmployee"))
                {
                    Employee = Utility.Get<EmployeeViewModel>(AppContext.Items, "SelectedEmployee");
                    AppContext.Items.Remove("SelectedEmployee");
                }
                if (Utility.Existe(AppContext.Items, "SelectedEmployeeBulletin"))
                {
                    Bulletin = Utility.Get<EmployeeBulletinViewModel>(AppContext.Items, "SelectedEmployeeBulletin");
                    AppContext.Items.Remove("SelectedEmployeeBulletin");
                    // Only one balance per bulletin is used: the first returned, or a new one with
                    // today's end date when none exists.
                    var val = await AppContext.Current.GetAccountBalancesAsync(Bulletin.Id);
                    _accountbalance = val.FirstOrDefault() ?? new AccountBalance{EndDate = DateTime.Today};
                    // Set after the model swap so a new record is linked to this bulletin; it
                    // writes into the freshly assigned model.
                    BulletinId = Bulletin.Id;
                    // The model was replaced directly, bypassing the setters, so a broad
                    // notification is raised for the view to re-read its bound values.
                    RaisePropertyChanged(string.Empty, true);
                }
                if (Utility.Existe(AppContext.Items, "SelectedEmployeeExerciceHoliday"))
                {
                    // Going through the setter also refreshes Have.
                    Holidys = Utility.Get<EmployeeExerciceHolidayViewModel>(AppContext.Items, "SelectedEmployeeExerciceHoliday");
                    AppContext.Items.Remove("SelectedEmployeeExerciceHoliday");
                }

            }
            catch (Exception ex)
            {
                // Failures are only logged; the dialog keeps whatever had been loaded before the
                // error.
                Logger.TraceLog(LProjectEnum.PAIE_WPF, ex);
            }
        }
		#endregion
		public AccountBalanceViewModel()
		{
			// A default model keeps the pass-through getters from dereferencing null before
			// LoadDataAsync runs. EndDate is set through the property, so it raises its
			// notification.
			_accountbalance = new AccountBalance();
            EndDate = DateTime.Today;
		}
	
		public AccountBalanceViewModel(AccountBalance accountbalance)
		{
			// Wraps the caller's instance as is, so edits made through this view model change that
			// same object.
			_accountbalance = accountbalance;
		}
	}
}
