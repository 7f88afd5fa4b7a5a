/*
 * Builds and sends one payslip email: SendBulletin fills a MiteNiaMail with the recipient address,
 * a French subject and body naming the period and the current company, the given file as its only
 * attachment and SMTP settings read from JSON, then passes it to MailHelper.SendMailTo.
 */
using MiteNia.Common.Mailing;
using MiteNia.Common.Utilities;
using MiteNia.WPF.Paie.ViewModel;
using System;
using System.Collections.Generic;

namespace MiteNia.WPF.Paie.Helper
{
    static class DocumentEmailSender
    {
        internal static void SendBulletin(ReportViewerViewModel vm, string name, string emailAddr, string periode, string file, string smtpConfiguration)
        {
            // Nothing is sent when there is no view model or no address; name, periode and file
            // are not checked here.
            if (vm == null || string.IsNullOrEmpty(emailAddr))
                return;

            var mail = new MiteNiaMail()
            {
                SmtpInfos = string.IsNullOrEmpty(smtpConfiguration) ? null : JsonHelper.Deserialize<SmtpInfos>(smtpConfiguration),
                To = new SMEmail() { Adresse = emailAddr },
                Subject = $"Votre bulletin de paie - {periode}",
                Attachements = new List<string>() { file },

                Body = $@"
Bonjour {name},

Veuillez trouver ci-joint votre bulletin de paie pour le mois de {periode}. Nous vous invitons à le consulter attentivement et à nous signaler toute question ou anomalie.

Ce document est strictement confidentiel. Nous vous recommandons de le conserver dans un endroit sécurisé.

Pour toute question, n’hésitez pas à nous contacter.

Cordialement,
{AppContext.Current.Company?.Name}"
            };

            MailHelper.SendMailTo(mail);
        }
    }
}
