using System;
using System.Configuration;
using System.Net.Configuration;
using System.Net.Mail;
using JalvaTec.REINF.Monitoramento.Infra.Structs;

namespace JalvaTec.REINF.Monitoramento.Infra.mail
{
    public static class Mail
    {
        /// <summary>
        /// Sends an HTML mail through SmtpClient; server, sender and delivery method come from system.net/mailSettings.
        /// </summary>
        public static Try<Exception, bool> Send(string to, string subject, string body)
        {
            try
            {
                using (var client = new SmtpClient())
                using (var message = new MailMessage { Subject = subject, Body = body, IsBodyHtml = true })
                {
                    // Mono's SmtpClient reads host and sender from the settings but not the delivery method.
                    var settings = (SmtpSection)ConfigurationManager.GetSection("system.net/mailSettings/smtp");
                    if (settings?.DeliveryMethod == SmtpDeliveryMethod.SpecifiedPickupDirectory)
                    {
                        client.DeliveryMethod = settings.DeliveryMethod;
                        client.PickupDirectoryLocation = settings.SpecifiedPickupDirectory.PickupDirectoryLocation;
                    }
                    message.To.Add(to);
                    client.Send(message);
                }
                return true;
            }
            catch (Exception ex)
            {
                return ex;
            }
        }
    }
}
