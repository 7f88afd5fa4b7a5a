/*
 * Edits the income tax settings of the current setting profile together with three editable lists:
 * income tax rate bands, employee regimes and pro-rate bands. Initialize creates the add and
 * remove commands and starts an unawaited load. That load fills the lists and hooks every list and
 * loaded item, so any edit, addition or removal sets HasChanged. Removing an item only takes it
 * out of its list and records it in a matching removed list. Save first writes the parameters and
 * all current items, then deletes the recorded ones, and clears HasChanged only when every call
 * has returned. The command parameter "IncomeTax", "ProFees" or "ProRateBand" picks which list an
 * add or remove acts on.
 */
namespace MiteNia.WPF.Paie.ViewModel
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.ComponentModel;
	using System.Linq;
	using System.Threading.Tasks;
	using System.Collections.Specialized;

	using Common.WPF;
	using MiteNia.Paie.Service.Data;
	using AppContext = MiteNia.WPF.Paie.AppContext;

	public class SettingIncomeTaxParamsViewModel : ViewModelBase
	{
		/// <summary>
		/// Both commands are created in Initialize, so they are null until it runs.
		/// </summary>
		public RelayCommand AddCommand { get; set; }
		public RelayCommand RemoveCommand { get; set; }

		/// <summary>
		/// Selections for the three lists. CanRemoveItem enables removal only when the selection
		/// named by the parameter is set, and RemoveItem removes that selection. Their setters
		/// raise no notification.
		/// </summary>
		public SettingIncomeTaxRateBandViewModel SelectedIncomeTaxBrand { get; set; }
		public EmployeeRegimeViewModel SelectedEmployeeRegime { get; set; }
		public SettingProRateBandViewModel SelectedProRateBand { get; set; }

		SettingIncomeTaxParams _settingincometaxparams;
		/// <summary>
		/// Backing field of IncomeTaxRateBandList. LoadDataAsync assigns it directly, skipping the
		/// property's notification, and raises the change itself afterwards.
		/// </summary>
		ObservableCollection<SettingIncomeTaxRateBandViewModel> _incomeTaxRateBandList;
		ObservableCollection<EmployeeRegimeViewModel> _employeeRegimesList;
		ObservableCollection<SettingProRateBandViewModel> _proRateBandList;
		public SettingIncomeTaxParams SettingIncomeTaxParams
		{
			get { return _settingincometaxparams; }
			// Notifies with an empty name because every scalar wrapper property reads from the
			// replaced record.
			set { _settingincometaxparams = value; RaisePropertyChanged(string.Empty, true); }
		}
		public ObservableCollection<SettingIncomeTaxRateBandViewModel> IncomeTaxRateBandList
		{
			get { return _incomeTaxRateBandList; }
			set { _incomeTaxRateBandList = value; RaisePropertyChanged("IncomeTaxRateBandList"); }
		}
		public ObservableCollection<EmployeeRegimeViewModel> EmployeeRegimesList
		{
			get { return _employeeRegimesList; }
			set { _employeeRegimesList = value; RaisePropertyChanged("EmployeeRegimesList"); }
		}
		public ObservableCollection<SettingProRateBandViewModel> ProRateBandList
		{
			get { return _proRateBandList; }
			set { _proRateBandList = value; RaisePropertyChanged("ProRateBandList"); }
		}

		public Guid Id
		{
			get { return _settingincometaxparams.Id; }
			set { _settingincometaxparams.Id = value; RaisePropertyChanged("Id"); }
		}
		public Guid ProfileId
		{
			get { return _settingincometaxparams.ProfileId; }
			set { _settingincometaxparams.ProfileId = value; RaisePropertyChanged("ProfileId"); }
		}
		public double Fine
		{
			get { return _settingincometaxparams.Fine; }
			set { _settingincometaxparams.Fine = value; RaisePropertyChanged("Fine"); }
		}
		public double FirstDelay
		{
			get { return _settingincometaxparams.FirstDelay; }
			set { _settingincometaxparams.FirstDelay = value; RaisePropertyChanged("FirstDelay"); }
		}
		public double SecondDelay
		{
			get { return _settingincometaxparams.SecondDelay; }
			set { _settingincometaxparams.SecondDelay = value; RaisePropertyChanged("SecondDelay"); }
		}
		public int DepositDay
		{
			get { return _settingincometaxparams.DepositDay; }
			set { _settingincometaxparams.DepositDay = value; RaisePropertyChanged("DepositDay"); }
		}
		public double CeilingFreshDeduction
		{
			get { return _settingincometaxparams.CeilingFreshDeduction; }
			set { _settingincometaxparams.CeilingFreshDeduction = value; RaisePropertyChanged("CeilingFreshDeduction"); }
		}
		public double FamilyAllowanceDeduction
		{
			get { return _settingincometaxparams.FamilyAllowanceDeduction; }
			set { _settingincometaxparams.FamilyAllowanceDeduction = value; RaisePropertyChanged("FamilyAllowanceDeduction"); }
		}
		public string IncomeTaxAccount
		{
			get { return _settingincometaxparams.IncomeTaxAccount; }
			set { _settingincometaxparams.IncomeTaxAccount = value; RaisePropertyChanged("IncomeTaxAccount"); }
		}
		public string CssAccount
		{
			get { return _settingincometaxparams.CssAccount; }
			set { _settingincometaxparams.CssAccount = value; RaisePropertyChanged("CssAccount"); }
		}
		public string GrossSalaryAccount
		{
			get { return _settingincometaxparams.GrossSalaryAccount; }
			set { _settingincometaxparams.GrossSalaryAccount = value; RaisePropertyChanged("GrossSalaryAccount"); }
		}
		public string RoundedOffAccount
		{
			get { return _settingincometaxparams.RoundedOffAccount; }
			set { _settingincometaxparams.RoundedOffAccount = value; RaisePropertyChanged("RoundedOffAccount"); }
		}
		public string AdvanceAccount
		{
			get { return _settingincometaxparams.AdvanceAccount; }
			set { _settingincometaxparams.AdvanceAccount = value; RaisePropertyChanged("AdvanceAccount"); }
		}
		public string RoundedGainAccount
		{
			get { return _settingincometaxparams.RoundedGainAccount; }
			set { _settingincometaxparams.RoundedGainAccount = value; RaisePropertyChanged("RoundedGainAccount"); }
		}
		public string NetSalaryAccount
		{
			get { return _settingincometaxparams.NetSalaryAccount; }
			set { _settingincometaxparams.NetSalaryAccount = value; RaisePropertyChanged("NetSalaryAccount"); }
		}
		public string AdditionalHoursAccount
		{
			get { return _settingincometaxparams.AdditionalHoursAccount; }
			set { _settingincometaxparams.AdditionalHoursAccount = value; RaisePropertyChanged("AdditionalHoursAccount"); }
		}
		public string IndemnityAccount
		{
			get { return _settingincometaxparams.IndemnityAccount; }
			set { _settingincometaxparams.IndemnityAccount = value; RaisePropertyChanged("IndemnityAccount"); }
		}
		public string DomageAccount
		{
			get { return _settingincometaxparams.DomageAccount; }
			set { _settingincometaxparams.DomageAccount = value; RaisePropertyChanged("DomageAccount"); }
		}
		public string HolidayAccount
		{
			get { return _settingincometaxparams.HolidayAccount; }
			set { _settingincometaxparams.HolidayAccount = value; RaisePropertyChanged("HolidayAccount"); }
		}
		public string NoticeAccount
		{
			get { return _settingincometaxparams.NoticeAccount; }
			set { _settingincometaxparams.NoticeAccount = value; RaisePropertyChanged("NoticeAccount"); }
		}
		public string SeniorityAccount
		{
			get { return _settingincometaxparams.SeniorityAccount; }
			set { _settingincometaxparams.SeniorityAccount = value; RaisePropertyChanged("SeniorityAccount"); }
		}
		public double CssRate
		{
			get { return _settingincometaxparams.CssRate; }
			set { _settingincometaxparams.CssRate = value; RaisePropertyChanged("CssRate"); }
		}
		public double CssStart
		{
			get { return _settingincometaxparams.CssStart; }
			set { _settingincometaxparams.CssStart = value; RaisePropertyChanged("CssStart"); }
		}


		/// <summary>
		/// DepositDay starts at 1 only for this constructed record. LoadDataAsync replaces the
		/// whole record, and a profile with no stored parameters gets a plain new
		/// SettingIncomeTaxParams without that default.
		/// </summary>
		public SettingIncomeTaxParamsViewModel()
		{
			_settingincometaxparams = new SettingIncomeTaxParams() { DepositDay = 1 };
		}

		public SettingIncomeTaxParamsViewModel(SettingIncomeTaxParams settingincometaxparams)
		{
			_settingincometaxparams = settingincometaxparams;
		}

		/// <summary>
		/// Items taken out of the lists by RemoveItem, kept until Save deletes them by Id. They are
		/// created in Initialize, so they are null before it runs, which Save checks for.
		/// </summary>
		List<SettingIncomeTaxRateBandViewModel> IncomeTaxRateBandRemovedList;
		List<EmployeeRegimeViewModel> EmployeeRegimesRemovedList;
		List<SettingProRateBandViewModel> ProRateBandRemovedList;

		public override object Initialize(Dictionary<string, object> items)
		{
			IncomeTaxRateBandRemovedList = new List<SettingIncomeTaxRateBandViewModel>();
			EmployeeRegimesRemovedList = new List<EmployeeRegimeViewModel>();
			ProRateBandRemovedList = new List<SettingProRateBandViewModel>();
			AddCommand = new RelayCommand(AddItem);
			RemoveCommand = new RelayCommand(RemoveItem, CanRemoveItem);
			LoadDataAsync();
			return this;
		}

		/// <summary>
		/// Returns true only when the list named by the parameter has a selected item. Any other
		/// string, or a parameter that is not a string, gives false; for example "ProFees" with no
		/// selected regime gives false.
		/// </summary>
		private bool CanRemoveItem(object name)
		{
			var nameValue = name as string;
			if (nameValue != null)
				switch (nameValue)
				{
					case "IncomeTax":
						return SelectedIncomeTaxBrand != null;
					case "ProFees":
						return SelectedEmployeeRegime != null;
					case "ProRateBand":
						return SelectedProRateBand != null;
				}

			return false;
		}

		/// <summary>
		/// The item is recorded for deletion before it leaves the list, so Save can still reach its
		/// Id. An unknown parameter does nothing.
		/// </summary>
		private void RemoveItem(object name)
		{
			var nameValue = name as string;
			if (nameValue != null)
				switch (nameValue)
				{
					case "IncomeTax":
						IncomeTaxRateBandRemovedList.Add(SelectedIncomeTaxBrand);
						IncomeTaxRateBandList?.Remove(SelectedIncomeTaxBrand);
						break;
					case "ProFees":
						EmployeeRegimesRemovedList.Add(SelectedEmployeeRegime);
						EmployeeRegimesList?.Remove(SelectedEmployeeRegime);
						break;
					case "ProRateBand":
						ProRateBandRemovedList.Add(SelectedProRateBand);
						ProRateBandList?.Remove(SelectedProRateBand);
						break;
				}
		}

		/// <summary>
		/// Adds a fresh item to the named list and subscribes it to A_PropertyChanged, so later
		/// edits mark the view model changed. The addition itself reaches the CollectionChanged
		/// handler hooked in LoadDataAsync. Rate bands and pro-rate bands get the current profile
		/// id; employee regimes do not. While a list is still null, the ?. skips the add, but the
		/// new item is still subscribed.
		/// </summary>
		private void AddItem(object name)
		{
			var nameValue = name as string;
			if (nameValue != null)
				switch (nameValue)
				{
					case "IncomeTax":
						var incomeTax = new SettingIncomeTaxRateBandViewModel() { ProfileId = AppContext.Current.SettingProfile.Id };
						IncomeTaxRateBandList?.Add(incomeTax);
						incomeTax.PropertyChanged += A_PropertyChanged;
						break;
					case "ProFees":
						var empRegim = new EmployeeRegimeViewModel();
						EmployeeRegimesList?.Add(empRegim);
						empRegim.PropertyChanged += A_PropertyChanged;
						break;
					case "ProRateBand":
						var prorat = new SettingProRateBandViewModel() { ProfileId = AppContext.Current.SettingProfile.Id };
						ProRateBandList?.Add(prorat);
						prorat.PropertyChanged += A_PropertyChanged;
						break;
				}
		}

		/// <summary>
		/// Runs unawaited from Initialize, so the view can show before any of it completes. The
		/// four service calls run one after another, each awaited before the next starts.
		/// </summary>
		private async void LoadDataAsync()
		{
			var lst = await AppContext.Current.GetIncomeTaxParamsAsync(AppContext.Current.SettingProfile.Id);
			// When no parameters are stored for the profile, an empty record is used, so the
			// scalar properties stay readable.
			SettingIncomeTaxParams = lst.FirstOrDefault() ?? new SettingIncomeTaxParams();

			var lst1 = await AppContext.Current.GetSettingIncomeTaxRateBandsAsync(AppContext.Current.SettingProfile.Id) ?? new List<SettingIncomeTaxRateBand>();
			// Bands are kept sorted by Start. For example, bands starting at 6000, 0 and 2500 come
			// out as 0, 2500, 6000.
			lst1 = lst1.OrderBy(a => a.Start).ToList();
			_incomeTaxRateBandList = new ObservableCollection<SettingIncomeTaxRateBandViewModel>(lst1?.ConvertAll(a => new SettingIncomeTaxRateBandViewModel(a)));

			var empRegimes = await AppContext.Current.GetEmployeeRegimesAsync();
			EmployeeRegimesList = new ObservableCollection<EmployeeRegimeViewModel>(empRegimes?.ConvertAll(a => new EmployeeRegimeViewModel(a)));

			var proRatBands = await AppContext.Current.GetSettingProRateBandsAsync(AppContext.Current.SettingProfile.Id);
			ProRateBandList = new ObservableCollection<SettingProRateBandViewModel>(proRatBands?.ConvertAll(a => new SettingProRateBandViewModel(a)));

			// This notification is needed because the rate band field was set directly above. The
			// other two lists raised their own notifications through their setters.
			RaisePropertyChanged(nameof(IncomeTaxRateBandList), true);
			// Handlers are attached only after all three lists are built, so filling them does not
			// set HasChanged. One handler serves all three lists and sets HasChanged whichever
			// list sent the event.
			EmployeeRegimesList.CollectionChanged += EmployeeRegimesList_CollectionChanged;
			IncomeTaxRateBandList.CollectionChanged += EmployeeRegimesList_CollectionChanged;
			ProRateBandList.CollectionChanged += EmployeeRegimesList_CollectionChanged;
			// Items loaded from the service are subscribed here; items added later are subscribed
			// in AddItem.
			EmployeeRegimesList?.ToList().ForEach(a => a.PropertyChanged += A_PropertyChanged);
			IncomeTaxRateBandList?.ToList().ForEach(a => a.PropertyChanged += A_PropertyChanged);
			ProRateBandList?.ToList().ForEach(a => a.PropertyChanged += A_PropertyChanged);
		}

		/// <summary>
		/// Shared by every subscribed item in all three lists; any property change on one of them
		/// marks the view model as changed.
		/// </summary>
		void A_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			HasChanged = true;

		}
		void EmployeeRegimesList_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			HasChanged = true;

		}

		public override async Task Save()
		{
			StartLoading();
			try
			{
				// Ties the parameters to the profile active at save time, whatever they held when
				// loaded.
				_settingincometaxparams.ProfileId = AppContext.Current.SettingProfile.Id;
				var savedParams = await AppContext.Current.SaveIncomeTaxParamsAsync(_settingincometaxparams);
				// The returned Id is written to the field directly, so a newly created record
				// keeps it for later saves and no Id change is raised.
				_settingincometaxparams.Id = savedParams.Id;

				// Rate bands are saved in a single list call. Regimes and pro-rate bands below are
				// saved one item per call, each taking back the Id the service returns.
				await AppContext.Current.SaveSettingIncomeTaxRateBandListAsync(IncomeTaxRateBandList.Select(a => a.SettingIncomeTaxRateBand).ToList());
				foreach (var item in EmployeeRegimesList)
				{
					// Each regime is saved with its own call. If a call throws, the rest of the method
					// is skipped, so HasChanged stays true; loading still ends.
					var result = await AppContext.Current.SaveEmployeeRegimeAsync(item.Model);
					item.Id = result.Id;
				}
				foreach (var item in ProRateBandList)
				{
					var result = await AppContext.Current.SaveSettingProRateBandAsync(item.Model);
					item.Id = result.Id;
				}

				// Deletions run only after every save. Each removed list is sent only when it
				// holds at least one item: rate bands in one list call, regimes and pro-rate bands
				// one call per Id.
				if (IncomeTaxRateBandRemovedList != null && IncomeTaxRateBandRemovedList.Any())
				{
					await AppContext.Current.DeleteSettingIncomeTaxRateBandListAsync(IncomeTaxRateBandRemovedList.Select(a => a.Id).ToList());
				}
				if (EmployeeRegimesRemovedList != null && EmployeeRegimesRemovedList.Any())
				{
					foreach (var item in EmployeeRegimesRemovedList.Select(a => a.Id).ToList())
					{
						await AppContext.Current.DeleteEmployeeRegimeAsync(item);
					}
				}

				if (ProRateBandRemovedList != null && ProRateBandRemovedList.Any())
				{
					foreach (var item in ProRateBandRemovedList.Select(a => a.Id).ToList())
					{
						await AppContext.Current.DeleteSettingProRateBandAsync(item);
					}
				}

				// Reached only when every save and delete call has returned. The finally block
				// ends loading whether or not this line is reached.
				HasChanged = false;
			}
			finally
			{
				EndLoading();
			}
		}
	}
}
