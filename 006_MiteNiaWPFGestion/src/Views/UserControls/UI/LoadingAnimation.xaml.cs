/*
 * Code-behind for LoadingAnimation; the constructor only loads its XAML markup.
 */
using System.Windows;

namespace MiteNia.WPF.Gestion.Views.UserControls.UI
{
    public partial class LoadingAnimation
    {
        public LoadingAnimation()
        {
            InitializeComponent();
        }
    }
}
