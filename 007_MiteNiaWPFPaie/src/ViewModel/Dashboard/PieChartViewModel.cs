using LiveCharts;
using LiveCharts.Wpf;

using MiteNia.Common.WPF;
using MiteNia.Paie.Service.Data;

using System;
using System.Collections.Generic;
using System.Linq;

namespace MiteNia.WPF.Paie.ViewModel.Dashboard
{
	/// <summary>
	/// Class PieChartViewModel.
	/// Implements the <see cref="MiteNia.Common.WPF.ViewModelBase" />
	/// </summary>
	/// <seealso cref="MiteNia.Common.WPF.ViewModelBase" />
	public class PieChartViewModel : ViewModelBase
	{
		/// <summary>
		/// The statics collection
		/// </summary>
		private SeriesCollection _staticsCollection;

		/// <summary>
		/// Gets or sets the point label.
		/// </summary>
		/// <value>The point label.</value>
		public Func<ChartPoint, string> PointLabel { get; set; }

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
				this.RaisePropertyChanged("Title", true);
			}
		}

		/// <summary>
		/// Gets or sets the statics collection.
		/// </summary>
		/// <value>The statics collection.</value>
		public SeriesCollection StaticsCollection
		{
			get
			{
				return _staticsCollection;
			}

			set
			{
				_staticsCollection = value;
				this.RaisePropertyChanged("StaticsCollection", true);
			}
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
			// Loading is bracketed by StartLoading and EndLoading; the chart is rebuilt from
			// scratch on every call, so earlier series never linger.
			base.StartLoading();

			Title = title;

			// A new collection is assigned rather than cleared, so the setter raises
			// StaticsCollection and the bound chart picks up the new instance.
			StaticsCollection = new SeriesCollection();

			// Null or empty input leaves an empty collection, and the chart draws nothing rather
			// than failing.
			if (items != null && items.Any())
			{
				foreach (var item in items)
				{
					// Each item becomes its own single-value slice, so the item's Designation
					// serves as the legend entry for that slice.
					StaticsCollection.Add(new PieSeries
					{
						Values = new ChartValues<double> { item.Value },
						DataLabels = true,
						Title = item.Designation,
						LabelPoint = PointLabel
					});
				}
			}

			base.EndLoading();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PieChartViewModel"/> class.
		/// </summary>
		public PieChartViewModel()
		{
			// Participation is the slice's share of the whole pie, so values 30 and 10 are
			// labelled 75.00 % and 25.00 %.
			PointLabel = chartPoint => string.Format("{0:P}", chartPoint.Participation);
		}
	}
}
