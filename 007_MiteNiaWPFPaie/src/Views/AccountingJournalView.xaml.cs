/*
 * Code-behind for a user control that binds to an accounting journal view model built from the
 * shared application items and takes over mouse-wheel scrolling of a scroll viewer.
 */
using MiteNia.WPF.Paie.ViewModel;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MiteNia.WPF.Paie.Views
{
    /// <summary>
    /// Logique d'interaction pour AccountingJournalView.xaml
    /// </summary>
    public partial class AccountingJournalView : UserControl
    {
        public AccountingJournalView()
        {
            InitializeComponent();
            this.DataContext = new AccountingJournalViewModel().Initialize(AppContext.Items);
        }

        private void SvPayeState_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ScrollViewer scv = (ScrollViewer)sender;
            // A notch up gives a Delta of 120, so an offset of 300 becomes 180 and the view moves
            // up; marking the event handled keeps child controls from handling the same wheel
            // turn.
            scv.ScrollToVerticalOffset(scv.VerticalOffset - e.Delta);
            e.Handled = true;
        }
    }
}
