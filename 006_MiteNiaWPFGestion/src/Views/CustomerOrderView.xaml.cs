/*
 * Code-behind for the customer order screen. Both constructors load the XAML controls first and
 * only then assign DataContext, using the object Initialize returns for AppContext.Items.
 * Button_Click turns a button's own ContextMenu into a drop-down: it enables the menu, targets the
 * button, sets bottom placement and opens it, so the button must carry a ContextMenu.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using MiteNia.WPF.Gestion.ViewModel;

namespace MiteNia.WPF.Gestion.Views
{
    /// <summary>
    /// Логика взаимодействия для CustomerOrderView.xaml
    /// </summary>
    public partial class CustomerOrderView : UserControl
    {
        //initialize
        public CustomerOrderView()
        {
            InitializeComponent();
            DataContext = new CustomerOrderViewModel().Initialize(AppContext.Items);
        }

        public CustomerOrderView(CustomerOrderViewModel vm)
        {
            InitializeComponent();
            DataContext = vm.Initialize(AppContext.Items);
        }
        // Button - open its context menu below it
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            ((sender as Button).ContextMenu).IsEnabled = true;
            ((sender as Button).ContextMenu).PlacementTarget = sender as Button;
            ((sender as Button).ContextMenu).Placement = PlacementMode.Bottom;
            ((sender as Button).ContextMenu).IsOpen = true;
        }
    }
}
