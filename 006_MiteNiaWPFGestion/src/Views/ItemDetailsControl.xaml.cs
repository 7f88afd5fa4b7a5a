using System.Windows.Controls;

namespace MiteNia.WPF.Gestion.Views
{
    /// <summary>
    /// Interaction logic for ItemDetailsControl.xaml
    /// </summary>
    public partial class ItemDetailsControl : UserControl
    {
        /// <summary>
        /// The markup declares no content, so this control renders empty.
        /// </summary>
        public ItemDetailsControl()
        {
            InitializeComponent();
        }
    }
}
