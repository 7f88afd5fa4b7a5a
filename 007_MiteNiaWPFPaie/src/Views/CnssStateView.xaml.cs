/*
 * Code-behind for a user control whose view model is built from the shared application items. It
 * takes over mouse-wheel scrolling, and on click it opens a button's context menu beneath that
 * button.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.CodeDom.Compiler;
using MiteNia.WPF.Paie.ViewModel;

namespace MiteNia.WPF.Paie.Views
{
    /// <summary>
    /// Interaction logic for CnssStateView.xaml
    /// </summary>
    public partial class CnssStateView : UserControl
    {
        public CnssStateView()
        {
            this.InitializeComponent();
            DataContext = new CnssStatsViewModel().Initialize(AppContext.Items);
        }

        private void svCnssState_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ScrollViewer scv = (ScrollViewer)sender;
            // A forward wheel notch reports a Delta of 120, so the offset drops by 120 and the
            // view scrolls toward the top. Marking the event handled keeps the default scroll from
            // also running.
            scv.ScrollToVerticalOffset(scv.VerticalOffset - e.Delta);
            e.Handled = true;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            (sender as Button).ContextMenu.IsEnabled = true;
            (sender as Button).ContextMenu.PlacementTarget = (sender as Button as Button);
            (sender as Button).ContextMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
            (sender as Button).ContextMenu.IsOpen = true;
        }

    }
}
