/*
 * Plain data carriers describing one outgoing mail and the SMTP account that MailHelper sends it
 * through.
 */
using System.Collections.Generic;

namespace MiteNia.Common.Mailing
{
  public class MiteNiaMail
  { 
    public SMEmail From { get; set; }
    public SMEmail To { get; set; }
    /// <summary>
    /// Null means no copies; Send adds each entry as a CC address.
    /// </summary>
    public List<SMEmail> CC { get; set; }
    public string Body { get; set; }
    public string Subject { get; set; }
    public bool IsBodyHtml { get; set; }
    public SmtpInfos SmtpInfos { get; set; }
    /// <summary>
    /// Paths of the files sent with the mail.
    /// </summary>
    public List<string> Attachements { get; set; }
  }

  public class SmtpInfos
  {
    public string Host { get; set; }
    /// <summary>
    /// Zero or less makes MailHelper.Send use port 587.
    /// </summary>
    public int Port { get; set; }
    /// <summary>
    /// SSL is on unless a caller turns it off.
    /// </summary>
    public bool EnableSsl { get; set; } = true;
    public SMCredential Credentials { get; set; }
    /// <summary>
    /// Sender address used when a mail names none.
    /// </summary>
    public string DefaultFrom { get; set; }
  }

  public class SMEmail
  {
    public string Name { get; set; }
    public string Adresse { get; set; }
  }

  public class SMCredential
  {
    public string Email { get; set; }
    /// <summary>
    /// XmlSerializer skips this property, so settings saved with Utility.Serialize carry no
    /// password.
    /// </summary>
    [System.Xml.Serialization.XmlIgnore]
    public string Password { get; set; }
  }
}
