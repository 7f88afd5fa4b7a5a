/*
 * Shows the customer invoice screen and opens a button's drop-down menu on click. Both
 * constructors build the markup-declared controls, then bind the view to whatever Initialize
 * returns for AppContext.Items. The click handler enables the clicked button's ContextMenu,
 * anchors it below that button and opens it, so each button wired to it needs a ContextMenu.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using MiteNia.WPF.Gestion.ViewModel;

namespace MiteNia.WPF.Gestion.Views
{
    /// <summary>
    /// Логика взаимодействия для CustomerInvoiceView.xaml
    /// </summary>
    public partial class CustomerInvoiceView : UserControl
    {
        #region initialize
        //initialize
        public CustomerInvoiceView()
        {
            InitializeComponent();
            DataContext = new CustomerInvoiceViewModel().Initialize(AppContext.Items);
        }

        /// <summary>
        /// Lets a caller supply the view model, which is still initialized with AppContext.Items
        /// before being bound.
        /// </summary>
        public CustomerInvoiceView(CustomerInvoiceViewModel vm)
        {
            InitializeComponent();
            DataContext = vm.Initialize(AppContext.Items);
        }
        #endregion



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
