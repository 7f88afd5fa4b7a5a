/*
 * Window shell for the login form. The constructor only loads the XAML and sets no DataContext in
 * code.
 */
using MiteNia.Common.WPF;
using MiteNia.WPF.Paie.ViewModel;
using System.Windows;

namespace MiteNia.WPF.Paie.Views.Common
{
    /// <summary>
    /// Interaction logic for LoginDialog.xaml
    /// </summary>
    public partial class LoginDialog : Window
    {
        public LoginDialog()
        {
            InitializeComponent();
        }
    }
}
