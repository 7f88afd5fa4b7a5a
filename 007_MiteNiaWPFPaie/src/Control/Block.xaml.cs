/*
 * Code-behind for a user control that only loads its XAML markup, with no logic of its own.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace MiteNia.WPF.Paie.Control
{
    public partial class Block : UserControl
    {
        public Block()
        {
            InitializeComponent();
        }

       
    }
}
