/*
 * Implements the EMAILSENDER component. Execute reads the XML configuration, gathers attachments
 * and, when a receiver address is set, builds a MailMessage and sends it over SMTP. Attachments
 * come either from one BagParameter serialized in the input document or from marked bag
 * parameters, each routed by extension through the attachment chain. Named bag parameters can
 * supply the title and body. Errors are recorded on the bag instead of thrown.
 */
using torrelio.MicroFlow.Component.EmailSender.ArchivesChains;
using torrelio.MicroFlow.Component.EmailSender.Connector;
using torrelio.MicroFlow.Component.EmailSender.Model;
using torrelio.MicroFlow.Model.Database;
using torrelio.MicroFlow.Model.Interface;
using torrelio.MicroFlow.Model.Process;
using torrelio.MicroFlow.Operations.Enum;
using torrelio.MicroFlow.Util;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Net.Mail;
using System.Text;
using System.Text.RegularExpressions;

namespace torrelio.MicroFlow.Component.EmailSender
{
    public class Process : IComponent
    {
       
        /// <summary>
        /// One chain instance serves every call; its links hold only successor references, no
        /// per-message state.
        /// </summary>
        private ChainStarter _chainStrater = new ChainStarter();

        [ExcludeFromCodeCoverage]
        public string GetComponentName()
        {
            return "EMAILSENDER";
        }

        [ExcludeFromCodeCoverage]
        public string GetComponentSample()
        {
            // Sample configuration shown to users; element names match the XmlElement names in
            // EmailSenderVO.
            return @"<EmailSenderVO>
                    	<Title>Aqui fica o titulo do email</Title>
                        <Body>Aqui fica o conteudo do email</Body>
                    	 <SenderCredentials>
                    		<User>Usuario que vai enviar o email, ex 'teste@gmail.com'</User>
                    		<Password>A senha do usuario que vai enviar o email, ex: 'teste'</Password>
                        </SenderCredentials>
                    	<Server>
                    		<EmailServer>link do servidor de email que será utilizado 'smtp.gmail.com'</EmailServer>
                    		<TimeOut>o tempo maximo de espera para o envio de um email, ex: '100000'</TimeOut>
                    		<EnableSsl>ativa o ssl</EnableSsl>
                    		<Port>porta utilizada para enviar o emial, ex '587'</Port>
                        </Server>
                    	<ReceiberCredentials>
                    		<User>Usuario que vai receber o email, ex 'teste@gmail.com'</User>
                        </ReceiberCredentials>
                    </EmailSenderVO>";
        }


        public void Execute(ComponentBag bag)
        {
            try
            {
                // ComponentData holds the EmailSenderVO XML; a malformed document throws and ends
                // in the catch below.
                EmailSenderVO config = XmlHelper.XmlDeserialize<EmailSenderVO>(bag.ComponentConfig.ComponentData.ToString());
                List<Attachment> listaAtt = ListOfAttachments(bag);


                bag.OutputProcess = new MicroFlowProcess();

                // An empty receiver User skips sending and reports "not sent" without error; a
                // missing ReceiberCredentials element leaves it null, which throws and is recorded
                // as an error.
                if (!string.IsNullOrEmpty(config.ReceiberCredentials.User))
                {
                    MailMessage mm = MessageConfig(listaAtt, config, bag.Parameters);
                    var connector = new EmailConnector(config);

                    bag.LogHelper.Debug("{0} Enviando e-mail para a conta: {1}. Assunto de e-mail: {2}",
                        bag.DefaultLogMessage, config.ReceiberCredentials.User, TitleCreate(config, bag.Parameters.Find(x=>x.Name.Contains(AttachmentsTypes.TitleAttachment.ToString()))));

                    connector.SendMail(mm);
                
                    bag.OutputProcess.Document = "E-mail Enviado com sucesso";
                }
                else
                  bag.OutputProcess.Document = "E-mail não enviado";

            }
            catch (Exception ex)
            {
                // Exceptions from parsing, attachment building or SMTP are stored on the bag
                // rather than rethrown.
                bag.HasErrors = true;
                bag.Exception = ex;
            }

        }

      

        private List<Attachment> ListOfAttachments(ComponentBag bag)
        {
            List<Attachment> listAtt = new List<Attachment>();
            // A plain substring check: any input document containing "<BagParameter" is treated as
            // one serialized parameter and attached regardless of its name marker.
            if (Regex.IsMatch(bag.InputProcess.Document, "<BagParameter"))
            {
                BagParameter bagParameter = XmlHelper.XmlDeserialize<BagParameter>(bag.InputProcess.Document);
                // The chain returns null for unrecognized extensions; such nulls stay in the list
                // and are skipped in AddAttachments.
                listAtt.Add(CreateAttachment(bagParameter));
            }
            else
            {
                if(bag.Parameters != null)
                    listAtt = ConverParamsToAttachments(bag.Parameters);
            }
            return listAtt;
        }

        private MailMessage MessageConfig(List<Attachment> attachment, EmailSenderVO config, List<BagParameter> Parameters)
        {
         // Body and title parameters are found by name substring. Find returns null when none
         // matches, and Parameters itself must be non-null or this throws.
         BagParameter bagBody = Parameters.Find(x => x.Name.Contains(AttachmentsTypes.BagAttachement.ToString()));
         BagParameter bagTitle = Parameters.Find(x => x.Name.Contains(AttachmentsTypes.TitleAttachment.ToString()));


         MailMessage mm = new MailMessage(config.SenderCredentials.User, config.ReceiberCredentials.User, TitleCreate(config, bagTitle), BodyCreate(config, bagBody));
         mm.BodyEncoding = Encoding.UTF8;
         mm.DeliveryNotificationOptions = DeliveryNotificationOptions.OnFailure;
         AddAttachments(attachment, mm);

         return mm;
        }

        private string TitleCreate(EmailSenderVO config, BagParameter bagParameter)
        {
          // A non-empty title parameter beats config Title, which beats an empty string: with
          // Title "Report" and parameter value "Daily", the subject is "Daily".
          return bagParameter != null && !string.IsNullOrEmpty(bagParameter.Value) ? bagParameter.Value : config.Title != null ? config.Title : "";
        }

        private string BodyCreate(EmailSenderVO config, BagParameter bagparameter)
        {
            // Precedence is the reverse of the title's: config Body "Hi" wins over a body
            // parameter "X", and the parameter is used only when Body is absent.
            return config.Body != null ? config.Body : bagparameter != null ? bagparameter.Value : "";
        }

        private void AddAttachments(List<Attachment> attachments, MailMessage mm)
        {
            foreach (Attachment attachment in attachments)
            {
                if (attachment != null)
                    mm.Attachments.Add(attachment);
            }
        }

        private Attachment CreateAttachment(BagParameter bagParameter)
        {
            return _chainStrater.AttachmentProcess(bagParameter);
        }

        private List<Attachment> ConverParamsToAttachments(List<BagParameter> Parameters)
        {
            var Attachments = new List<Attachment>();
            foreach(BagParameter bagParameter in Parameters)
            {
                // Only parameters whose name contains the XmlAttachment marker become attachments;
                // body and title parameters are left out unless their names also carry it.
                if (bagParameter.Name.Contains(AttachmentsTypes.XmlAttachment.ToString()))
                    Attachments.Add(CreateAttachment(bagParameter));
            }
            return Attachments;
        }

        

       
    }
}
