using System.Windows.Controls;

namespace MiteNia.WPF.Gestion.Views
{
    /// <summary>
    /// Interaction logic for AuditControl.xaml
    /// </summary>
    public partial class AuditControl : UserControl
    {
        /// <summary>
        /// The markup declares no content, so this control renders empty.
        /// </summary>
        public AuditControl()
        {
            InitializeComponent();
        }
    }
}
