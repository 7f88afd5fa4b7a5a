using MiteNia.Common.Util;
using MiteNia.Common.WPF;
using MiteNia.Paie.Service.Data;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace MiteNia.WPF.Paie.ViewModel.Dashboard
{
	/// <summary>
	/// Class StateResumeViewModel.
	/// Implements the <see cref="MiteNia.Common.WPF.ViewModelBase" />
	/// </summary>
	/// <seealso cref="MiteNia.Common.WPF.ViewModelBase" />
	public class StateResumeViewModel : ViewModelBase
	{
		/// <summary>
		/// The title
		/// </summary>
		private string _title;
		/// <summary>
		/// Gets or sets the title.
		/// </summary>
		/// <value>The title.</value>
		public string Title
		{
			get
			{
				return _title;
			}

			set
			{
				_title = value;
				this.RaisePropertyChanged("Title", false);
			}
		}

		/// <summary>
		/// The items
		/// </summary>
		private ObservableCollection<AllStaticsItem> _items;
		/// <summary>
		/// Gets or sets the items.
		/// </summary>
		/// <value>The items.</value>
		public ObservableCollection<AllStaticsItem> Items
		{
			get
			{
				return _items;
			}

			set
			{
				_items = value;
				this.RaisePropertyChanged("Items", false);
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="StateResumeViewModel"/> class.
		/// </summary>
		public StateResumeViewModel()
		{
		}

		/// <summary>
		/// Initializes this instance.
		/// </summary>
		/// <param name="items">The items.</param>
		/// <returns>System.Object.</returns>
		public override object Initialize(Dictionary<string, object> items = null)
		{
			return base.Initialize(items);
		}

		/// <summary>
		/// Loads the data asynchronous.
		/// </summary>
		/// <param name="items">The items.</param>
		public void LoadDataAsync(IEnumerable<AllStaticsItem> items, string title)
		{
			base.StartLoading();
			Title = title;
			// The items are copied into a new ObservableCollection; the constructor throws on
			// null, so callers must pass a sequence.
			Items = new ObservableCollection<AllStaticsItem>(items);
			this.EndLoading();
		}

	}
}
