/*
 * Code-behind for the payroll view, which binds a view model from AppContext.Items and takes over
 * mouse-wheel scrolling for one scroll viewer.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using MiteNia.Common.Log;
using MiteNia.Common.Util;
using MiteNia.WPF.Paie.Helper;
using MiteNia.WPF.Paie.Model;
using MiteNia.WPF.Paie.ViewModel;

namespace MiteNia.WPF.Paie.Views
{
    /// <summary>
    /// Logique d'interaction pour PayRollView.xaml
    /// </summary>
    public partial class PayRollView
    {
        public PayRollView()
        {
            InitializeComponent();
            DataContext = (new PayRollViewModel()).Initialize(AppContext.Items);         
        }

        private void SvPayeState_PreviewMouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            var scrollviewer = (ScrollViewer)sender;

            // Moves the offset by the raw wheel delta, so a notch with Delta 120 subtracts 120;
            // marking the event handled stops inner controls from handling the wheel.
            scrollviewer.ScrollToVerticalOffset(scrollviewer.VerticalOffset - e.Delta);
            e.Handled = true;
        }
    }
}
