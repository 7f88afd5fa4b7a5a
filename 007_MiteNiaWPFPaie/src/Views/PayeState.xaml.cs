/*
 * Code-behind for a user control that binds to a paye state view model built from the shared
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
    /// Logique d'interaction pour PayeState.xaml
    /// </summary>
    public partial class PayeState : UserControl
    {
        public PayeState()
        {
            InitializeComponent();
            this.DataContext = new PayeStateViewModel().Initialize(AppContext.Items);
        }
        private void SvPayeState_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ScrollViewer scv = (ScrollViewer)sender;
            // A Delta of -120 at offset 300 gives 420, moving the view down; setting Handled keeps
            // child controls from reacting to the same wheel turn.
            scv.ScrollToVerticalOffset(scv.VerticalOffset - e.Delta);
            e.Handled = true;
        }
    }
}
