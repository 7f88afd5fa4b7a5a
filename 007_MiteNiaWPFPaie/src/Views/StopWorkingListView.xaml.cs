/*
 * User control that, once its XAML is loaded, sets its data context to a stop working list view
 * model initialized from the shared application items.
 */
using MiteNia.WPF.Paie.ViewModel;
using System;
using System.Windows;
using System.Windows.Controls;

namespace MiteNia.WPF.Paie.Views
{
    /// <summary>
    /// Logique d'interaction pour StopWorkingListView.xaml
    /// </summary>
    public partial class StopWorkingListView : UserControl
    {
        public StopWorkingListView()
        {
            InitializeComponent();
            this.DataContext = new StopWorkingListViewModel().Initialize(AppContext.Items);
        }
    }
}
