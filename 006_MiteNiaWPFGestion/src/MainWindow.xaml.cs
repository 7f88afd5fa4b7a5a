/*
 * Sets up the main window: it builds the application view model from AppContext.Items, publishes
 * it as AppContext.AppViewModel and uses it as the data context. Closing is deferred until tabs
 * flagged CanCloseBeforeClose have closed, and after the first rendering an update check may show
 * a tray balloon.
 */
using Microsoft.Win32;
using MiteNia.Common.WPF;
using MiteNia.WPF.Gestion.Helper;
using MiteNia.WPF.Gestion.ViewModel;
using System;
using System.Windows;
using System.ComponentModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Interop;
using System.Threading.Tasks;

namespace MiteNia.WPF.Gestion
{
    /// <summary>
    /// Logique d'interaction pour MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {            
        public MainWindow()
        {
            InitializeComponent();
            var viewModel = (AppViewModel)new AppViewModel().Initialize(AppContext.Items);
            // Stored here first, because Window_Closing and Window_ContentRendered both read
            // AppContext.AppViewModel.
            AppContext.AppViewModel = viewModel;
            DataContext = viewModel ;
            this.Closing += Window_Closing;
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {           
            var cantCloseBeforeTabs = AppContext.AppViewModel.Tabs.Where(a => a.CanCloseBeforeClose);
            if(cantCloseBeforeTabs.Any())
            {
                // Closing is cancelled first; the tabs are then closed and Close is called again
                // once all of them have finished.
                e.Cancel = true;
                // ToList fixes the set of tabs before any Close runs, so the lazy Where isn't
                // re-enumerated while the tabs close.
                var closeTasks = cantCloseBeforeTabs.ToList().Select(tab => tab.Close(true)).ToList();
                Task.WhenAll(closeTasks).GetAwaiter().OnCompleted(() => this.Close());
            }

        }

        private async void Window_ContentRendered(object sender, EventArgs e)
        {
            if (await Helper.AppHelper.CheckForUpdate() == true)
            {
                var notifyIcon = AppContext.AppViewModel.ShowBalloon("Mitenia Gestion Com", $"Une nouvelle version de mitenia gestion commercial est disponible, cliquer ici pour la télécharger");
                notifyIcon.BalloonTipClicked += (s, ee) =>
                {
                    // Called again with false when the balloon is clicked; its task isn't awaited.
                    AppHelper.CheckForUpdate(false);
                };
            }
        }
    }
}
