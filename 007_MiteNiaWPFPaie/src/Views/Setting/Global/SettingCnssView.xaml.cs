/*
 * Code-behind for a global settings user control that only loads its XAML; no data context is
 * assigned in this code.
 */
using System.Windows.Controls;
using System.CodeDom.Compiler;

namespace MiteNia.WPF.Paie.Views.Setting.Global
{
    /// <summary>
    /// Interaction logic for SettingCnssView.xaml
    /// </summary>
    public partial class SettingCnssView: UserControl
    {
        public SettingCnssView()
        {
            this.InitializeComponent();
        }
       
    }
}
