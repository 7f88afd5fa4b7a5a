/*
 * Code-behind for a bulletin view that builds its view model from AppContext.Items at construction
 * and handles one button click by opening that button's context menu as a drop-down.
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
    /// Logique d'interaction pour BulletinView.xaml
    /// </summary>
    public partial class BulletinView
    {
        #region Constructeur

        public BulletinView()
        {
            InitializeComponent();

            DataContext = (new EmployeeBulletinViewModel()).Initialize(AppContext.Items);
        }

        #endregion

        #region Handler

        /// <summary>
        /// A left click shows the button's own ContextMenu anchored below it; sender must be a
        /// Button whose ContextMenu is not null, since every line dereferences it.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            (sender as Button).ContextMenu.IsEnabled = true;
            (sender as Button).ContextMenu.PlacementTarget = (sender as Button);
            (sender as Button).ContextMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
            (sender as Button).ContextMenu.IsOpen = true;

        }

        #endregion

    }
}
