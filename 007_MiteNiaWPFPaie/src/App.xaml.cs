/*
 * Sets up the application at startup. It first hooks unhandled UI-thread exceptions. Then, for a
 * non-network install, it creates the database when the setting asks for it and updates the
 * schema. Any failure is shown to the user and logged.
 */
using MiteNia.Common.Log;
using MiteNia.Common.Util;
using MiteNia.WPF.Paie.Helper;
using MiteNia.WPF.Paie.ViewModel;
using System;
using System.Windows;

namespace MiteNia.WPF.Paie
{
    /// <summary>
    /// Logique d'interaction pour App.xaml
    /// </summary>
    public partial class App : Application
    {
        public App()
        {
            this.DispatcherUnhandledException += App_DispatcherUnhandledException;

            try
            {
                // The database work runs only when AppHelper.IsNetwork() is false. A failure is
                // alerted and logged, but it does not stop the App from being built.
                if (!AppHelper.IsNetwork())
                {
                    if (Common.Configuration.SMConfigurationManager.GetAppSettingsToBool("CreateDatabaseIfNotExiste", false))
                        AppContext.Current.CreateDatabaseIfNotExiste();

                    AppContext.Current.UpdateDatabaseSchema();
                }
            }
            catch (Exception ex)
            {
                Utility.AlerteError(ex.Message, false);
                Logger.TraceLog(Constant.Project, ex);
            }
        }

        private void App_DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            // Marking the exception handled keeps the application running after it is logged.
            e.Handled = true;
            Logger.TraceLog(Constant.Project, e?.Exception);
        }
    }
}
