/*
 * User control whose view model is created from AppContext.Items, with a wheel handler that
 * scrolls its ScrollViewer directly.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MiteNia.WPF.Paie;
using MiteNia.WPF.Paie.ViewModel;

namespace MiteNia.WPF.Paie.Views
{
    /// <summary>
    /// Interaction logic for DamancomView.xaml
    /// </summary>
    public partial class DamancomView : UserControl
    {
        public DamancomView()
        {
            InitializeComponent();
            this.DataContext = new DamancomViewModel()
                .Initialize(AppContext.Items);
        }

        private void SvDamancomState_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ScrollViewer scrv = (ScrollViewer)sender;
            // The offset moves by the raw wheel delta: one forward notch (Delta 120) scrolls up
            // 120 units. Marking the event handled stops default and nested scrolling.
            scrv.ScrollToVerticalOffset(scrv.VerticalOffset - e.Delta);
            e.Handled = true;
        }
    }
}
