using System.Windows.Controls;

namespace MiteNia.WPF.Paie.Views.Common
{
    /// <summary>
    /// Interaction logic for ItemSelectorControl.xaml
    /// </summary>
    public partial class ItemSelectorControl : UserControl
    {
        /// <summary>
        /// Only loads the XAML. The items and selection come from the bound context.
        /// </summary>
        public ItemSelectorControl()
        {
            InitializeComponent();
        }
    }
}
