/*
 * Code-behind for the quotation screen. A view model, created here or passed in, is initialized
 * with AppContext.Items, and its Initialize result becomes DataContext once InitializeComponent
 * has built the controls. The click handler opens a button's ContextMenu below the button after
 * enabling it and setting the button as placement target.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using MiteNia.WPF.Gestion.ViewModel;

namespace MiteNia.WPF.Gestion.Views
{
    /// <summary>
    /// Логика взаимодействия для QuotationView.xaml
    /// </summary>
    public partial class QuotationView : UserControl
    {
        #region initialize

        //initialize
        public QuotationView()
        {
            InitializeComponent();
            DataContext = new QuotationViewModel().Initialize(AppContext.Items);
        }

        public QuotationView(QuotationViewModel vm)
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
