/*
 * Code-behind holding just the constructor, which loads the selector's XAML with
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace MiteNia.WPF.Gestion.Views.Common
{
    /// <summary>
    /// Logique d'interaction pour ThirdSelectorControl.xaml
    /// </summary>
    public partial class ThirdSelectorControl : UserControl
    {
        public ThirdSelectorControl()
        {
            InitializeComponent();
        }
    }
}
