/*
 * Code-behind for the Block control; the constructor only loads its XAML.
 */
using System.Windows;

namespace MiteNia.WPF.Gestion.Views.UserControls.UI
{
    public partial class Block
    {
        public Block()
        {
            InitializeComponent();
        }
    }
}
