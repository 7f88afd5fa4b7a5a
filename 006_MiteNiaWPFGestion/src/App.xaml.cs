/*
 * Starts the application: it routes unhandled UI-thread exceptions to the log and marks them
 * handled, sets French (France) as the default thread culture, and, when the
 * CreateDatabaseIfNotExiste setting is true, creates the database and updates its schema, logging
 * any failure so startup carries on.
 */
using MiteNia.Common.Log;
using MiteNia.Common.Configuration;
using System;
using System.Windows;
using System.Windows.Threading;
using System.Globalization;

namespace MiteNia.WPF.Gestion
{
    /// <summary>
    /// Logique d'interaction pour App.xaml
    /// </summary>
    public partial class App : Application
    {
        public App()
        {
            this.DispatcherUnhandledException += App_DispatcherUnhandledException;
            CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("fr-FR");
            try
            {
                bool createDatabaseIfNotExiste = SMConfigurationManager.GetAppSettingsToBool("CreateDatabaseIfNotExiste", false);
                if (createDatabaseIfNotExiste == true)
                {
                    AppContext.Current.CreateDatabaseIfNotExiste();
                    // Runs after creation; if creation throws, the schema update is skipped and
                    // the error is only logged.
                    AppContext.Current.UpdateDatabaseSchema();
                }
            }
            catch (Exception ex)
            {
                Logger.TraceLog(Constant.CurrrentProjet, ex);
            }
            
        }

        void App_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            e.Handled = true;
            Logger.TraceLog(Constant.CurrrentProjet, e?.Exception);
        }
    }
}
