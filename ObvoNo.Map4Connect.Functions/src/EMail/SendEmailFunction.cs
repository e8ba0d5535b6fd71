/*
 * Sends an email over SMTP using a credentials object built by GetServerEmail. Execute writes
 * subject, body and the HTML flag onto that object, appends the recipients given as trailing
 * arguments, and calls Send, which builds a MailMessage and SmtpClient from the object and hands
 * delivery to a new thread. After Send returns, the appended recipients are taken back off so the
 * object can be reused, while subject and body stay set. Errors at any stage are swallowed, and
 * Execute returns false whether or not delivery succeeds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Threading;
using ObvoNo.Map4Connect.Helper.General;
using ObvoNo.Map4Connect.Interface.ValueObject.Email;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;

namespace ObvoNo.Map4Connect.Functions.Manipulations.EMail
{
    public class SendEmailFunction : FunctionMember
    {
        public override string Name
        {
            get { return "SendEmailFunction"; }
        }

        public override string Category
        {
            get { return "E-Mail Manipulations"; }
        }

        public override string OwnerName
        {
            get { return "ObvoNo - Map4Connect"; }
        }

        public override void MakeSignature()
        {
            // Recipients are declared as one trailing parameter, but Execute treats every argument
            // from the fifth on as a separate recipient.
            SignatureFunction sigEnviarEMail
                = new SignatureFunction
                      {
                          Description = "Sends the specified message to an SMTP server for delivery",
                          ReturnDescription = "Always returns NULL",
                          ReturnType = TypeEnum.Null
                      };
            sigEnviarEMail.AddParameter(new RuleParameterFunctionVO
                                            {
                                                Name = "ServerEmail",
                                                Description = "Server Email returned from 'GetServerEmail' method",
                                                Type = TypeEnum.String
                                            });
            sigEnviarEMail.AddParameter(new RuleParameterFunctionVO
                                            {
                                                Name = "Subject",
                                                Description = "Subject to use in email",
                                                Type = TypeEnum.String
                                            });
            sigEnviarEMail.AddParameter(new RuleParameterFunctionVO
                                            {
                                                Name = "Content",
                                                Description = "Content to use in email (can use Html content)",
                                                Type = TypeEnum.String
                                            });
            sigEnviarEMail.AddParameter(new RuleParameterFunctionVO
                                            {
                                                Name = "IsBodyHtml",
                                                Description = "Indicates if the content of email will be html",
                                                Type = TypeEnum.Boolean
                                            });
            sigEnviarEMail.AddParameter(new RuleParameterFunctionVO
                                            {
                                                Name = "EmailsDestinations[]",
                                                Description = "Required at least 1 - Array of objects that " +
                                                              "contain email accounts to send separated by " +
                                                              "commas ('email1@email.com', 'email2@email.com'," +
                                                              " 'email3@email.com'...)",
                                                Type = TypeEnum.Object
                                            });
            AddNewSignature(sigEnviarEMail);
        }

        public override object Execute(object[] pars)
        {
            try
            {
                // At least five arguments are needed: the server object, subject, content, HTML
                // flag and one recipient; fewer does nothing.
                if (pars.Length >= 5)
                {
                    // The first argument must be the EmailCredentialVO itself; anything else,
                    // including its string form, skips sending.
                    var server = pars[0] as EmailCredentialVO;
                    if (server != null)
                    {
                        var subject = pars[1].ToString();
                        var content = pars[2].ToString();
                        // The flag goes through its text form, so "True" or "False" in any case
                        // works and other text throws into the outer catch.
                        var isBodyHtml = Convert.ToBoolean(pars[3].ToString());

                        // These writes change the caller's credential object and persist for later
                        // calls that reuse it.
                        server.Subject = subject;
                        server.Content = content;
                        server.IsBodyHtml = isBodyHtml;

                        // Copying pars to a list leaves the caller's array unchanged while the
                        // first four entries are dropped.
                        var destinations = pars.ToList();
                        // Removing from the highest index down keeps the lower indices in place;
                        // removing index 0 first would shift everything and drop the wrong
                        // entries. With six arguments the list ends as pars[4] and pars[5].
                        destinations.RemoveAt(3);
                        destinations.RemoveAt(2);
                        destinations.RemoveAt(1);
                        destinations.RemoveAt(0);

                        // Tracks exactly the addresses appended by this call so the finally block
                        // takes back only those.
                        var added = new List<string>();
                        try
                        {
                            foreach (object destination in destinations)
                            {
                                // Recipients are appended to the list already on the object and
                                // taken off again once the message is built. A null recipient
                                // throws here and is swallowed by the outer catch.
                                var address = destination.ToString();
                                server.Addresses.EmailsToDestinations.Add(address);
                                added.Add(address);
                            }

                            // Send builds the message and copies the recipients into it before it
                            // returns, so removing them afterwards does not affect the mail
                            // already handed to the sending thread.
                            Send(server);
                        }
                        finally
                        {
                            // Runs even if an address or Send throws, leaving the recipient list
                            // as it was before the call. List.Remove drops the first equal string,
                            // so if the address was already listed the count still returns to its
                            // earlier value.
                            foreach (string address in added)
                            {
                                server.Addresses.EmailsToDestinations.Remove(address);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                // ignored
                return false;
            }

            // Reached after a send attempt or when arguments are unusable; the result carries no
            // success information.
            return false;
        }

        public override void Dispose()
        {
        }

        /// <summary>
        /// Message, attachments, recipients and client are built on the calling thread, so a
        /// malformed address or bad attachment throws here, is swallowed, and nothing is sent. Only
        /// the network send runs on the new thread.
        /// </summary>
        private void Send(EmailCredentialVO serverEmail)
        {
            try
            {
                MailMessage mailMessage = PopulateMailMessage(serverEmail);
                PopulateAttachments(serverEmail, mailMessage);
                PopulateDestinationsSend(serverEmail, mailMessage);
                SmtpClient smtpClient = PopulateSmtpClient(serverEmail);

                // A new Thread is a foreground thread by default, so a pending send keeps the
                // process alive until it ends. Send errors such as a refused login or a timeout
                // are caught inside the thread and never reach the caller.
                var thread = new Thread(delegate()
                                            {
                                                if (smtpClient != null)
                                                {
                                                    try
                                                    {
                                                        smtpClient.Send(mailMessage);
                                                    }
                                                    catch
                                                    {
                                                        // ignored
                                                    }
                                                    finally
                                                    {
                                                        // The client is disposed after each attempt,
                                                        // successful or not; every Send call builds a fresh
                                                        // one.
                                                        smtpClient.Dispose();
                                                    }
                                                }
                                            });

                thread.Start();
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// The sender is the account address; the display name falls back to the account when
        /// DisplayName is null or empty.
        /// </summary>
        private MailMessage PopulateMailMessage(EmailCredentialVO serverEmail)
        {
            return new MailMessage
            {
                From = new MailAddress(serverEmail.Account, (!string.IsNullOrEmpty(serverEmail.DisplayName) ?
                    serverEmail.DisplayName
                    :
                    serverEmail.Account)),
                Subject = serverEmail.Subject,
                Body = serverEmail.Content,
                IsBodyHtml = serverEmail.IsBodyHtml
            };
        }

        /// <summary>
        /// Attachments on the credential object are optional; when present, each one's stored
        /// content is run through EncodingHelper.DecodeFrom64ToString and attached as a string in
        /// UTF-8 under its AttachmentName.
        /// </summary>
        private void PopulateAttachments(EmailCredentialVO serverEmail, MailMessage mailMessage)
        {
            if (serverEmail.Attachments != null)
            {
                foreach (AttachmentEmailVO attach in serverEmail.Attachments)
                {
                    Attachment attachment = Attachment.CreateAttachmentFromString(
                        EncodingHelper.DecodeFrom64ToString(attach.ContentEncodedBase64),
                        attach.AttachmentName, EncodingHelper.GetEncoding("UTF-8"), null);

                    mailMessage.Attachments.Add(attachment);
                }
            }
        }

        /// <summary>
        /// Null or empty entries are skipped and others trimmed. MailAddressCollection.Add also
        /// accepts a comma-separated string, so one entry may hold several addresses. CCs go to CC
        /// and CCOs to Bcc.
        /// </summary>
        private void PopulateDestinationsSend(EmailCredentialVO serverEmail, MailMessage mailMessage)
        {
            foreach (string to in serverEmail.Addresses.EmailsToDestinations)
            {
                if (!string.IsNullOrEmpty(to))
                {
                    mailMessage.To.Add(to.Trim());
                }
            }

            foreach (string cc in serverEmail.Addresses.CCs)
            {
                if (!string.IsNullOrEmpty(cc))
                {
                    mailMessage.CC.Add(cc.Trim());
                }
            }

            foreach (string bcc in serverEmail.Addresses.CCOs)
            {
                if (!string.IsNullOrEmpty(bcc))
                {
                    mailMessage.Bcc.Add(bcc.Trim());
                }
            }
        }

        private SmtpClient PopulateSmtpClient(EmailCredentialVO serverEmail)
        {
            var credential = new NetworkCredential(serverEmail.Account, serverEmail.Password);

            var smtpClient = new SmtpClient
                                 {
                                     Credentials = credential, Host = serverEmail.SmtpServer,
                                     EnableSsl = serverEmail.IsUseSsl
                                 };

            // Port 0 means unset and keeps the SmtpClient default port.
            if (serverEmail.Port != 0)
            {
                smtpClient.Port = serverEmail.Port;
            }

            // Timeout 0 likewise keeps the SmtpClient default; any other value is taken as
            // milliseconds.
            if (serverEmail.Timeout != 0)
            {
                smtpClient.Timeout = serverEmail.Timeout;
            }

            return smtpClient;
        }
    }
}
