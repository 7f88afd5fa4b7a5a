/*
 * Binds the purchases layout to a PurchasesViewModel initialized with AppContext.Items.
 * Button_Click opens the clicked button's own context menu directly beneath it, with no
 * right-click needed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using MiteNia.WPF.Gestion.ViewModel;
using contextMenu = System.Windows.Controls.ContextMenu;
using TextBox = System.Windows.Controls.TextBox;

namespace MiteNia.WPF.Gestion.Views
{
	public partial class PurchasesView : UserControl
	{
		public PurchasesView()
		{
			InitializeComponent();

			DataContext = new PurchasesViewModel().Initialize(AppContext.Items);
		}

		/// <summary>
		/// The sender must be a Button with a ContextMenu. Placement target and mode are assigned
		/// before opening, so the popup appears below the button.
		/// </summary>
		private void Button_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			((sender as Button).ContextMenu as contextMenu).IsEnabled = true;
			((sender as Button).ContextMenu as contextMenu).PlacementTarget = (sender as Button);
			((sender as Button).ContextMenu as contextMenu).Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
			((sender as Button).ContextMenu as contextMenu).IsOpen = true;
		}
	}
}
