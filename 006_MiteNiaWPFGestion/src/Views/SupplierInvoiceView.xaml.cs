/*
 * Binds the layout to whatever SupplierInvoiceViewModel.Initialize(AppContext.Items) returns,
 * using a fresh view model or one supplied by the caller. Button_Click shows the clicked button's
 * context menu directly under that button.
 */
using System.Windows;
using System.Windows.Controls;
using MiteNia.WPF.Gestion.ViewModel;
using TextBox = System.Windows.Controls.TextBox;

namespace MiteNia.WPF.Gestion.Views
{
	public partial class SupplierInvoiceView : UserControl
	{
		public SupplierInvoiceView()
		{
			InitializeComponent();

			DataContext = new SupplierInvoiceViewModel().Initialize(AppContext.Items);
		}

		/// <summary>
		/// Accepts a caller-built view model so it can be prepared first. It is still initialized
		/// with AppContext.Items.
		/// </summary>
		public SupplierInvoiceView(SupplierInvoiceViewModel vm)
		{
			InitializeComponent();

			DataContext = vm.Initialize(AppContext.Items);
		}
		/// <summary>
		/// Works only for a Button sender that has a ContextMenu. Placement is configured before
		/// IsOpen so the menu opens anchored beneath the button.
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
