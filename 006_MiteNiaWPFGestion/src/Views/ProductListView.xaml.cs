/*
 * Binds the product list layout to a ProductListViewModel fed with AppContext.Items. A click
 * handler pops up a button's context menu beneath it.
 */
using System;
using System.Windows.Controls;
using MiteNia.WPF.Gestion.ViewModel;

namespace MiteNia.WPF.Gestion.Views
{
	public partial class ProductListView : UserControl
	{
		public ProductListView()
		{
			InitializeComponent();

			DataContext = new ProductListViewModel().Initialize(AppContext.Items);
		}

		/// <summary>
		/// Requires sender to be a Button carrying a ContextMenu. PlacementTarget must be set
		/// before IsOpen, because Bottom placement is measured from that target.
		/// </summary>
		private void Button_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			((sender as Button).ContextMenu as ContextMenu).IsEnabled = true;
			((sender as Button).ContextMenu as ContextMenu).PlacementTarget = (sender as Button);
			((sender as Button).ContextMenu as ContextMenu).Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
			((sender as Button).ContextMenu as ContextMenu).IsOpen = true;
		}
	}
}
