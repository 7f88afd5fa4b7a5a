/*
 * Code-behind for a user control that binds to a holidays state view model built from the shared
 * application items and scrolls its scroll viewer itself on mouse-wheel turns.
 */
using MiteNia.WPF.Paie.ViewModel;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MiteNia.WPF.Paie.Views
{
    /// <summary>
    /// Logique d'interaction pour HolidaysStateView.xaml
    /// </summary>
    public partial class HolidaysStateView : UserControl
    {
        public HolidaysStateView()
        {
            InitializeComponent();
            this.DataContext = new HolidaysStateViewModel().Initialize(AppContext.Items);
        }

        private void SvPayeState_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ScrollViewer scv = (ScrollViewer)sender;
            // Subtracting Delta scrolls up on a positive delta and down on a negative one;
            // handling the event stops child controls from scrolling on the same wheel turn.
            scv.ScrollToVerticalOffset(scv.VerticalOffset - e.Delta);
            e.Handled = true;
        }
    }
}
