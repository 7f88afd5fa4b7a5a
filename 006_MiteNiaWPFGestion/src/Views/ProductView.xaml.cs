/*
 * Creates the XAML tree, then makes the result of ProductViewModel.Initialize(AppContext.Items)
 * the DataContext that the layout's bindings resolve against. Callers may supply a prepared view
 * model instead of a new one.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Input;
using MiteNia.WPF.Gestion.ViewModel;
using ContextMenu = System.Windows.Controls.ContextMenu;
using Control = System.Windows.Controls.Control;
using DataGridTextColumn = System.Windows.Controls.DataGridTextColumn;
using KeyEventArgs = System.Windows.Input.KeyEventArgs;
using ListBox = System.Windows.Controls.ListBox;
using TextBox = System.Windows.Controls.TextBox;

namespace MiteNia.WPF.Gestion.Views
{
	public partial class ProductView : System.Windows.Controls.UserControl
	{
		public ProductView()
		{
			InitializeComponent();

			DataContext = new ProductViewModel().Initialize(AppContext.Items);
		}

		/// <summary>
		/// Takes a caller-built view model, so state set on it beforehand is still initialized with
		/// AppContext.Items.
		/// </summary>
		public ProductView(ProductViewModel vm)
		{
			InitializeComponent();

			DataContext = vm.Initialize(AppContext.Items);
		}
	}
}
