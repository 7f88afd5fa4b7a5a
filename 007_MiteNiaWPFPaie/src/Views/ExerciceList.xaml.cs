/*
 * Code-behind for the exercise list window: its view model is built from AppContext.Items and
 * receives a delegate that closes the window.
 */
using System.Windows;
using MiteNia.WPF.Paie;
using MiteNia.WPF.Paie.ViewModel;

namespace MiteNia.WPF.Paie.Views
{
    /// <summary>
    /// Interaction logic for ExerciceList.xaml
    /// </summary>
    public partial class ExerciceList : Window
    {
        public ExerciceList()
        {
            InitializeComponent();
            DataContext = new ExerciceListViewModel() { CloseAction = delegate { Close(); } }.Initialize(AppContext.Items);
        }
    }
}
