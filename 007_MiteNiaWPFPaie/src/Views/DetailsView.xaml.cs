/*
 * Window that shows a list of DetailsItem rows in a data grid; the parameterless constructor
 * leaves the grid empty.
 */
using System.Collections.Generic;
using System.Windows;
using MiteNia.WPF.Paie.ViewModel;

namespace MiteNia.WPF.Paie.Views
{
    /// <summary>
    /// Interaction logic for DetailsView.xaml
    /// </summary>
    public partial class DetailsView : Window
    {
        public DetailsView()
        {
            InitializeComponent();
        }

        public DetailsView(List<DetailsItem> items)
        {
            InitializeComponent();
            // The caller's list becomes the grid source directly.
            ItemsDG.ItemsSource = items;
        }
    }
}
