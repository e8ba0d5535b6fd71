#region Usings

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using EAGetMail;
using torrelio.MicroFlow.Component.EmailReceiver.Model;
using torrelio.MicroFlow.Model.Database;
using torrelio.MicroFlow.Model.Interface;
using torrelio.MicroFlow.Model.Process;
using torrelio.MicroFlow.Operations.Enum;
using torrelio.MicroFlow.Util;
using XmlHelper = torrelio.MicroFlow.Util.XmlHelper;

#endregion

namespace torrelio.MicroFlow.Component.EmailReceiver
{
    /// <summary>
    /// Workflow component that reads at most one waiting e-mail per run, publishes its body,
    /// subject and allowed attachments as bag parameters, and then deletes it from the mailbox.
    /// </summary>
    public class Process : IComponent
    {

        #region Fields

        /// <summary>
        /// Replaced on every Execute by SetConfiguration.
        /// </summary>
        MailClient _mailClient;

        #endregion


        #region Interface Methods

        public string GetComponentName()
        {
            // Identifier under which the workflow looks up this component.
            return "EMAILRECEIVER";
        }

        public string GetComponentSample()
        {
            // Sample configuration shown to users. Its element names must match the XmlElement
            // names in EmailReceiverVO.
            return
@"<EmailReceiverVO>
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
</EmailReceiverVO>";
        }

        public void Execute(ComponentBag bag)
        {
            try
            {
                // The component's XML settings are deserialized on every run, so configuration
                // changes take effect without a restart.
                var config = XmlHelper.XmlDeserialize<EmailReceiverVO>(bag.ComponentConfig.ComponentData.ToString());

                // Creates a new client and connects before anything is read. Every later call uses
                // _mailClient.
                SetConfiguration(config, bag);

                //Inicializa os parâmetros
                if (bag.Parameters == null || bag.Parameters.Count == 0)
                    bag.Parameters = new List<BagParameter>();

                //Pega a lista de mails dentro da one box
                MailInfo[] mailInfos = _mailClient.GetMailInfos();
                
                // An empty mailbox skips reading, but the output document is still set.
                if(mailInfos.Length != 0)
                {
                    // Only the first listed message is passed on, so each run handles a single
                    // e-mail no matter what MaxNumberEmails holds.
                    EmailRead(bag, config, new[] { mailInfos.First() });
                }
                
                _mailClient.Close();

                bag.OutputProcess = new MicroFlowProcess { Document = "Email lido" };

            }
            catch (Exception e)
            {
                // Failures are reported through the bag rather than thrown, so the caller must
                // check HasErrors. Parameters added before the failure stay in the bag.
                bag.HasErrors = true;
                bag.Exception = e;
            }
        }

        #endregion


        #region Methods

        /// <summary>
        /// Verifica se o e-mail possui anexos. Os anexos serão obtidos de acordo 
        /// com as extensões permitidas configuradas no xml.
        /// </summary>
        /// <param name="config">Configurações do componente</param>
        /// <param name="mailInfos">Coleção de e-mails</param>
        public void EmailRead(ComponentBag bag, EmailReceiverVO config, ICollection<MailInfo> mailInfos)
        {
            int count = 0;

            //Faz a leitura dos anexos de cada e-mail 
            foreach (MailInfo readMail in mailInfos)
            {
                //Pega o numero do e-mail
                count++;

                //Pega o Body do e-mail
                var mail = TakeEmailBody(bag, readMail);

                //Pega o assunto do e-mail
                TakeEmailSubject(bag, readMail, config.Credentials.User);

                //Faz check dos anexos de acordo com os valores definidos no xml
                CheckAttachments(bag, config, mail);

                //Deleta o e-mail
                _mailClient.Delete(readMail);

                // The limit is checked after the message has already been read and deleted, so a
                // MaxNumberEmails of 0 or less still processes one message.
                if (count >= config.MaxNumberEmails)
                {
                    break;
                }
            }

            // Ends the mailbox session after the deletions. Execute still calls Close afterwards.
            _mailClient.Quit();
        }

