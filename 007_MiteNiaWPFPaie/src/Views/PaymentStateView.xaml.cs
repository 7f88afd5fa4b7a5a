/*
 * Code-behind for a user control that binds to a payment state view model built from the shared
 * application items and drives its scroll viewer directly from mouse-wheel input.
 */
using MiteNia.WPF.Paie.ViewModel;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MiteNia.WPF.Paie.Views
{
    /// <summary>
    /// Logique d'interaction pour PaymentStateView.xaml
    /// </summary>
    public partial class PaymentStateView : UserControl
    {
        public PaymentStateView()
        {
            InitializeComponent();
            this.DataContext = new PaymentStateViewModel().Initialize(AppContext.Items);
        }
        private void SvPayeState_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ScrollViewer scv = (ScrollViewer)sender;
            // Subtracting Delta turns an upward wheel notch into a smaller offset; marking the
            // event handled keeps nested controls from scrolling on the same wheel turn as well.
            scv.ScrollToVerticalOffset(scv.VerticalOffset - e.Delta);
            e.Handled = true;
        }
    }
}
