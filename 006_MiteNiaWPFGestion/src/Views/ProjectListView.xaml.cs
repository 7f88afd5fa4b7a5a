/*
 * Sets the DataContext to the result of calling Initialize with AppContext.Items on a new
 * ProjectListViewModel, once the XAML is loaded.
 */
using MiteNia.WPF.Gestion.ViewModel;
using System.Windows.Controls;

namespace MiteNia.WPF.Gestion.Views
{
    /// <summary>
    /// Logique d'interaction pour ProjectListView.xaml
    /// </summary>
    public partial class ProjectListView : UserControl
	{
		public ProjectListView()
		{
			this.InitializeComponent();
            this.DataContext = new ProjectListViewModel().Initialize(MiteNia.WPF.Gestion.AppContext.Items);
		}
	}
}
