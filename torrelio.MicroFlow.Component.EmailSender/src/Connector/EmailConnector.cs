/*
 * Wraps one SmtpClient, configured from EmailSenderVO at construction, and sends messages through
 * it synchronously.
 */
using torrelio.MicroFlow.Component.EmailSender.Model;
using System;
using System.Net;
using System.Net.Mail;

namespace torrelio.MicroFlow.Component.EmailSender.Connector
{
    public class EmailConnector
    {
        private SmtpClient clientEmail;

        public EmailConnector(EmailSenderVO config)
        {
            ConfigServer(config);
        }

        private void ConfigServer(EmailSenderVO config)
        {
            clientEmail = new SmtpClient();
            // Port, host, SSL flag and timeout all come from the Server element; SmtpClient reads
            // Timeout in milliseconds, so 100000 allows 100 seconds.
            clientEmail.Port = config.Server.Port;
            clientEmail.Host = config.Server.EmailServer;
            clientEmail.EnableSsl = config.Server.EnableSsl;
            clientEmail.Timeout = config.Server.TimeOut;
            clientEmail.Credentials = new NetworkCredential(config.SenderCredentials.User, config.SenderCredentials.Password);
        }


        public void SendMail(MailMessage mailMessage)
        {
            try
            {
                clientEmail.Send(mailMessage);
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
