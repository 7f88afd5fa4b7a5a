/*
 * Wraps one AdditionalHours record for data binding. Each property reads and writes the wrapped
 * model directly and raises a change notification for its own name. Replacing the whole record
 * through the AdditionalHours property refreshes every binding at once. Initialize does no loading
 * or command setup and just returns the instance.
 */
using MiteNia.Common.Util;
using MiteNia.Common.WPF;
using MiteNia.Paie.Service.Data;
using System;

namespace MiteNia.WPF.Paie.ViewModel
{
	public class AdditionalHoursViewModel : ViewModelBase
	{
		#region Fields
		private AdditionalHours _additionalhours;

		#endregion
		#region Properties
		public RelayCommand NewCommand { get; set; }
		public RelayCommand AddCommand { get; set; }
		public RelayCommand EditCommand { get; set; }

        /// <summary>
        /// Plain auto-properties without change notification, so the view only sees values assigned
        /// before it binds.
        /// </summary>
        public DateTime DisplayDateStart { get; set; }
        public DateTime DisplayDateEnd { get; set; }

        public AdditionalHours AdditionalHours
        {
            get { return _additionalhours; }
            set
            {
                _additionalhours = value;
                // The whole model was swapped, so all bound properties are refreshed instead of a
                // single name.
                RaisePropertyChanged(string.Empty);
            }
        }
		/// <summary>
		/// Gets or sets the Id.
		/// </summary>
		public Guid Id
		{
			get { return _additionalhours.Id; }
			set
			{
				_additionalhours.Id = value;
				RaisePropertyChanged(Reflect.GetPropertyName(this, p => Id));
			}
		}

		/// <summary>
		/// Gets or sets the TypeId.
		/// </summary>
		public Guid TypeId
		{
			get { return _additionalhours.TypeId; }
			set
			{
				_additionalhours.TypeId = value;
				RaisePropertyChanged(Reflect.GetPropertyName(this, p => TypeId));
			}
		}

		/// <summary>
		/// Gets or sets the Date.
		/// </summary>
		public DateTime Date
		{
			get { return _additionalhours.Date; }
			set
			{
				_additionalhours.Date = value;
				RaisePropertyChanged(Reflect.GetPropertyName(this, p => Date));
			}
		}
		
		/// <summary>
		/// Gets or sets the BulletinId.
		/// </summary>
		public Guid BulletinId
		{
			get { return _additionalhours.BulletinId; }
			set
			{
				_additionalhours.BulletinId = value;
				RaisePropertyChanged(Reflect.GetPropertyName(this, p => BulletinId));
			}
		}
		
		/// <summary>
		/// Gets or sets the Number.
		/// </summary>
		public double Number
		{
			get { return _additionalhours.Number; }
			set
			{
				_additionalhours.Number = value;
				RaisePropertyChanged(Reflect.GetPropertyName(this, p => Number));
			}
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
            return this;
        }
		#endregion
		public AdditionalHoursViewModel()
		{
			// A default model keeps the pass-through getters from dereferencing null.
			_additionalhours = new AdditionalHours();
		}
	
		public AdditionalHoursViewModel(AdditionalHours additionalhours)
		{
			// Holds the caller's instance, so edits made here change that same object.
			_additionalhours = additionalhours;
		}
	}
}
