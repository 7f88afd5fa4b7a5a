/*
 * Code-behind for a WPF user control whose only behavior is loading its XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;
using Xceed.Wpf.Toolkit;

namespace MiteNia.WPF.Gestion.Views
{
    /// <summary>
    /// Logique d'interaction pour TotalFooterUserControl.xaml
    /// </summary>
    public partial class TotalFooterUserControl : UserControl
    {
		#region Constructor
        public TotalFooterUserControl()
        {
            // Loads the XAML markup and connects named elements; without this call the control
            // shows nothing.
            InitializeComponent();
        }
        #endregion
    }
}
