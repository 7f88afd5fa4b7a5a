/*
 * Code-behind for a bulletin list view that only creates its view model at construction and binds
 * to whatever Initialize returns from AppContext.Items.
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
    /// Logique d'interaction pour BulletinListView.xaml
    /// </summary>
    public partial class BulletinListView
    {
        #region Constructeur

        public BulletinListView()
        {
            InitializeComponent();

            // Each view instance gets a new view model, so two instances share state only through
            // AppContext.Items.
            DataContext = (new EmployeeBulletinListViewModel()).Initialize(AppContext.Items);
        }

        #endregion

    }
}
