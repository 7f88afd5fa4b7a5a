/*
 * Prepares the main window and controls its shutdown. It forces a dot decimal separator on the UI
 * thread's culture, builds the AppViewModel, publishes it in AppContext and binds it as
 * DataContext. Closing is intercepted so that tabs flagged CanCloseBeforeClose are closed first.
 */
using MiteNia.Common.Util;
using MiteNia.Common.WPF;
using MiteNia.WPF.Paie.ViewModel;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using MiteNia.WPF.Paie.Helper;
using System.Globalization;
using System.Threading;


namespace MiteNia.WPF.Paie
{
    /// <summary>
    /// Logique d'interaction pour MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            string currentCultureName = System.Threading.Thread.CurrentThread.CurrentCulture.Name;

            // A fresh CultureInfo is built from the name because the thread's current culture
            // object may be read-only. For fr-FR, the ',' separator becomes '.', so numbers then
            // format and parse with a dot.
            System.Globalization.CultureInfo culture = new System.Globalization.CultureInfo(currentCultureName);

            if (culture.NumberFormat.NumberDecimalSeparator != ".")
            {
                culture.NumberFormat.NumberDecimalSeparator = ".";
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }

            InitializeComponent();

            // CloseAction lets the view model close this window. The view model must be stored in
            // AppContext before any close, because Window_Closing reads AppContext.AppViewModel.
            var viewModel = (AppViewModel)new AppViewModel() { CloseAction = () => Close() }.Initialize(AppContext.Items);

            AppContext.AppViewModel = viewModel;
            this.DataContext = viewModel;

            this.Closing += Window_Closing;
        }
        
        private bool closingTabs;

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            IEnumerable<DTabItem> tabsToClose = AppContext.AppViewModel.Tabs.Where(a=>a.CanCloseBeforeClose);

            if (tabsToClose.Any())
            {
                // The first close is cancelled. Each matching tab is closed on the UI thread,
                // and once all of them are done the continuation calls Close again on the
                // captured UI context. That call re-enters this handler once.
                e.Cancel = true;

                // While tab closes are pending, closingTabs stops a new close request from
                // starting another round. That request stays cancelled.
                if (closingTabs)
                    return;
                closingTabs = true;

                var closeTasks = new List<Task>();
                foreach (var tab in tabsToClose.ToList())
                {
                    closeTasks.Add(tab.Close(true));
                }

                var allClosed = Task.WhenAll(closeTasks);
                allClosed.GetAwaiter()
                .OnCompleted(() =>
                {
                    closingTabs = false;
                    // GetResult rethrows the first failure among the tab closes, and in that case
                    // Close is not reached.
                    allClosed.GetAwaiter().GetResult();
                    Close();
                });
            }
        }
    }
}
