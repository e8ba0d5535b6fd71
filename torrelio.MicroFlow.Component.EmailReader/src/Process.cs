/*
 * Reads mail from a server as a MicroFlow component: Execute deserializes the EmailReaderVO
 * settings, ConnectMailClient opens the shared _mailClient field, and ReadEmails fetches up to
 * MaxNumberEmails messages, mapping each to an EmailInfo and deleting it. GetAttachments keeps
 * only attachments whose extension matches SearchPattern, and GetValueAttachment turns their bytes
 * into Base64 or text. Each EmailInfo is serialized to XML into bag.OutputProcess.Documents.
 * ConnectMailClient must run before the read methods, since they use _mailClient.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using EAGetMail;
using torrelio.MicroFlow.Model.Database;
using torrelio.MicroFlow.Model.Interface;
using torrelio.MicroFlow.Model.Process;
using torrelio.MicroFlow.Component.EmailReader.Model;
using torrelio.MicroFlow.Util;

namespace torrelio.MicroFlow.Component.EmailReader
{
    public class Process : IComponent
    {
        /// <summary>
        /// Shared by every method below; replaced with a new client on each ConnectMailClient call.
        /// </summary>
        private MailClient _mailClient;

        [ExcludeFromCodeCoverage]
        public string GetComponentName()
        {
            return "EMAILREADER";
        }

        [ExcludeFromCodeCoverage]
        public string GetComponentSample()
        {
            return @"<EmailReaderVO>
                        <SearchPattern>Aqui coloca-se as extensões de arquivos que serão lidas nos anexos dos e-mail. Separado por '|'. Ex: .pdf|.xml|.bmp</SearchPattern>
                        <MaxNumberEmails>Aqui coloca-se o numero maximo de e-mail a serem lidos.</MaxNumberEmails>
                        <Encoding>Aqui Coloca-se o Encoding padrão a ser utilizado.</Encoding>
                        <Credentials>
                          <User>Aqui coloca-se a conta aonde serão lidos os e-mails</User>
                          <Password>Aqui coloca-se a senha de acesso ao e-mail</Password>
                        </Credentials>
                        <Server>
                          <EmailServer>Aqui coloca-se o host do servidor</EmailServer>
                          <Authentication>Define se o e-mail tem autenticação. Valores: 0 e 1</Authentication>
                          <EnableSsl>Define se a consulta vai utilizar SSL. Valores: true ou false</EnableSsl>
                          <Protocol>Aqui coloca-se o protocolo utilizado para conexão com o servidor de e-mail.</Protocol>
                          <Port>Aqui coloca-se a porta utilizada para conexão com o servidor de e-mail.</Port>
                        </Server>
                        <SaveEMLContent>Define se deve salvar no MailInfo o conteudo EML em base64. Informar true ou false</SaveEMLContent>
                     </EmailReaderVO>";
        }

        /// <summary>
        /// Reports failures through bag.HasErrors and bag.Exception rather than throwing; any
        /// exception, including config parse or connection errors, stops processing and skips the
        /// remaining steps.
        /// </summary>
        public void Execute(ComponentBag bag)
        {
            try
            {
                EmailReaderVO emailReaderVO =
                    XmlHelper.XmlDeserialize<EmailReaderVO>(bag.ComponentConfig.ComponentData.ToString());

                bag.OutputProcess = new MicroFlowProcess();

                ConnectMailClient(bag, emailReaderVO);

                // Take caps the count: with MaxNumberEmails 5 and 12 messages in the box only the
                // first 5 are read; zero or a negative value yields none, which leads to the
                // empty-box message.
                var mailListInfo = _mailClient.GetMailInfos().Take(emailReaderVO.MaxNumberEmails).ToArray();

                if (mailListInfo.Length > 0)
                {
                    List<EmailInfo> emailInfos = ReadEmails(bag, emailReaderVO, mailListInfo);
                    // Quit is issued only after all chosen messages were read and deleted.
                    _mailClient.Quit();

                    // Each EmailInfo becomes its own XML string, so Documents holds one entry per
                    // message in read order.
                    bag.OutputProcess.Documents = emailInfos.Select(x => XmlHelper.XmlSerialize(x, false, false)).ToList();
                    bag.OutputProcess.Document = "E-mails lido com sucesso";
                }
                else
                {
                    bag.OutputProcess.Document = "Não possui e-mails na caixa de entrada";
                }

                _mailClient.Close();
            }
            catch (Exception e)
            {
                bag.HasErrors = true;
                bag.Exception = e;
            }
        }

        /// <summary>
        /// Builds the server settings from the config; the integer Authentication and Protocol
        /// values are cast straight to the EAGetMail enums.
        /// </summary>
        public void ConnectMailClient(ComponentBag bag, EmailReaderVO emailReaderVO)
        {
            _mailClient = new MailClient("EAGETMAIL-LICENSE-KEY-PLACEHOLDER");

            MailServer oServer = new MailServer(
                   emailReaderVO.Server.EmailServer,
                   emailReaderVO.Credentials.User,
                   emailReaderVO.Credentials.Password,
                   emailReaderVO.Server.EnableSsl,
                   (ServerAuthType)emailReaderVO.Server.Authentication,
                   (ServerProtocol)emailReaderVO.Server.Protocol
           );
            // Set after construction so the configured port is used in place of whatever the
            // constructor chose.
            oServer.Port = emailReaderVO.Server.Port;

            if (!_mailClient.Connected)
            {
                _mailClient.Connect(oServer);
            }
        }

        private List<EmailInfo> ReadEmails(ComponentBag bag, EmailReaderVO emailReaderVO, MailInfo[] mailInfos)
        {
            List<EmailInfo> emailReaderInfos = new List<EmailInfo>();

            foreach (MailInfo info in mailInfos)
            {
                // Fetches the full message, including attachments, for this header entry.
                Mail oMail = _mailClient.GetMail(info);
                bag.LogHelper.Debug("{0} Lendo e-mail da conta: {1}. Assunto de e-mail: {2}", bag.DefaultLogMessage, emailReaderVO.Credentials.User, oMail.Subject);
                EmailInfo emailReaderInfo = new EmailInfo();
                emailReaderInfo.Sender = oMail.From.Address;
                emailReaderInfo.Title = oMail.Subject;
                emailReaderInfo.Body = oMail.TextBody;
                emailReaderInfo.Attachments = GetAttachments(emailReaderVO, oMail);
                if(emailReaderVO.SaveEMLContent)
                    emailReaderInfo.EMLContent = Convert.ToBase64String(oMail.Content);
                emailReaderInfos.Add(emailReaderInfo);

                // Each message is deleted after its data is copied into emailReaderInfo.
                _mailClient.Delete(info);
            }

            return emailReaderInfos;
        }

        private List<EmailReaderAttachment> GetAttachments(EmailReaderVO emailReaderVO, Mail mail)
        {
            var attachments = new List<EmailReaderAttachment>();

            foreach (var attachment in mail.Attachments)
            {
                // FileInfo is used only to get the extension, e.g. report.PDF gives .PDF; the
                // regex match ignores case, and the lowered form is passed on so
                // GetValueAttachment's case-sensitive patterns still match.
                FileInfo fileInfo = new FileInfo(attachment.Name);
                EmailReaderAttachment emailReaderAttachment = new EmailReaderAttachment();

                // Attachments that fail the match are dropped; the object created above is then
                // discarded.
                if (Regex.IsMatch(fileInfo.Extension, emailReaderVO.SearchPattern, RegexOptions.IgnoreCase))
                {
                    emailReaderAttachment.Name = attachment.Name;
                    emailReaderAttachment.Content = GetValueAttachment(attachment, fileInfo.Extension.ToLower());

                    attachments.Add(emailReaderAttachment);
                }
            }

            return attachments;
        }

        private string GetValueAttachment(Attachment attachment, string extension)
        {
            // Extension arrives in lower case; these binary types go to Base64, .xml and .txt are
            // decoded as UTF-8 text passed through FileHelper.RemoveBOM, and any other extension
            // also falls back to Base64.
            if (Regex.IsMatch(extension, ".pdf$|.tif$|.bmp$|.jpg$|.png$|.gif$|.jpeg$|.doc$|.docx$"))
            {
                return Convert.ToBase64String(attachment.Content);
            }

            if (Regex.IsMatch(extension, ".xml$|.txt$"))
            {
                var teste = System.Text.Encoding.UTF8.GetChars(attachment.Content);
                return FileHelper.RemoveBOM(new string(teste));
            }

            return Convert.ToBase64String(attachment.Content);
        }
    }
}
