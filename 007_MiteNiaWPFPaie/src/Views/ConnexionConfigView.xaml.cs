/*
 * Window for choosing between a local and a network connection, with the server address and
 * database server name read from and saved through AppHelper. Settings are loaded and button
 * handlers are wired once the content has rendered. Testing and saving point the service client at
 * the typed address through AppContext.ConfigService, then await Bing to check that the server
 * answers. Discovery searches over UDP for the payroll service and fills in the host it finds.
 * Closing the window calls ConfigService with a null address.
 */
using System;
using System.Linq;
using System.ServiceModel.Discovery;
using System.Windows;
using MiteNia.Common.Log;
using MiteNia.Common.Util;
using MiteNia.WPF.Paie.Helper;

namespace MiteNia.WPF.Paie.Views
{
    /// <summary>
    /// Interaction logic for ConnexionConfigView.xaml
    /// </summary>
    public partial class ConnexionConfigView : Window
    {
        public ConnexionConfigView()
        {
            InitializeComponent();
            // Loading the settings and wiring the buttons are deferred to ContentRendered, so they
            // happen after the window is first displayed.
            this.ContentRendered += ConnexionConfigView_ContentRendered;
        }
        
        private void ConnexionConfigView_ContentRendered(object sender, EventArgs e)
        {
            tgNewtork.IsChecked = AppHelper.IsNetwork();
            txtAddress.Text = AppHelper.GetNetworkAddress();
            txtDbServer.Text = AppHelper.GetDbServer();
            btnDiscovery.Click += BtnDiscovery_Click;
            btnTestConnexion.Click += BtnTestConnexion_Click;
            btnSave.Click += BtnSave_Click;
            this.Closing += ConnexionConfigView_Closing;
        }

        private void ConnexionConfigView_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // This runs on every close, including the Close at the end of a successful save, so
            // ConfigService always receives null last.
            AppContext.ConfigService(null);
        }

        private async void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The address is required only in network mode; an empty address is accepted when
                // the toggle is off.
                if (String.IsNullOrEmpty(txtAddress.Text) && tgNewtork.IsChecked == true)
                {
                    Utility.AlerteWarnings("L'adresse de serveur est obligatoire pour le type connexion réseau");
                    return;
                }
                if (tgNewtork.IsChecked == true)
                {
                    AppContext.ConfigService(txtAddress.Text);
                    // Bing is awaited so that if the server cannot be reached the exception goes
                    // to the catch and none of the settings below are saved.
                    var machineName = await AppContext.Current.Bing();
                }
                // All three values are written together, so the address and database server are
                // stored even in local mode.
                AppHelper.SetNetwork(tgNewtork.IsChecked == true);
                AppHelper.SetNetworkAddress(txtAddress.Text);
                AppHelper.SetDbServer(txtDbServer.Text);
                this.Close();
            }
            catch (Exception ex)
            {
                Logger.TraceLog(MiteNia.Common.Log.LProjectEnum.PAIE_WPF, ex);
            }
        }

        private async void BtnTestConnexion_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (String.IsNullOrEmpty(txtAddress.Text) && tgNewtork.IsChecked == true)
                {
                    Utility.AlerteWarnings("L'adresse de serveur est obligatoire pour le type connexion réseau");
                    return;
                }
                // Unlike save, the test configures the service with the typed address even when
                // the toggle is off, and it persists nothing.
                AppContext.ConfigService(txtAddress.Text);
                var machineName = await AppContext.Current.Bing();
                Utility.AlerteSuccess("Félicitations vous avez réussi à vous connecter au serveur : " + machineName);
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_WPF, ex);
                Utility.AlerteWarnings("Impossible d'accèder à ce serveur essayer avec une autre adresse svp !!!");
            }
        }

        private void BtnDiscovery_Click(object sender, RoutedEventArgs e)
        {
            // The indicator is hidden in the FindCompleted handler rather than here, because
            // FindAsync returns before the search finishes.
            brLoading.Visibility = Visibility.Visible;
            try
            {
                DiscoveryClient discoveryClient = new DiscoveryClient(new UdpDiscoveryEndpoint());
                discoveryClient.FindCompleted += (s, ee) =>
                    {
                        // The address is filled only after a successful, uncancelled search that
                        // returned endpoints. In every case the indicator is hidden and the client
                        // closed.
                        if (ee.Error == null && !ee.Cancelled && ee.Result != null && ee.Result.Endpoints != null)
                        {
                            var endPts = ee.Result.Endpoints;
                            if (endPts != null && endPts.Any())
                            {
                                // When several endpoints answer, the first one is taken and only
                                // its host is kept, without port or path.
                                var ept = endPts.FirstOrDefault();
                                txtAddress.Text = ept.Address.Uri.Host;
                            }
                        }
                        brLoading.Visibility = Visibility.Collapsed;
                        discoveryClient.Close();
                    };
                discoveryClient.FindAsync(new FindCriteria(typeof(MiteNia.Paie.Service.Interface.IMiteNiaPaieService)));
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_WPF, ex);
                Utility.AlerteWarnings("Impossible de détécter le serveur");
            }
        }
    }
}
