/*
 * Code-behind for the global settings user control; after loading its XAML, it binds to a
 * GlobalSettingViewModel initialized from the shared application items.
 */
using System;
using System.CodeDom.Compiler;
using System.Windows.Controls;
using MiteNia.WPF.Paie.ViewModel;
using System.Windows;

namespace MiteNia.WPF.Paie.Views.Setting
{
    /// <summary>
    /// Interaction logic for GlobalSettingView.xaml
    /// </summary>
    public partial class GlobalSetting : UserControl
    {
        public GlobalSetting()
        {
            this.InitializeComponent();
            DataContext = new GlobalSettingViewModel().Initialize(AppContext.Items);
        }
      

    }
}
