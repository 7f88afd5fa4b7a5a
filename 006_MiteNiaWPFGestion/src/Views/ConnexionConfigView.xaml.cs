/*
 * Settings window for how the program reaches its service: either a network connection to a server
 * address or a non-network mode. It loads the saved mode and address from AppHelper once content
 * has rendered. The Discovery button can fill in the address by a UDP search, Test tries a
 * connection and reports the outcome, and Save checks the connection before storing the settings.
 * Test and Save configure the service through AppContext.ConfigService and call
 * AppContext.Current.Bing. Closing the window calls ConfigService with null.
 */
using MiteNia.Common.Log;
using MiteNia.Common.Util;
using MiteNia.Gestion.Service.Interface;
using MiteNia.WPF.Gestion.Helper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel.Discovery;
using System.Windows;
using System.Windows.Controls;

namespace MiteNia.WPF.Gestion.Views
{
    /// <summary>
    /// Logique d'interaction pour ConnexionConfigView.xaml
    /// </summary>
    public partial class ConnexionConfigView : Window
    {
        public ConnexionConfigView()
        {
            InitializeComponent();
            // Saved values and button handlers are set up only after the first render, so the
            // buttons do nothing until then.
            ContentRendered += ConnexionConfigView_ContentRendered;
        }

        private void ConnexionConfigView_ContentRendered(object sender, EventArgs e)
        {
           // IsNetwork fills the toggle, and the stored address fills the text box even when
           // network mode is off.
           tgNewtork.IsChecked = AppHelper.IsNetwork();
           txtAddress.Text = AppHelper.GetNetworkAddress();

            btnDiscovery.Click += BtnDiscovery_Click;
            btnTestConnexion.Click += BtnTestConnexion_Click;
            btnSave.Click += BtnSave_Click;
            Closing += ConnexionConfigView_Closing;
        }

        private void ConnexionConfigView_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // This runs on every close, including the Close at the end of a successful save, so
            // the service set up for a test or a save does not outlive the window.
            AppContext.ConfigService(null);
        }

        private async void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                brLoading.Visibility = Visibility.Visible;

                // IsChecked is a nullable bool, so "== true" treats an unset toggle as off. An
                // empty address is refused only in network mode.
                if (string.IsNullOrEmpty(txtAddress.Text) && tgNewtork.IsChecked == true)
                {
                    Utility.AlerteWarnings("L'adresse de serveur est obligatoire pour le type connexion réseau");
                    brLoading.Visibility = Visibility.Collapsed;
                    return;
                }

                // In network mode the address must answer Bing before anything is saved. If Bing
                // throws, the catch only logs the error, and the settings are not stored and the
                // window stays open.
                if (tgNewtork.IsChecked == true)
                {
                    AppContext.ConfigService(txtAddress.Text);
                    await AppContext.Current.Bing();
                }

                // GetValueOrDefault stores an unset toggle as false. The address text is saved in
                // both modes.
                AppHelper.SetNetwork(tgNewtork.IsChecked.GetValueOrDefault());
                AppHelper.SetNetworkAddress(txtAddress.Text);
                Close();
            }
            catch (Exception ex)
            {
                Logger.TraceLog(MiteNia.Common.Log.LProjectEnum.GESTION_WPF, ex);
            }

            // The overlay is hidden after a failed save. After a successful save the window has
            // already closed.
            brLoading.Visibility = Visibility.Collapsed;
        }

        private async void BtnTestConnexion_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                brLoading.Visibility = Visibility.Visible;

                if (string.IsNullOrEmpty(txtAddress.Text)  && tgNewtork.IsChecked == true)
                {
                    Utility.AlerteWarnings("L'adresse de serveur est obligatoire pour le type connexion réseau");
                    brLoading.Visibility = Visibility.Collapsed;
                    return;
                }

                // Unlike Save, this configures the service with the address text whether or not
                // the toggle is on. The settings are not stored.
                AppContext.ConfigService(txtAddress.Text);
                // The awaited Bing result is appended to the success message. If it throws, the
                // catch shows the failure warning instead.
                Utility.AlerteSuccess("Félicitations vous avez réussi à vous connecter au serveur : " + (await AppContext.Current.Bing()));
            }
            catch (Exception ex)
            {
                Logger.TraceLog(MiteNia.Common.Log.LProjectEnum.GESTION_WPF, ex);
                Utility.AlerteWarnings("Impossible d'accèder à ce serveur essayer avec une autre adresse svp !!!");
            }

            brLoading.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Searches the local network over UDP for a service implementing IMiteNiaGestionService
        /// and puts the first host found in the address box.
        /// </summary>
        private void BtnDiscovery_Click(object sender, RoutedEventArgs e)
        {
            brLoading.Visibility = Visibility.Visible;

            try
            {
                var discoveryClient = new DiscoveryClient(new UdpDiscoveryEndpoint());

            
                // The completion handler takes the host of the first endpoint found, so with
                // several servers answering, the others are ignored. Errors, cancellation or no
                // results leave the address unchanged, and no alert is shown for them.
                discoveryClient.FindCompleted += (s, ee) =>
                {
                    if (ee.Error == null && !ee.Cancelled && ee.Result != null && ee.Result.Endpoints != null)
                    {
                        var endpoints = ee.Result.Endpoints;
                        if (endpoints != null && endpoints.Any())
                        {
                            var endpoint = endpoints.FirstOrDefault();
                            txtAddress.Text = endpoint.Address.Uri.Host;
                        }
                    }

                    // The overlay is hidden and the client closed whether or not a server was
                    // found.
                    brLoading.Visibility = Visibility.Collapsed;
                    discoveryClient.Close();
                };

                discoveryClient.FindAsync(new FindCriteria(typeof(IMiteNiaGestionService)));
            }
            catch(Exception ex)
            {
                // This catch sees only exceptions thrown while creating the client or starting
                // FindAsync. Errors during the search come through ee.Error.
                Logger.TraceLog(MiteNia.Common.Log.LProjectEnum.GESTION_WPF, ex);
                Utility.AlerteWarnings("Impossible de détécter le serveur");
            }
        }
    }
}
