/*
 * Opens the situation state window, bound to a SituationStateViewModel that can close it through
 * CloseAction.
 */
using MiteNia.WPF.Gestion.ViewModel;
using System;
using System.Windows;

namespace MiteNia.WPF.Gestion.Views
{
    /// <summary>
    /// Logique d'interaction pour SituationStateView.xaml
    /// </summary>
    public partial class SituationStateView : Window
    {
        public SituationStateView()
        {
            InitializeComponent();
            // CloseAction is assigned before Initialize, and Initialize's result is what gets
            // bound.
            this.DataContext = new SituationStateViewModel() { CloseAction = new Action(() => Close()) }.Initialize(AppContext.Items);
        }
    }
}