        /// <summary>
        /// Pega o body do e-mail e seta no objeto de mensagem para envio para a fila.
        /// </summary>
        /// <param name="bag">Objeto de trafego</param>
        /// <param name="readMail">Objeto de e-mail</param>
        /// <returns>Objeto de e-mail completo</returns>
        private Mail TakeEmailBody(ComponentBag bag, MailInfo readMail)
        {
            //Pegando o Body do e-mail
            Mail mail = _mailClient.GetMail(readMail);

            // Holds the plain-text body, named after AttachmentsTypes.Message, so later steps find
            // it by that name.
            BagParameter messageBodyParameter = new BagParameter
            {
                Name = AttachmentsTypes.Message.ToString(),
                Value = mail.TextBody
            };

            //Setando o body do e-mail no objeto de mensagem
            bag.Parameters.Add(messageBodyParameter);

            return mail;
        }

        /// <summary>
        /// Pega o assunto do e-mail e seta no objeto de mensagem para envio para a fila.
        /// </summary>
        /// <param name="bag">Objeto de trafego</param>
        /// <param name="readMail">Objeto de e-mail</param>
        /// <param name="user">Conta de e-mail</param>
        /// <returns>Objeto de e-mail completo</returns>
        private Mail TakeEmailSubject(ComponentBag bag, MailInfo readMail, string user)
        {
            //Pegando o objeto de e-mail
            Mail mail = _mailClient.GetMail(readMail);

            // Reads the message from the server again, separately from the read in TakeEmailBody.
            bag.LogHelper.Debug("{0} Lendo e-mail da conta: {1}. Assunto de e-mail: {2}", bag.DefaultLogMessage,
                                             user,
                                             mail.Subject);

            // Holds the subject, named after AttachmentsTypes.Subject.
            var messageSubjectParameter = new BagParameter
            {
                Name = AttachmentsTypes.Subject.ToString(),
                Value = mail.Subject
            };

            //Setando o assunto do e-mail no objeto de mensagem
            bag.Parameters.Add(messageSubjectParameter);

            return mail;
        }

        /// <summary>
        /// Verifica se a extensão do anexo do e-mail é permitida e faz a chamada
        /// do método para pegar os anexos.
        /// </summary>
        /// <param name="bag">Objeto de trafego</param>
        /// <param name="config">Objeto de configuração bindado no xml de configuração</param>
        /// <param name="mail">Objeto de e-mail</param>
        private void CheckAttachments(ComponentBag bag, EmailReceiverVO config, Mail mail)
        {
            foreach (Attachment att in mail.Attachments)
            {
                // FileInfo is used only to pull the extension from the attachment name.
                var file = new FileInfo(att.Name);

                Boolean extensionAllowed = VerifyExtension(file.Extension, config);

                //Verificacao se a extensao do arquivo esta na lista valida de download
                if (extensionAllowed)
                {
                    //Pegando os anexos do e-mail
                    TakeAttachment(bag, att, file);
                }
            }
        }

        /// <summary>
        /// Pega o anexo do e-mail e seta no objeto de mensagem para envio para a fila.
        /// </summary>
        /// <param name="bag">Objeto de trafego</param>
        /// <param name="attachment">Objeto de anexo de e-mail</param>
        /// <param name="file">Objeto de arquivo do anexo</param>
        private void TakeAttachment(ComponentBag bag, Attachment attachment, FileInfo file)
        {
            var fileNameParameter = new BagParameter();

            // The parameter name is the enum name followed directly by the file name. For example,
            // "nota.pdf" becomes "Attachmentnota.pdf". Two attachments with the same name produce
            // two parameters with the same name.
            fileNameParameter.Name = AttachmentsTypes.Attachment + attachment.Name;

            // The extension is lower-cased here, so the fixed patterns in GetValueAttachment only
            // need lower-case forms.
            fileNameParameter.Value = GetValueAttachment(attachment, file.Extension.ToLower());

            //Setando o anexo do e-mail no objeto de mensagem
            bag.Parameters.Add(fileNameParameter);
        }

