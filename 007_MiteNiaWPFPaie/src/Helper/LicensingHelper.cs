/*
 * Checks the payroll license and maps the outcome to a LicenseError. CheckLicense activates with a
 * user-entered email and serial through a web service. CheckLicenseValidation re-validates the
 * license stored in the registry, refreshing it from the service when that answers. Both parse the
 * license text and run a chain of customer email, expiry date and signature against the returned
 * public key, then test the machine UUID and feature flags. The registry helpers share the static
 * Registry.RegistryGlobalPath, so each sets it before reading or writing.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using Newtonsoft.Json;
using Portable.Licensing;
using Portable.Licensing.Validation;
using MiteNia.Common.Log;
using MiteNia.Common.Util;

namespace MiteNia.WPF.Paie.Helper
{
    internal static class LicensingHelper
    {
        /// <summary>
        /// If the service call fails, the stored copy is validated as it is, so the check still
        /// runs offline. This method always ends with None, UUID, Disabled, Expired or UnValid,
        /// never Connection.
        /// </summary>
        public static LicenseError CheckLicenseValidation()
        {
            var result = LicenseError.Connection;
            var message = GetLicenseMessageUsingRegistry();
            if (message == null || message.License == null)
                return LicenseError.UnValid;

            var license = GetLicense(message.License);

            if (license == null)
                return LicenseError.UnValid;
            LicenseMessage webServiceMessage = null;

            // The serial is the one CheckLicense saved after a successful activation.
            webServiceMessage = GetLicenseMessageUsingWebService(license.Customer.Email, GetSerialFromRegistry());

            if (webServiceMessage != null)
            {
                message = webServiceMessage;
                license = GetLicense(message.License);
                SaveLicenseMessageToRegistry(message);
            }

            var failures = license.Validate()
                .IsLicensedTo(license.Customer.Email)
                .And()
                .ExpirationDate().And().Signature(message.PUKey).AssertValidLicense();
            var validationFailures = failures.ToArray();
            if (!validationFailures.Any())
            {
                result = LicenseError.None;
                // The Disabled test runs last, so a disabled license, or one without the HasPaye
                // feature, reports Disabled even when its UUID also differs.
                if (!license.GetUUID().Equals(Utility.GetUUIDV2())) result = LicenseError.UUID;
                if (!license.IsEnabled() || !license.HasPaye())
                    result = LicenseError.Disabled;
            }
            else
                result = GetError(validationFailures.FirstOrDefault());

            return result;
        }

        internal static string GetErrorMessage(LicenseError error)
        {
            switch (error)
            {
                case LicenseError.Connection:
                    return "Veuillez vérifier votre connexion réseau et réessayer.";
                case LicenseError.UnValid:
                    return "La clé de d'activation n'est pas valide pour ce compte ! S'il vous plaît entrer une clé de produit valide!";
                case LicenseError.UUID:
                    return "La clé d'activiation est déjà installé sur un autre ordinateur";
                case LicenseError.Expired:
                    return "La clé d'activation est experée , contacter l'équipe mitenia pour en savoir plus";
                case LicenseError.Disabled:
                    return "La clé d'activation est désactivé, contacter l'équipe mitenia pour en savoir plus";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Unlike CheckLicenseValidation, this does not require HasPaye. It saves the message and
        /// serial whenever the chain passes, even when the result is UUID or Disabled.
        /// </summary>
        public static LicenseError CheckLicense(string email, string serial)
        {
            var result = LicenseError.Connection;
            var message = GetLicenseMessageUsingWebService(email, serial);
            if (message == null)
                return LicenseError.Connection;

            if (string.IsNullOrEmpty(message.PUKey) || string.IsNullOrEmpty(message.License))
                return LicenseError.UnValid;

            var license = GetLicense(message.License);

            if (license == null)
                return LicenseError.UnValid;

            var failures = license.Validate()
                .IsLicensedTo(email)
                .And()
                .ExpirationDate().And().Signature(message.PUKey).AssertValidLicense();
            var validationFailures = failures.ToArray();
            if (!validationFailures.Any())
            {
                result = LicenseError.None;
                if (!license.GetUUID().Equals(Utility.GetUUIDV2())) result = LicenseError.UUID;
                if (!license.IsEnabled())
                    result = LicenseError.Disabled;
                SaveLicenseMessageToRegistry(message);
                SaveSerialToRegistry(serial);
            }
            else
                result = GetError(validationFailures.FirstOrDefault());
            return result;
        }

        public static LicenseError GetError(IValidationFailure failure)
        {
            // Classifies by message text: a failure containing "expired" maps to Expired, and
            // every other failure, the wrong-file message from IsLicensedTo included, maps to
            // UnValid.
            if (failure.Message.Contains("expired"))
                return LicenseError.Expired;
            if (failure.Message.Contains("wrong license file"))
                return LicenseError.UnValid;
            return LicenseError.UnValid;
        }


        /// <summary>
        /// Only parses the text; checking it is left to the validation chain.
        /// </summary>
        public static License GetLicense(string str)
        {
            License license;
            using (TextReader reader = new StringReader(str))
            {
                license = License.Load(reader);
            }
            return license;
        }

        public static LicenseMessage GetLicenseMessageUsingRegistry()
        {
            Registry.RegistryGlobalPath = "Software\\MiteNia\\G-Suite";
            var Key = new LicenseMessage();
            Key.PUKey = Registry.GetValue<string>("PUKey");
            // The value names "PUKey" and "Licence" must match those written by
            // SaveLicenseMessageToRegistry.
            Key.License = Registry.GetValue<string>("Licence");
            return Key;
        }


        public static void SaveLicenseMessageToRegistry(LicenseMessage message)
        {
            Registry.RegistryGlobalPath = "Software\\MiteNia\\G-Suite";
            Registry.SetValue("PUKey", message.PUKey);
            Registry.SetValue("Licence", message.License);
        }

        public static string GetSerialFromRegistry()
        {
            Registry.RegistryGlobalPath = "Software\\MiteNia\\G-Suite";
            return Registry.GetValue<string>("Serial");
        }

        /// <summary>
        /// Stores its argument under "Serial"; CheckLicense passes the serial here.
        /// </summary>
        public static void SaveSerialToRegistry(string email)
        {
            Registry.RegistryGlobalPath = "Software\\MiteNia\\G-Suite";
            Registry.SetValue("Serial", email);
        }

        /// <summary>
        /// Sends the email, serial and this machine's UUID as query values of a GET request and
        /// deserializes the JSON reply. Any exception is logged and gives null, which CheckLicense
        /// reports as Connection and CheckLicenseValidation meets by keeping the stored license.
        /// </summary>
        public static LicenseMessage GetLicenseMessageUsingWebService(string email, string serial)
        {
            LicenseMessage message = null;
            try
            {
                var webClient = new WebClient();
                webClient.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
                string http_response;
                http_response = webClient.DownloadString(string.Format(Constant.SmartBaseUrl + "/Payrolls/checkkey?Email={0}&Key={1}&UUID={2}", email, serial, Utility.GetUUIDV2()));
                message = JsonConvert.DeserializeObject<LicenseMessage>(http_response);
            }
            catch (Exception ex)
            {
                ex.TraceLog(LProjectEnum.PAIE_WPF);
            }

            return message;
        }
        public static bool IsEnabled(this License license)
        {
            // Convert.ToBoolean turns a missing (null) feature into false and throws
            // FormatException for text other than true or false.
            return Convert.ToBoolean(license.ProductFeatures.Get("Enabled"));
        }
        public static bool HasPaye(this License license)
        {
            return Convert.ToBoolean(license.ProductFeatures.Get("HasPaye"));
        }
        public static string GetUUID(this License license)
        {
            return license.ProductFeatures.Get("UUID");
        }

        /// <summary>
        /// Adds an email match to the chain; its failure text contains "wrong license file", which
        /// GetError maps to UnValid.
        /// </summary>
        public static IValidationChain IsLicensedTo(this IStartValidationChain validationChain, string email)
        {
            return validationChain.AssertThat(license => license.Customer.Email.Equals(email), new GeneralValidationFailure()
            {
                Message = "Dear customer, you got the wrong license file!",
                HowToResolve = "Please call our support team!"
            });
        }

    }
}
