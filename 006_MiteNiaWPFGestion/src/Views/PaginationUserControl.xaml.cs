using System.Windows.Controls;

namespace MiteNia.WPF.Gestion.Views
{
    /// <summary>
    /// Interaction logic for PaginationUserControl.xaml
    /// </summary>
    public partial class PaginationUserControl : UserControl
    {
        /// <summary>
        /// The markup declares no content, so this control renders empty.
        /// </summary>
        public PaginationUserControl()
        {
            InitializeComponent();
        }
    }
}
