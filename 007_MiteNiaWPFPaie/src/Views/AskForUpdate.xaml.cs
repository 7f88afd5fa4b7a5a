/*
 * Window that shows an update's changelog and, when the user confirms, starts an updater
 * executable from the entry assembly's folder with elevated rights and then shuts the application
 * down. Cancelling only closes the window.
 */
using MiteNia.WPF.Paie.ViewModel;
using System;
using System.Windows;
using System.IO;
using System.Reflection;
using System.Windows.Documents;
using System.Diagnostics;
using MiteNia.Common.Log;

namespace MiteNia.WPF.Paie.Views
{
    /// <summary>
    /// Interaction logic for AskForUpdate.xaml
    /// </summary>
    public partial class AskForUpdate : Window
    {
        public AskForUpdate()
        {
            InitializeComponent();
        }

        public AskForUpdate(UpdateInfo infos)
        {
            InitializeComponent();
            // The changelog is added as one plain-text run to the paragraph declared in the XAML.
            DescriptionParagraph.Inlines.Add(new Run(infos.Changelog));
        }

        private void btnUpdate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string updateFilePath = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
                updateFilePath += "/Mitenial.Updater.exe";
                ProcessStartInfo elevatedInfo = new ProcessStartInfo(updateFilePath);
                elevatedInfo.UseShellExecute = true;
                // With UseShellExecute on, the runas verb asks Windows for elevation, which shows
                // a UAC prompt.
                elevatedInfo.Verb = "runas";
                Process.Start(elevatedInfo);
                // Shutdown is reached only if Process.Start did not throw. If the user declines
                // elevation or the file cannot be started, the exception is logged and the
                // application keeps running.
                System.Windows.Application.Current.Shutdown();
            }
            catch (Exception ex)
            {
                Logger.TraceLog(MiteNia.Common.Log.LProjectEnum.PAIE_WPF, ex);
            }
        }

        private void Annuler_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
