/*
 * Wraps one Unit, with its id, name and alias, for binding; each property forwards to the wrapped
 * object and raises a change notification.
 */
using MiteNia.Common.WPF;
using MiteNia.Gestion.Service.Data;
using System.Collections.Generic;

namespace MiteNia.WPF.Gestion.ViewModel
{
	public class UnitViewModel : ViewModelBase
	{
		#region Private Members
		/// <summary>
		/// Set only by a constructor, as the Unit property has no setter.
		/// </summary>
		private Unit _unit;

		public RelayCommand NewCommand { get; set; }
		public RelayCommand AddCommand { get; set; }
		public RelayCommand EditCommand { get; set; }

		#endregion

		#region Public Members
		public Unit Unit
		{
			get { return _unit; }
		}

		public int Id
		{
			get { return _unit.Id; }
			set
			{
				_unit.Id = value;
				RaisePropertyChanged("Id");
			}
		}

		public string Name
		{
			get { return _unit.Name; }
			set
			{
				_unit.Name = value;
				RaisePropertyChanged("Name");
			}
		}

		public string Alias
		{
			get { return _unit.Alias; }
			set
			{
				_unit.Alias = value;
				RaisePropertyChanged("Alias");
			}
		}
		#endregion

		#region Public Methods
		public override object Initialize(Dictionary<string, object> items)
		{
			return this;
		}
		#endregion

		#region Constructors
		public UnitViewModel()
		{
			this._unit = new Unit();
		}

		/// <summary>
		/// Stores the given object as is; a null unit makes every property access throw.
		/// </summary>
		public UnitViewModel(Unit unit)
		{
			this._unit = unit;
		}
		#endregion
	}
}
