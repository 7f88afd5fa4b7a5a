/*
 * User control that, once its XAML is loaded, sets its data context to a holiday list view model
 * initialized from the shared application items.
 */
using MiteNia.WPF.Paie.ViewModel;
using System;
using System.Windows;
using System.Windows.Controls;

namespace MiteNia.WPF.Paie.Views
{
    /// <summary>
    /// Logique d'interaction pour HolidayListView.xaml
    /// </summary>
    public partial class HolidayListView : UserControl
    {
        public HolidayListView()
        {
            InitializeComponent();
            this.DataContext = new HolidayListViewModel().Initialize(AppContext.Items);
        }
    }
}
