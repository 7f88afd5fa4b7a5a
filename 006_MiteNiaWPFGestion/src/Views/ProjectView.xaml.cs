/*
 * The parameterless constructor creates its own ProjectViewModel and the other takes one from the
 * caller; both call Initialize with AppContext.Items and use its result as DataContext.
 */
using MiteNia.WPF.Gestion.ViewModel;
using System.Windows.Controls;

namespace MiteNia.WPF.Gestion.Views
{
	/// <summary>
	/// Logique d'interaction pour ProjectView.xaml
	/// </summary>
	public partial class ProjectView : UserControl
    {
		public ProjectView()
		{
			this.InitializeComponent();
            this.DataContext = new ProjectViewModel().Initialize(MiteNia.WPF.Gestion.AppContext.Items);
        }
        public ProjectView(MiteNia.WPF.Gestion.ViewModel.ProjectViewModel vm)
        {
            InitializeComponent();
            this.DataContext = vm.Initialize(MiteNia.WPF.Gestion.AppContext.Items);
        }
    }
}
