using System;
using System.Net.Mail;
using JalvaTec.REINF.Monitoramento.Infra.Structs;

namespace JalvaTec.REINF.Monitoramento.Infra.mail
{
    public static class Mail
    {
        /// <summary>
        /// Sends through SmtpClient; server, sender and delivery method come from system.net/mailSettings.
        /// </summary>
        public static Try<Exception, bool> Send(string to, string subject, string body)
        {
            try
            {
                using (var client = new SmtpClient())
                using (var message = new MailMessage { Subject = subject, Body = body })
                {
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
