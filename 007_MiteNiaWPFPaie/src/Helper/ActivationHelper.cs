/*
 * Enforces a 15-day trial: when Registry.CheckfirstDate() is true it stores today's short date
 * under "install" and shows a trial notice; on other runs it parses that stored date back with
 * Convert.ToDateTime and compares it with today.
 */
using static MiteNia.Common.Util.Utility;
using MiteNia.Common.Util;
using System;
using System.Security.Cryptography.X509Certificates;

namespace MiteNia.WPF.Paie.Helper
{
    internal static class ActivationHelper
    {
        public static bool Check()
        {
            Registry.RegistryGlobalPath = "Software\\MiteNia\\G-Suite";
            if (Registry.CheckfirstDate())
            {
                Registry.SetValue("install", DateTime.Now.ToShortDateString());
                Utility.AlerteSuccess("Attentions, Vous utilisez une version d'essai valide pour 15 jours", false);
                return true;
            }
            var InstallDate = Convert.ToDateTime(Registry.GetValue<string>("install"));
            double DaysUse = (DateTime.Today - InstallDate).TotalDays;
            // More than 15 days ends the trial: installed on the 1st, the 16th (15 days) still
            // passes, while the 17th (16 days) shows an error and returns false.
            if (DaysUse > 15)
            {
                Utility.AlerteError("la version d'évaluation de ce logiciel est expirée, contacter notre service commerciale pour une version compléte", false);
                return false;
            }
            return true;
        }
    }
}
