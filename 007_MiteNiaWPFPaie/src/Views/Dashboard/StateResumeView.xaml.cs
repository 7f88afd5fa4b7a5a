using System.Windows.Controls;

namespace MiteNia.WPF.Paie.Views.Dashboard
{
    /// <summary>
    /// Logique d'interaction pour StateResumeView.xaml
    /// </summary>
    public partial class StateResumeView : UserControl
    {
        /// <summary>
        /// Only loads the XAML. The summary values come from the bound context.
        /// </summary>
        public StateResumeView()
        {
            InitializeComponent();
        }
    }
}
