/*
 * Opens the suggestion window, bound to a SuggestionListViewModel that can close it through
 * CloseAction.
 */
using MiteNia.WPF.Gestion.ViewModel;
using System;
using System.Windows;

namespace MiteNia.WPF.Gestion.Views
{
    /// <summary>
    /// Logique d'interaction pour SuggestionView.xaml
    /// </summary>
    public partial class SuggestionView : Window
    {
        public SuggestionView()
        {
            InitializeComponent();
            // Unlike the other views, Initialize receives null here rather than AppContext.Items.
            this.DataContext = new SuggestionListViewModel() { CloseAction = new Action(() => Close()) }.Initialize(null);
        }
    }
}
