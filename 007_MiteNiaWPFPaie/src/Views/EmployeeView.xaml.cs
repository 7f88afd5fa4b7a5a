/*
 * Code-behind for an employee view that builds its view model from AppContext.Items and turns a
 * button click into a drop-down of that button's context menu.
 */
using MiteNia.WPF.Paie.ViewModel;
using System;
using System.Windows;
using System.Windows.Controls;

namespace MiteNia.WPF.Paie.Views
{
    /// <summary>
    /// Logique d'interaction pour EmployeeView.xaml
    /// </summary>
    public partial class EmployeeView
    {
        #region Constructeur

        public EmployeeView()
        {
            InitializeComponent();

            var vm = new EmployeeViewModel();

            DataContext = vm.Initialize(AppContext.Items);
        }

        #endregion

        #region Handlers

        /// <summary>
        /// Placement Bottom with the button as target anchors the menu under the button; sender
        /// must be a Button with a ContextMenu.
        /// </summary>
        void Button_Click(object sender, RoutedEventArgs e)
        {
            (sender as Button).ContextMenu.IsEnabled = true;
            (sender as Button).ContextMenu.PlacementTarget = (sender as Button);
            (sender as Button).ContextMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
            (sender as Button).ContextMenu.IsOpen = true;

        }

        #endregion

    }
}
