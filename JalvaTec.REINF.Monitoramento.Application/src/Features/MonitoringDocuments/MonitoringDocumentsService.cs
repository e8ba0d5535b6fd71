/*
 * Reads monitoring documents from the repository and sends documents back to the web service proxy
 * for reprocessing or integration. GetById maps the stored entity to a detail view through
 * AutoMapper. Integration and Reprocess each create a new proxy aimed at getUrl, call it,
 * deserialize the string reply into MicroFlowMessageReturn, and turn a false Success into an
 * exception built by GetErrorMessage. Reprocess also adds an audit message and loads the stored
 * document to build the outgoing payload. Exceptions thrown inside those two methods come back as
 * the Try failure instead of propagating.
 */
using AutoMapper;
using JalvaTec.REINF.Monitoramento.Application.Features.Messagens;
using JalvaTec.REINF.Monitoramento.Application.Features.MonitoringDocuments.Commands;
using JalvaTec.REINF.Monitoramento.Application.Features.MonitoringDocuments.Queries;
using JalvaTec.REINF.Monitoramento.Application.ReinfWebService;
using JalvaTec.REINF.Monitoramento.Application.DTO;
using JalvaTec.REINF.Monitoramento.Domain.Features.MonitoringDocuments;
using JalvaTec.REINF.Monitoramento.Domain.Features.Messages;
using JalvaTec.REINF.Monitoramento.Infra.Xml;
using JalvaTec.REINF.Monitoramento.Infra.Structs;
using System;
using System.Linq;
using System.Configuration;

namespace JalvaTec.REINF.Monitoramento.Application.Features.MonitoringDocuments
{
    public class MonitoringDocumentsService : IMonitoringDocumentsService
    {
        private readonly IMonitoringDocumentRepository _repositoryDocument;
        private readonly IMessagesService _serviceMessages;
        /// <summary>
        /// A new proxy is assigned on each Integration or Reprocess call, so this field only holds
        /// the one used last.
        /// </summary>
        private Service _reinfWS;

        /// <summary>
        /// Optional endpoint override; when it is null, getUrl falls back to the UrlWebService app
        /// setting.
        /// </summary>
        public string Url
        {
            get;
            set;
        }

        public MonitoringDocumentsService(IMonitoringDocumentRepository repositoryDocument, IMessagesService serviceMessage)
        {
            _repositoryDocument = repositoryDocument;
            _serviceMessages = serviceMessage;
        }

        private string getUrl()
        {
            return Url == null ? ConfigurationManager.AppSettings["UrlWebService"] : Url;
        }

        public IQueryable<MonitoringDocument> GetAll()
        {
            return _repositoryDocument.GetAll();
        }

        public Try<Exception, DocumentDetailQuery> GetById(long id)
        {
            var resultDocument = _repositoryDocument.GetById(id);

            if (resultDocument.IsFailure)
                return resultDocument.Failure;

            // Uses the static AutoMapper configuration, which must already hold the
            // MonitoringDocument to DocumentDetailQuery map declared in MappingProfile.
            var document = Mapper.Map<MonitoringDocument, DocumentDetailQuery>(resultDocument.Result);

            return document;
        }

        public Try<Exception, Result> Integration(DocumentWsCommand command)
        {
            try
            {
                _reinfWS = new Service();
                _reinfWS.Url = getUrl();
                // Only the protocol is sent, and the reply comes back as a serialized string
                // rather than a typed object.
                var returnStr = _reinfWS.UpdateIntegration(command.Protocol);
                var retorno = returnStr.Deserialize<MicroFlowMessageReturn>();
                if (retorno.Success)
                    return Result.Successful;
                else
                    return new Exception(GetErrorMessage(retorno));
            }
            catch (Exception ex)
            {
                return ex;
            }
        }

        public Try<Exception, Result> Reprocess(DocumentWsCommand command, string userName)
        {
            try
            {
                _reinfWS = new Service();
                _reinfWS.Url = getUrl();
                // The audit message is added before the document is loaded or sent, so it is added
                // even when the later send fails.
                _serviceMessages.Add(new Message
                {
                    InsertDate = DateTime.Now,
                    Protocol = command.Protocol,
                    Content = "Um reprocessamento foi solicitado pelo usuário " + userName
                });
                var resultDocument = _repositoryDocument.GetById(command.Id);

                // The payload carries the owner id and kind as strings, plus the original document
                // text exactly as loaded from the repository.
                var microMessage = new MicroFlowMessage
                {
                    OwnerId = resultDocument.Result.OwnerID.ToString(),
                    Kind = command.Kind.ToString(),
                    RawData = resultDocument.Result.OriginalDocument
                };
                var messageStr = microMessage.Serialize();
                var returnStr = _reinfWS.Send(messageStr);
                var retorno = returnStr.Deserialize<MicroFlowMessageReturn>();
                if (retorno.Success)
                    return Result.Successful;
                else
                    return new Exception(GetErrorMessage(retorno));
            }
            catch (Exception ex)
            {
                return ex;
            }
        }

        private string GetErrorMessage(MicroFlowMessageReturn returnMessage)
        {
            // A reply with no additional data gets a fixed generic error text.
            if (String.IsNullOrEmpty(returnMessage.AdditionalData))
                return "Erro não identificado no envio das informações para o servidor.";

            // Strips the CDATA markers, so "![CDATA[Invalid CNPJ]]" becomes "Invalid CNPJ".
            return returnMessage.AdditionalData.Replace("![CDATA[", "").Replace("]]", "");
        }
    }
}
