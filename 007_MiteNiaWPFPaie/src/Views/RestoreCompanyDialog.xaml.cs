/*
 * Dialog that binds to a company restore view model initialized from the shared application items,
 * handing it a close action and a progress callback that writes values into the window's progress
 * bar.
 */
using MiteNia.WPF.Paie.ViewModel;
using System;
using System.Windows;
using System.Windows.Controls;

namespace MiteNia.WPF.Paie.Views
{
    /// <summary>
    /// Logique d'interaction pour RestoreCompanyDialog.xaml
    /// </summary>
    public partial class RestoreCompanyDialog : Window
    {
        public RestoreCompanyDialog()
        {
            InitializeComponent();
            this.DataContext = new RestoreCompanyViewModel
            {
                CloseAction = () => this.Close(),
                DispatchProgress = DispatchProgress
            }.Initialize(AppContext.Items);
        }

        public void DispatchProgress(double progressValue)
        {
            try
            {
                // Invoke runs the update on the bar's own UI thread at Background priority and
                // waits for it, so the callback can be called from a worker thread.
                ProgressBar.Dispatcher.Invoke(() => ProgressBar.Value = progressValue,System.Windows.Threading.DispatcherPriority.Background);
            }
            catch (Exception ex)
            {
                // Failures are logged and not rethrown, so a failed progress update does not reach
                // the view model that reported it.
                MiteNia.Common.Log.Logger.TraceLog(MiteNia.WPF.Paie.Constant.Project, ex);
            }
        }
    }
}
