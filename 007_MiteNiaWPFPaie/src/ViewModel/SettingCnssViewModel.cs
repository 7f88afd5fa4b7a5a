/*
 * Wraps one CNSS settings record for data binding. Each public property reads from and writes to
 * the wrapped SettingCnss, then raises a change notification with its own name. Initialize starts
 * a background load for the current setting profile and returns the view model at once, so the
 * loaded record only replaces the wrapped one when the service answers. Save stamps the current
 * profile id onto the record, sends it through AppContext, copies back the returned id and clears
 * HasChanged. The loading indicator is ended even when saving throws.
 */
namespace MiteNia.WPF.Paie.ViewModel
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Threading.Tasks;

	using Common.WPF;
	using MiteNia.Paie.Service.Data;
	using AppContext = MiteNia.WPF.Paie.AppContext;

	public class SettingCnssViewModel : ViewModelBase
	{
		/// <summary>
		/// Backing record read by every wrapper property. The getters read it without a null check,
		/// so it must be set before any binding reads a property.
		/// </summary>
		SettingCnss _settingcnss;

		public Guid Id
		{
			get { return _settingcnss.Id; }
			set { _settingcnss.Id = value; RaisePropertyChanged("Id"); }
		}

		public SettingCnss SettingCnss
		{
			get { return _settingcnss; }
			// Replacing the whole record notifies with an empty name rather than a single property
			// name, because every wrapper property now reads from the new object.
			set { _settingcnss = value; RaisePropertyChanged(string.Empty, true); }
		}

		public Guid ProfileId
		{
			get { return _settingcnss.ProfileId; }
			set { _settingcnss.ProfileId = value; RaisePropertyChanged("ProfileId"); }
		}
		public string AffiliateNumber
		{
			get { return _settingcnss.AffiliateNumber; }
			set { _settingcnss.AffiliateNumber = value; RaisePropertyChanged("AffiliateNumber"); }
		}
		public string Agency
		{
			get { return _settingcnss.Agency; }
			set { _settingcnss.Agency = value; RaisePropertyChanged("Agency"); }
		}
		public int DepositionDay
		{
			get { return _settingcnss.DepositionDay; }
			set { _settingcnss.DepositionDay = value; RaisePropertyChanged("DepositionDay"); }
		}
		public double ShortTermSalaryBenefit
		{
			get { return _settingcnss.ShortTermSalaryBenefit; }
			set { _settingcnss.ShortTermSalaryBenefit = value; RaisePropertyChanged("ShortTermSalaryBenefit"); }
		}
		public double LongTermSalaryBenefit
		{
			get { return _settingcnss.LongTermSalaryBenefit; }
			set { _settingcnss.LongTermSalaryBenefit = value; RaisePropertyChanged("LongTermSalaryBenefit"); }
		}
		public double ShortTermEmployeeBenefit
		{
			get { return _settingcnss.ShortTermEmployeeBenefit; }
			set { _settingcnss.ShortTermEmployeeBenefit = value; RaisePropertyChanged("ShortTermEmployeeBenefit"); }
		}
		public double LongTermEmployeeBenefit
		{
			get { return _settingcnss.LongTermEmployeeBenefit; }
			set { _settingcnss.LongTermEmployeeBenefit = value; RaisePropertyChanged("LongTermEmployeeBenefit"); }
		}
		public double FamilyAllowances
		{
			get { return _settingcnss.FamilyAllowances; }
			set { _settingcnss.FamilyAllowances = value; RaisePropertyChanged("FamilyAllowances"); }
		}
		public double ProfessionalTraining
		{
			get { return _settingcnss.ProfessionalTraining; }
			set { _settingcnss.ProfessionalTraining = value; RaisePropertyChanged("ProfessionalTraining"); }
		}
		public double AnnualCeiling
		{
			get { return _settingcnss.AnnualCeiling; }
			set { _settingcnss.AnnualCeiling = value; RaisePropertyChanged("AnnualCeiling"); }
		}
		public double JobLostSalaryTax
		{
			get { return _settingcnss.JobLostSalaryTax; }
			set { _settingcnss.JobLostSalaryTax = value; RaisePropertyChanged("JobLostSalaryTax"); }
		}
		public double JobLostEmployerTax
		{
			get { return _settingcnss.JobLostEmployerTax; }
			set { _settingcnss.JobLostEmployerTax = value; RaisePropertyChanged("JobLostEmployerTax"); }
		}
		public bool HasAmo
		{
			get { return _settingcnss.HasAmo; }
			set { _settingcnss.HasAmo = value; RaisePropertyChanged("HasAmo"); }
		}
		public double AmoSolidarity
		{
			get { return _settingcnss.AmoSolidarity; }
			set { _settingcnss.AmoSolidarity = value; RaisePropertyChanged("AmoSolidarity"); }
		}
		public double AmoWage
		{
			get { return _settingcnss.AmoWage; }
			set { _settingcnss.AmoWage = value; RaisePropertyChanged("AmoWage"); }
		}
		public double AmoEmployer
		{
			get { return _settingcnss.AmoEmployer; }
			set { _settingcnss.AmoEmployer = value; RaisePropertyChanged("AmoEmployer"); }
		}
		public bool HasAllocationsManagement
		{
			get { return _settingcnss.HasAllocationsManagement; }
			set { _settingcnss.HasAllocationsManagement = value; RaisePropertyChanged("HasAllocationsManagement"); }
		}
		public string SalaryAccount
		{
			get { return _settingcnss.SalaryAccount; }
			set { _settingcnss.SalaryAccount = value; RaisePropertyChanged("SalaryAccount"); }
		}
		public string EmployerAccount
		{
			get { return _settingcnss.EmployerAccount; }
			set { _settingcnss.EmployerAccount = value; RaisePropertyChanged("EmployerAccount"); }
		}
		public string LoadAccount
		{
			get { return _settingcnss.LoadAccount; }
			set { _settingcnss.LoadAccount = value; RaisePropertyChanged("LoadAccount"); }
		}
		public string LostJobSalaryAccount
		{
			get { return _settingcnss.LostJobSalaryAccount; }
			set { _settingcnss.LostJobSalaryAccount = value; RaisePropertyChanged("LostJobSalaryAccount"); }
		}
		public string LostJobEmployerAccount
		{
			get { return _settingcnss.LostJobEmployerAccount; }
			set { _settingcnss.LostJobEmployerAccount = value; RaisePropertyChanged("LostJobEmployerAccount"); }
		}
		public string LostJobLoadAccount
		{
			get { return _settingcnss.LostJobLoadAccount; }
			set { _settingcnss.LostJobLoadAccount = value; RaisePropertyChanged("LostJobLoadAccount"); }
		}
		public string AmoSalaryAccount
		{
			get { return _settingcnss.AmoSalaryAccount; }
			set { _settingcnss.AmoSalaryAccount = value; RaisePropertyChanged("AmoSalaryAccount"); }
		}
		public string AmoEmployerAccount
		{
			get { return _settingcnss.AmoEmployerAccount; }
			set { _settingcnss.AmoEmployerAccount = value; RaisePropertyChanged("AmoEmployerAccount"); }
		}
		public string AmoLoadAccount
		{
			get { return _settingcnss.AmoLoadAccount; }
			set { _settingcnss.AmoLoadAccount = value; RaisePropertyChanged("AmoLoadAccount"); }
		}


		/// <summary>
		/// Starts from an empty record so that bindings can read every property before a load has
		/// finished.
		/// </summary>
		public SettingCnssViewModel()
		{
			_settingcnss = new SettingCnss();
		}

		public SettingCnssViewModel(SettingCnss settingcnss)
		{
			_settingcnss = settingcnss;
		}

		/// <summary>
		/// LoadAsync is started without being awaited, so the returned view model still holds its
		/// earlier record until the service answers; items is not read.
		/// </summary>
		public override object Initialize(Dictionary<string, object> items)
		{
			LoadAsync();
			return this;
		}

		/// <summary>
		/// Fetches the records for the current setting profile and keeps only the first. On a null
		/// or empty list nothing is replaced and nothing is raised, so the record from the
		/// constructor stays in place.
		/// </summary>
		private async void LoadAsync()
		{
			var lst = await AppContext.Current.GetSettingCnsssAsync(AppContext.Current.SettingProfile.Id);
			if (lst != null && lst.Count > 0)
				SettingCnss = lst.FirstOrDefault();
		}
		public override async Task Save()
		{
			StartLoading();
			try
			{
				// The profile id is set just before saving, so the record is tied to the profile
				// active at save time, whatever it held when loaded.
				_settingcnss.ProfileId = AppContext.Current.SettingProfile.Id;
				var result = await AppContext.Current.SaveSettingCnssAsync(_settingcnss);
				if (result != null)
				{
					// On a null result the id stays as it was. Otherwise the returned id is
					// written to the field directly, bypassing the Id setter, so no Id change is
					// raised.
					_settingcnss.Id = result.Id;
				}
				// HasChanged is cleared only after the save call returns. If the call throws, this
				// line is skipped and the finally block still ends loading.
				HasChanged = false;
			}
			finally
			{
				EndLoading();
			}
		}
	}
}
