using System.Windows;
using System.CodeDom.Compiler;

namespace MiteNia.WPF.Paie.Views
{
    /// <summary>
    /// Interaction logic for Test.xaml
    /// </summary>
    public partial class Test : Window
    {
        /// <summary>
        /// Only loads the markup; this window is given no data context.
        /// </summary>
        public Test()
        {
            this.InitializeComponent();
        }
    }
}
