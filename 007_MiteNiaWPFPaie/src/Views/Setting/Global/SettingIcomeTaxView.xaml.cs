/*
 * Code-behind for a global settings user control that only loads its XAML and leaves its data
 * context unassigned here.
 */
using System.Windows.Controls;
using System.CodeDom.Compiler;

namespace MiteNia.WPF.Paie.Views.Setting.Global
{
    /// <summary>
    /// Interaction logic for SettingIcomeTaxView.xaml
    /// </summary>
    public partial class SettingIcomeTaxView : UserControl
    {
        public SettingIcomeTaxView()
        {
            this.InitializeComponent();
        }
       
    }
}
