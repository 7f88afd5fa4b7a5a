/*
 * Code-behind for a global settings user control that only loads its XAML; it assigns no data
 * context itself.
 */
using System.Windows.Controls;
using System.CodeDom.Compiler;

namespace MiteNia.WPF.Paie.Views.Setting.Global
{
    /// <summary>
    /// Interaction logic for SettingOtherView.xaml
    /// </summary>
    public partial class SettingOtherView : UserControl
    {
        public SettingOtherView()
        {
            InitializeComponent();
        }
    }
}