        /// <summary>
        /// Termina a codificação para a string de acordo com os formatos especificados de anexo de de e-mail.
        /// </summary>
        /// <param name="attachment">Objeto de anexo de e-mail</param>
        /// <param name="extension">Extensão do anexo</param>
        /// <returns>Objeto convertido para o base64 de exibição da string</returns>
        private String GetValueAttachment(Attachment attachment, String extension)
        {
            switch (true)
            {
                case bool _ when Regex.IsMatch(extension, @".pdf$|.tif$|.bmp$|.jpg$|.png$|.gif$|.jpeg$|.doc$|.docx$"):
                    // Binary formats are carried as Base64 text so they fit in a string parameter.
                    return Convert.ToBase64String(attachment.Content);
                case bool _ when Regex.IsMatch(extension, @".xml$|.txt$"):
                    // Text formats are decoded as UTF-8, whatever the Encoding setting holds.
                    return new String(System.Text.Encoding.UTF8.GetChars(attachment.Content));
                default:
                    return Convert.ToBase64String(attachment.Content);
            }
        }

        /// <summary>
        /// Verifica se a extensão do anexo de e-mail é lida pelo componente de acordo 
        /// com o regex configurado no xml.
        /// </summary>
        /// <param name="extension">Extensão do anexo do e-mail</param>
        /// <param name="config">Configuração do componente informada no xml</param>
        /// <returns>Booleano que indica se a extensão do anexo está no padrão ou não</returns>
        private Boolean VerifyExtension(String extension, EmailReceiverVO config)
        {
            // SearchPattern is used as a regular expression, so '|' separates alternatives, as in
            // ".pdf|.xml". Matching ignores case. A file name without a dot gives an empty
            // extension, which is tested against the pattern too.
            return Regex.IsMatch(extension, config.SearchPattern, RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// Seta as configurações do componente que foram desserializadas do xml para términar a conexão com o e-mail.
        /// </summary>
        /// <param name="config">Objeto de configuração do componente</param>
        /// <param name="bag">Objeto de trafego</param>
        private void SetConfiguration(EmailReceiverVO config, ComponentBag bag)
        {
            try
            {
                //Licença do produto
                _mailClient = new MailClient("EAGETMAIL-LICENSE-KEY");

                //Saber que tipo de autenticação irá utilizar
                MailServer mailServer = new MailServer(config.Server.EmailServer, config.Credentials.User,
                                                       config.Credentials.Password, config.Server.EnableSsl,
                                                       (ServerAuthType)config.Server.Authentication, (ServerProtocol)config.Server.Protocol)
                {
                    //Porta 143 para IMAP e 110 para POP3
                    Port = config.Server.Port
                };

                Connect(mailServer, bag);
            }
            catch (Exception e)
            {
                bag.LogHelper.Error("{0} Erro ao criar as configurações de acesso ao E-mail. {1}", bag.DefaultLogMessage, e.ToString());
                // Rethrown after logging so that Execute's handler marks the bag as failed.
                throw;
            }
        }

        /// <summary>
        /// Faz a conexão com o servidor de e-mail informado no xml.
        /// </summary>
        /// <param name="mailServer">Objeto de e-mail </param>
        /// <param name="bag">Objeto de trafego</param>
        private void Connect(MailServer mailServer, ComponentBag bag)
        {
            try
            {
                //Verificando se a conexão já foi aberta
                if (!_mailClient.Connected)
                    _mailClient.Connect(mailServer);
            }
            catch (Exception e)
            {
                bag.LogHelper.Error("{0} Erro ao tentar se comunicar com o servidor de e-mail. {1}", bag.DefaultLogMessage, e.ToString());
            }
        }

        #endregion
    }
}
