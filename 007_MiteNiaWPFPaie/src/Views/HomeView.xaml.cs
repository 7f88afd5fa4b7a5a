/*
 * Code-behind for the home view, which only sets its DataContext from a new view model initialised
 * with AppContext.Items.
 */
using MiteNia.WPF.Paie.ViewModel;
using System;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace MiteNia.WPF.Paie.Views
{
    /// <summary>
    /// Logique d'interaction pour HomeView.xaml
    /// </summary>
    public partial class HomeView
    {
        public HomeView()
        {
            InitializeComponent();

            DataContext = (new HomeViewModel()).Initialize(AppContext.Items);
        }
    }
}
