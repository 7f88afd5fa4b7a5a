using System.Windows;
using System.Windows.Controls;

namespace MiteNia.WPF.Paie
{
    /// <summary>
    /// Logique d'interaction pour Test.xaml
    /// </summary>
    public partial class Test : Window
    {
        /// <summary>
        /// This window's behaviour comes entirely from its XAML.
        /// </summary>
        public Test()
        {
            InitializeComponent();
        }
    }
}
