/*
 * Hosts the commercial list control, binding it to a CommercialListViewModel initialized from the
 * shared AppContext.Items.
 */
using MiteNia.WPF.Gestion.ViewModel;
using System.Windows.Controls;

namespace MiteNia.WPF.Gestion.Views
{
    /// <summary>
    /// Logique d'interaction pour CommercialListView.xaml
    /// </summary>
    public partial class CommercialListView : UserControl
    {
        public CommercialListView()
        {
            InitializeComponent();
            // The value returned by Initialize, not the bare new instance, becomes the
            // DataContext.
            this.DataContext = new CommercialListViewModel().Initialize(AppContext.Items);
        }
    }
}
