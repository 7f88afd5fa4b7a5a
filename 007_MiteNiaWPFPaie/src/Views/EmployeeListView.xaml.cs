/*
 * Code-behind for an employee list view that keeps its view model in a field, sets the DataContext
 * from it using AppContext.Items, and opens a button's context menu on a left click.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Threading;
using System.Timers;
using Timer = System.Timers.Timer;
using MiteNia.WPF.Paie.Model;
using MiteNia.WPF.Paie.Helper;
using MiteNia.WPF.Paie.ViewModel;

namespace MiteNia.WPF.Paie.Views
{
    /// <summary>
    /// Logique d'interaction pour EmployeeListView.xaml
    /// </summary>
    public partial class EmployeeListView
    {
        #region Fields

        /// <summary>
        /// The initializer runs before the constructor body, so the view model already exists when
        /// Initialize is called.
        /// </summary>
        EmployeeListViewModel viewmodel = new EmployeeListViewModel();

        #endregion

        #region Constructeur

        public EmployeeListView()
        {
            InitializeComponent();

            DataContext = viewmodel.Initialize(AppContext.Items);
        }

        #endregion

        #region Handlers

        /// <summary>
        /// Shows the sender's ContextMenu below the button; sender must be a Button whose
        /// ContextMenu is not null.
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
