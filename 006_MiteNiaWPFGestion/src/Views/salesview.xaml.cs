/*
 * Sales screen bound to a new SalesViewModel initialized from AppContext.Items, with a click
 * handler that drops down a button's context menu.
 */
using MiteNia.WPF.Gestion.ViewModel;
using System;
using System.Windows;
using System.Windows.Controls;

namespace MiteNia.WPF.Gestion.Views
{
    /// <summary>
    /// Interaction logic for SalesView.xaml
    /// </summary>
    public partial class SalesView : UserControl
    {
        public SalesView()
        {
            InitializeComponent();
            this.DataContext = new SalesViewModel().Initialize(AppContext.Items);
        }
       
        /// <summary>
        /// On a plain click, this opens the clicked button's ContextMenu just below the button. The
        /// sender must be a Button with a ContextMenu, and placement is set before IsOpen so it
        /// applies when the menu shows.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            (sender as Button).ContextMenu.IsEnabled = true;
            (sender as Button).ContextMenu.PlacementTarget = (Button)sender;
            (sender as Button).ContextMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
            (sender as Button).ContextMenu.IsOpen = true;
        }
    }
}
