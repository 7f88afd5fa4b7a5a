using System;
using System.Linq;
using System.Threading.Tasks;
using System.Net.Mail;
using System.Net;

namespace MiteNia.Common.Mailing
{
    using Exception = System.Exception;

  public static class  MailHelper
    {
    /// <summary>
    /// Returns false when no SMTP settings are given or when sending fails; errors are swallowed.
    /// From and To must be set or this throws.
    /// </summary>
    public static async Task< bool> Send(MiteNiaMail mail)
    {
      var from = new MailAddress(mail.From.Adresse, mail.From.Name);
      var to = new MailAddress(mail.To.Adresse, mail.To.Name);

      string body = mail.Body;

      if (mail.SmtpInfos != null)
        {
        // Port and SSL are taken from the Port and EnableSsl values of SmtpInfos; an unset port
        // falls back to 587.
        var smtp = new SmtpClient
        {
          Host = mail.SmtpInfos.Host,
          Port = mail.SmtpInfos.Port > 0 ? mail.SmtpInfos.Port : 587,
          EnableSsl = mail.SmtpInfos.EnableSsl,
          DeliveryMethod = SmtpDeliveryMethod.Network,
          UseDefaultCredentials = false,
          Credentials = new NetworkCredential(mail.SmtpInfos.Credentials.Email, mail.SmtpInfos.Credentials.Password)
        };

        // The single To address, with the CC list as copies.
        var message = new MailMessage(from, to)
        {
          Subject = mail.Subject,
          Body = mail.Body,
          IsBodyHtml= mail.IsBodyHtml
        };
        mail.CC?.ForEach(cc => message.CC.Add(new MailAddress(cc.Adresse, cc.Name)));
        mail.Attachements?.ForEach(file => message.Attachments.Add(new Attachment(file)));

        try
        {
          await smtp.SendMailAsync(message);

          return true;
        }
        catch (Exception)
        {
          return false;
        }
      }

      return false;
    }

    /// <summary>
    /// Sends from SmtpInfos.DefaultFrom when the mail names no sender; false without SMTP settings.
    /// </summary>
    public static Task<bool> SendMailTo(MiteNiaMail mail)
    {
      if (mail.SmtpInfos == null)
        return Task.FromResult(false);
      mail.From = mail.From ?? new SMEmail() { Adresse = mail.SmtpInfos.DefaultFrom };
      return Send(mail);
    }
  }
}
