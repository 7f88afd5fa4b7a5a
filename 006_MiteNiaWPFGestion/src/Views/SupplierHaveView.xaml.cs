/*
 * Builds the XAML tree and sets its DataContext to what
 * SupplierHaveViewModel.Initialize(AppContext.Items) returns, using a new view model or one passed
 * in. A button click handler opens that button's context menu below it.
 */
using System.Windows;
using System.Windows.Controls;
using MiteNia.WPF.Gestion.ViewModel;
using TextBox = System.Windows.Controls.TextBox;

namespace MiteNia.WPF.Gestion.Views
{
	public partial class SupplierHaveView : UserControl
	{
		public SupplierHaveView()
		{
			InitializeComponent();

			DataContext = new SupplierHaveViewModel().Initialize(AppContext.Items);
		}

		/// <summary>
		/// Lets the caller pass a preconfigured view model, which is still initialized against
		/// AppContext.Items.
		/// </summary>
		public SupplierHaveView(SupplierHaveViewModel vm)
		{
			InitializeComponent();

			DataContext = vm.Initialize(AppContext.Items);
		}
		/// <summary>
		/// Sender must be a Button with a ContextMenu; anchoring is set before IsOpen so it drops
		/// down under it.
		/// </summary>
		private void Button_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			((sender as Button).ContextMenu as System.Windows.Controls.ContextMenu).IsEnabled = true;
			((sender as Button).ContextMenu as System.Windows.Controls.ContextMenu).PlacementTarget = (sender as Button);
			((sender as Button).ContextMenu as System.Windows.Controls.ContextMenu).Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
			((sender as Button).ContextMenu as System.Windows.Controls.ContextMenu).IsOpen = true;
		}
	}
}
