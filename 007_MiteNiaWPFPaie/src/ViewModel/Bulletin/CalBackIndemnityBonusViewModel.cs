using MiteNia.Common.WPF;
using MiteNia.Paie.Service.Data;

using System;

namespace MiteNia.WPF.Paie.ViewModel.Bulletin
{
	/// <summary>
	/// Class CalBackIndemnityBonusViewModel.
	/// Implements the <see cref="MiteNia.Common.WPF.ViewModelBase" />
	/// </summary>
	/// <seealso cref="MiteNia.Common.WPF.ViewModelBase" />
	class CalBackIndemnityBonusViewModel : ViewModelBase
	{
		/// <summary>
		/// The is selected
		/// </summary>
		private bool _isSelected;
		/// <summary>
		/// The calculated amount
		/// </summary>
		private double _calculatedAmount;
		/// <summary>
		/// The settingindemnitybonus
		/// </summary>
		private SettingIndemnityBonus _settingindemnitybonus;

		/// <summary>
		/// 	Retourne ou met à jour une SettingIndemnityBonus
		/// </summary>
		/// <value> 
		/// 	Une SettingIndemnityBonus
		/// </value>
		public SettingIndemnityBonus SettingIndemnityBonus
		{
			get { return _settingindemnitybonus; }
			set
			{
				_settingindemnitybonus = value;
				// An empty property name tells bindings that every property changed, which
				// refreshes Id and Designation read through the wrapped setting.
				this.RaisePropertyChanged(string.Empty, false);
			}
		}

		/// <summary>
		/// 	Retourne ou met à jour le indicateur de selction
		/// </summary>
		/// <value> 
		/// 	Une IsSelected
		/// </value>
		public bool IsSelected
		{
			get { return _isSelected; }
			set
			{
				_isSelected = value;
				RaisePropertyChanged("IsSelected", false);
			}
		}

		/// <summary>
		/// 	Retourne ou met à jour Id
		/// </summary>
		/// <value> 
		/// 	Une Guid
		/// </value>
		public Guid Id
		{
			// Id and Designation read and write through the wrapped setting, so the constructor
			// argument must not be null before either is used.
			get { return _settingindemnitybonus.Id; }
			set
			{
				_settingindemnitybonus.Id = value;
				this.RaisePropertyChanged("Id", false);
			}
		}

		/// <summary>
		/// 	Retourne ou met à jour Designation
		/// </summary>
		/// <value> 
		/// 	Une String
		/// </value>
		public string Designation
		{
			get { return _settingindemnitybonus.Designation; }
			set
			{
				_settingindemnitybonus.Designation = value;
				this.RaisePropertyChanged("Designation", false);
			}
		}

		/// <summary>
		/// 	Retourne ou met à jour le montant brut
		/// </summary>
		/// <value> 
		/// 	Une double
		/// </value>
		public double CalculatedAmount
		{
			get { return _calculatedAmount; }
			set
			{
				_calculatedAmount = value;
				this.RaisePropertyChanged("CalculatedAmount", false);
			}
		}


		/// <summary>
		/// Initialise une nouvelle instance de la classe <see cref="CalBackIndemnityBonusViewModel"/>.
		/// </summary>
		/// <param name="settingIndemnityBonus">Le paramétrage de l'indemnité ou de la prime</param>
		public CalBackIndemnityBonusViewModel(SettingIndemnityBonus settingIndemnityBonus)
		{
			_settingindemnitybonus = settingIndemnityBonus;
		}

	}
}
