using System.Windows.Controls;

namespace MiteNia.WPF.Gestion.Views.Dashboard
{
    /// <summary>
    /// Interaction logic for StateResumeView.xaml
    /// </summary>
    public partial class StateResumeView : UserControl
    {
        /// <summary>
        /// Shows only what the XAML defines; there is no logic here.
        /// </summary>
        public StateResumeView()
        {
            InitializeComponent();
        }
    }
}
