/*
 * Code-behind with only a constructor, which builds the footer from its XAML through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace MiteNia.WPF.Gestion.Views.Common
{
    /// <summary>
    /// Interaction logic for ItemTotalFooterUserControl.xaml
    /// </summary>
    public partial class ItemTotalFooterUserControl : UserControl
    {
        public ItemTotalFooterUserControl()
        {
            InitializeComponent();
        }
    }
}
