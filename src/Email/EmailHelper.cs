using System.Net;
using System.Net.Mail;
using LORRIRIA.Properties;

namespace LORRIRIA.Email
{
    /// <summary>
    /// Sends e-mail through the SMTP server named in the program's settings.
    /// </summary>
    public static class EmailHelper
    {
        public static void Send(string to, string subject, string body, bool isHtml)
        {
            var smtp = Settings.Default;
            using (var message = new MailMessage(smtp.MailFrom, to, subject, body) { IsBodyHtml = isHtml })
            using (var client = new SmtpClient(smtp.SMTPName, smtp.SMTPPort) { EnableSsl = smtp.SMTPSecurity })
            {
                // A server that takes mail without logging in has no user name set.
                if (!string.IsNullOrEmpty(smtp.SMTPUsername))
                    client.Credentials = new NetworkCredential(smtp.SMTPUsername, smtp.SMTPPassword);
                client.Send(message);
            }
        }
    }
}
