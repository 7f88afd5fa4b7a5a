/*
 * Sets the DataContext to a SupplierOrderViewModel initialized with AppContext.Items, either
 * created here or passed in, once InitializeComponent has built the layout. A click handler opens
 * a button's context menu under it.
 */
using System.Windows;
using System.Windows.Controls;
using MiteNia.WPF.Gestion.ViewModel;
using TextBox = System.Windows.Controls.TextBox;

namespace MiteNia.WPF.Gestion.Views
{
	public partial class SupplierOrderView : UserControl
	{
		public SupplierOrderView()
		{
			InitializeComponent();

			DataContext = new SupplierOrderViewModel().Initialize(AppContext.Items);
		}

		/// <summary>
		/// Uses a view model prepared by the caller instead of a new one. It is still run through
		/// Initialize with AppContext.Items.
		/// </summary>
		public SupplierOrderView(SupplierOrderViewModel vm)
		{
			InitializeComponent();

			DataContext = vm.Initialize(AppContext.Items);
		}
		/// <summary>
		/// Assumes sender is a Button with a ContextMenu. Target and Bottom placement precede
		/// IsOpen so the menu opens just below the button.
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
