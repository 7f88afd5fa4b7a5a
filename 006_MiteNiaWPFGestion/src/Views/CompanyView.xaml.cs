/*
 * Hosts the company control, binding it to a CompanyViewModel initialized from the shared
 * AppContext.Items.
 */
using MiteNia.WPF.Gestion.ViewModel;
using System.Windows.Controls;

namespace MiteNia.WPF.Gestion.Views
{
    /// <summary>
    /// Logique d'interaction pour CompanyView.xaml
    /// </summary>
    public partial class CompanyView : UserControl
    {
        public CompanyView()
        {
            InitializeComponent();
            // Set after InitializeComponent, so the controls built from the markup already exist.
            this.DataContext = new CompanyViewModel().Initialize(AppContext.Items);
        }
    }
}
