/*
 * Code-behind for the goods delivery screen, pairing a view model with the XAML and opening button
 * menus. Each constructor runs InitializeComponent, then sets DataContext to the result of
 * Initialize over AppContext.Items. Button_Click shows the clicked button's ContextMenu enabled,
 * anchored to that button and dropped below it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using MiteNia.WPF.Gestion.ViewModel;

namespace MiteNia.WPF.Gestion.Views
{
    /// <summary>
    /// Логика взаимодействия для GoodDeliveryView.xaml
    /// </summary>
    public partial class GoodDeliveryView : UserControl
    {
        #region initialize

        //initialize
        public GoodDeliveryView()
        {
            InitializeComponent();
            // The default constructor creates its own view model, so each view built this way gets
            // a new one.
            DataContext = new GoodDeliveryViewModel().Initialize(AppContext.Items);
        }

        public GoodDeliveryView(GoodDeliveryViewModel vm)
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
