/*
 * Checks a Portable.Licensing license either from values stored in the registry at startup, or
 * from the web service after the user enters an email and serial. Both paths parse the license
 * text, validate it against the customer email, the expiration date and the public key's
 * signature, then compare the UUID feature with this machine's UUID and read the Enabled flag.
 * Successful checks write the license and key, and the serial when one is entered, under one
 * registry path. They also set the sales, purchases and stock flags on AppContext.Module. The
 * resulting LicenseError is turned into a French user message by GetErrorMessage.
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
using Registry = MiteNia.Common.Util.Registry;

namespace MiteNia.WPF.Gestion.Helper
{
    internal static class LicensingHelper
    {
        public static LicenseError CheckLicenseValidation()
        {
            LicenseError error;
            var message = GetLicenseMessageUsingRegistry();
            // Nothing stored in the registry, which happens before the first activation, counts as
            // invalid rather than as a connection error.
            if (message == null || message.License == null)
                error = LicenseError.UnValid;

            else
            {
                var license = GetLicense(message.License);
                if (license == null)
                    error = LicenseError.UnValid;

                else
                {
                    // Re-queries the server with the stored license's email and the stored serial.
                    // A null reply, which includes any network or parse failure, keeps the
                    // registry copy, so validation can still run offline.
                    LicenseMessage messageWebService = GetLicenseMessageUsingWebService(license.Customer.Email, GetSerialFromRegistry());
                    if (messageWebService != null)
                    {
                        message = messageWebService;
                        license = GetLicense(message.License);
                        // The server copy is written to the registry before validation runs, so it
                        // replaces the stored values whatever the outcome.
                        SaveLicenseMessageToRegistry(message);
                    }
         

                    var validationResults = license.Validate()
                        .IsLicensedTo(license.Customer.Email)
                        .And()
                        .ExpirationDate()
                        .And()
                        .Signature(message.PUKey)
                        .AssertValidLicense();

                    // Materialises the validation results once so Any and FirstOrDefault don't run
                    // the validation chain twice. The cast avoids a copy when the result is
                    // already an array.
                    var failures = validationResults as IValidationFailure[] ?? validationResults.ToArray();
                    if (!failures.Any())
                    {
                        error = LicenseError.None;
                        // The Disabled check runs after the UUID check, so a license that is both
                        // disabled and bound to another machine reports Disabled.
                        if (!license.GetUUID().Equals(Utility.GetUUIDV2())) error = LicenseError.UUID;
                        if (!license.IsEnabled()) error = LicenseError.Disabled;
                        // Module flags are applied whenever validation passes, even when the error
                        // was then set to UUID or Disabled.
                        Update_module_infos(license);
                    }
                    else
                        error = GetError(failures.FirstOrDefault());
                }
            }

            return error;
        }

        private static void Update_module_infos(License license)
        {
            AppContext.Module.HasSales = license.HasSales();
            AppContext.Module.HasPurchases = license.HasPurchases();
            AppContext.Module.HasStock = license.HasStock();
        }

        /// <summary>
        /// None and any value without a case return an empty string.
        /// </summary>
        internal static string GetErrorMessage(LicenseError error)
        {
            switch (error)
            {
                case LicenseError.Connection:
                    return "Veuillez vérifier votre connexion réseau et réessayer.";
                case LicenseError.UnValid:
                    return
                        "La clé d'activation n'est pas valide pour ce compte ! S'il vous plaît entrer une clé de produit valide!";
                case LicenseError.UUID:
                    return "La clé d'activiation est déjà installé sur un autre ordinateur";
                case LicenseError.Expired:
                    return "La clé d'activation est experée, contacter l'équipe mitenia pour en savoir plus";
                case LicenseError.Disabled:
                    return "La clé d'activation est désactivée, contacter l'équipe mitenia pour en savoir plus";
                default:
                    return string.Empty;
            }
        }
        public static LicenseError CheckLicense(string email, string serial)
        {
            Logger.TraceLog(LProjectEnum.GESTION_WPF, "Start checkin licence");
            LicenseError error;
            var message = GetLicenseMessageUsingWebService(email, serial);
            if (message != null) Logger.TraceLog(LProjectEnum.GESTION_WPF, "Getting message from server : " + message.License);
            // A null message here always means the web call failed, so it maps to Connection
            // instead of UnValid.
            if (message == null)
                error = LicenseError.Connection;

            else if (string.IsNullOrEmpty(message.PUKey) || string.IsNullOrEmpty(message.License))
                error = LicenseError.UnValid;

            else
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, "Checking signature");
                var license = GetLicense(message.License);
                if (license == null)
                {
                    error = LicenseError.UnValid;
                    Logger.TraceLog(LProjectEnum.GESTION_WPF, "Unvalide Licence");
                }
                else
                {
                    var validationResults = license.Validate()
                        .IsLicensedTo(email)
                        .And()
                        .ExpirationDate()
                        .And()
                        .Signature(message.PUKey)
                        .AssertValidLicense();
                    var failures = validationResults as IValidationFailure[] ?? validationResults.ToArray();
                    Logger.TraceLog(LProjectEnum.GESTION_WPF, "Get Validation Erros");
                    if (!failures.Any())
                    {
                        error = LicenseError.None;
                        Logger.TraceLog(LProjectEnum.GESTION_WPF, "Checking UUID");
                        if (!license.GetUUID().Equals(Utility.GetUUIDV2())) error = LicenseError.UUID;
                        Logger.TraceLog(LProjectEnum.GESTION_WPF, "Checking Is Enabled");
                        if (!license.IsEnabled()) error = LicenseError.Disabled;
                        Logger.TraceLog(LProjectEnum.GESTION_WPF, "Save infos to Register");
                        // The message and serial are stored only when the validation chain passes,
                        // including when UUID or Disabled was set just above. On later startups,
                        // CheckLicenseValidation reads them back.
                        SaveLicenseMessageToRegistry(message);
                        SaveSerialToRegistry(serial);
                        
                    }
                    else
                        error = GetError(failures.FirstOrDefault());
                }
            }
            Logger.TraceLog(LProjectEnum.GESTION_WPF, "Checking done with error :" + error);
            return error;
        }

        /// <summary>
        /// Callers pass only the first failure of a non-empty list, so failure is never null here.
        /// Every message except one containing "expired" maps to UnValid, including the "wrong
        /// license file" message raised by IsLicensedTo.
        /// </summary>
        public static LicenseError GetError(IValidationFailure failure)
        {
            if (failure.Message.Contains("expired")) return LicenseError.Expired;
            if (failure.Message.Contains("wrong license file")) return LicenseError.UnValid;
            return LicenseError.UnValid;
        }
        public static License GetLicense(string str)
        {
            License license;
            using (TextReader reader = new StringReader(str))
            {
                // Parses the license text into a License object; the signature is not checked at
                // this point but later, in the validation chain.
                license = License.Load(reader);
            }
            return license;
        }

        public static LicenseMessage GetLicenseMessageUsingRegistry()
        {
            // The registry path is shared static state, so every accessor here sets it again
            // before reading or writing.
            Registry.RegistryGlobalPath = "Software\\MiteNia\\G-Suite";
            return new LicenseMessage
            {
                PUKey = Registry.GetValue<string>("PUKey"),
                License = Registry.GetValue<string>("Licence"),
            };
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
        /// Stores whatever value is passed under "Serial"; CheckLicense passes the serial here.
        /// </summary>
        public static void SaveSerialToRegistry(string email)
        {
            Registry.RegistryGlobalPath = "Software\\MiteNia\\G-Suite";
            Registry.SetValue("Serial", email);
        }
        public static LicenseMessage GetLicenseMessageUsingWebService(string email, string serial)
        {
            LicenseMessage licenseMessage = null;
            try
            {
                
                var request = new WebClient();
                request.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
                // A GET request that sends the email, the serial and this machine's UUID, so the
                // server sees which computer is activating.
                var versionFormJson = request.DownloadString(string.Format(Constant.SmartBaseUrl + "/Payrolls/checkkey?Email={0}&Key={1}&UUID={2}", email,serial,Utility.GetUUIDV2()));
                licenseMessage = JsonConvert.DeserializeObject<LicenseMessage>(versionFormJson);
            }
            catch (Exception e)
            {
                // Any exception, whether network, HTTP or JSON, is logged and swallowed, so
                // callers see only a null result.
                Logger.TraceLog(LProjectEnum.GESTION_WPF, e);
            }

            return licenseMessage;
        }

        public static bool IsEnabled(this License license)
        {
            // A missing feature gives null, which Convert.ToBoolean turns into false. Text other
            // than True or False, in any letter case, throws FormatException. The same holds for
            // the three module flags below.
            return Convert.ToBoolean(license.ProductFeatures.Get("Enabled"));
        }
        public static bool HasSales(this License license)
        {
            return Convert.ToBoolean(license.ProductFeatures.Get("HasManageSales"));
        }
        public static bool HasPurchases(this License license)
        {
            return Convert.ToBoolean(license.ProductFeatures.Get("HasManagePurchases"));
        }
        public static bool HasStock(this License license)
        {
            return Convert.ToBoolean(license.ProductFeatures.Get("HasManageStock"));
        }

        public static string GetUUID(this License license)
        {
            return license.ProductFeatures.Get("UUID");
        }
        /// <summary>
        /// Custom chain step comparing the license email with the given email by exact,
        /// case-sensitive string equality. Its failure message contains the "wrong license file"
        /// text that GetError checks for.
        /// </summary>
        public static IValidationChain IsLicensedTo(this IStartValidationChain validationChain, string email)
        {
            return validationChain.AssertThat(
                license => license.Customer.Email.Equals(email),
                new GeneralValidationFailure
                {
                    Message = "Dear customer, you got the wrong license file!",
                    HowToResolve = "Please call our support team!"
                });
        }
    }
}
