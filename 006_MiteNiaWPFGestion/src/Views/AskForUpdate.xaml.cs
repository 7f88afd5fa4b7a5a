/*
 * Shows an available update's changelog and, when the user confirms, starts the updater executable
 * next to the entry assembly with elevation, then shuts the application down. Cancelling only
 * closes the window.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Documents;
using MiteNia.Common.Log;
using MiteNia.WPF.Gestion.ViewModel;

namespace MiteNia.WPF.Gestion.Views
{
    /// <summary>
    /// Interaction logic for AskForUpdate.xaml
    /// </summary>
    public partial class AskForUpdate
    {
        public AskForUpdate()
        {
            InitializeComponent();
        }

        public AskForUpdate(UpdateInfo infos)
        {
            InitializeComponent();
            // InitializeComponent must run first so that DescriptionParagraph exists; the
            // changelog is added as one plain-text Run.
            DescriptionParagraph.Inlines.Add(new Run(infos.Changelog));
        }

        private void btnUpdate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var pathToUpater = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location) + "/Mitenial.Updater.exe";

                var startinfo = new ProcessStartInfo(pathToUpater);
                startinfo.UseShellExecute = true;
                // With shell execute on, the runas verb asks for elevation. If the start fails,
                // the exception is logged and the application stays open.
                startinfo.Verb = "runas";
                Process.Start(startinfo);
                Application.Current.Shutdown();
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
            }


        }

        private void Annuler_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
