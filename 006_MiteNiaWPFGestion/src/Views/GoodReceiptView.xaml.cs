/*
 * Loads the XAML layout and binds it to a GoodReceiptViewModel initialized from the shared
 * AppContext.Items. Button_Click opens a button's context menu below it on an ordinary click.
 */
using System.Windows;
using System.Windows.Controls;
using MiteNia.WPF.Gestion.ViewModel;

namespace MiteNia.WPF.Gestion.Views
{
	public partial class GoodReceiptView : UserControl
	{
		public GoodReceiptView()
		{
			InitializeComponent();

			DataContext = new GoodReceiptViewModel().Initialize(AppContext.Items);
		}

		public GoodReceiptView(GoodReceiptViewModel vm)
		{
			InitializeComponent();

			DataContext = vm.Initialize(AppContext.Items);
		}
		/// <summary>
		/// Expects sender to be a Button with a ContextMenu assigned. Target and placement are set
		/// before IsOpen, so the menu opens anchored under that button.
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
