/*
 * Exposes four SOAP methods that take and return XML strings. Send deserializes a
 * MicroFlowMessage, queues it through the endpoint in Global.EndpointInstance, and returns a new
 * protocol. Return reads rows with STATUS 0 for an owner and kind, sends them Base64-encoded, and
 * then marks them delivered. UpdateIntegration puts the latest row for a protocol back to STATUS
 * 0, and GetConfig builds agent configuration from an XML file. Each method catches every
 * exception and returns it inside a MicroFlowMessageReturn with Success false, so callers receive
 * errors as data rather than SOAP faults.
 */
using torrelio.MicroFlow.Logging;
using torrelio.MicroFlow.Core.Manager;
using torrelio.MicroFlow.Model.Config;
using torrelio.MicroFlow.Model.Process;
using torrelio.MicroFlow.Util;
using torrelio.MicroFlow.Agent.Core.Config;
using NServiceBus;
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Linq;
using System.Web.Hosting;
using System.Web.Configuration;

namespace torrelio.MicroFlow.WebService
{
    [System.Web.Services.WebService(Namespace = "http://tempuri.org/")]
    [System.Web.Services.WebServiceBinding(ConformsTo = System.Web.Services.WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    public class Service : System.Web.Services.WebService
    {
        /// <summary>
        /// ASP.NET creates a WebService instance per call, so this logger is fetched for every
        /// request.
        /// </summary>
        LogHelper _log = LogManager.GetLog("webservice");

        [System.Web.Services.WebMethod]
        public string Send(string message)
        {
            try
            {
                _log.Info("[Send] - Recebendo evento para envio a Receita Federal");

                // validar mensagem validar 
                if (string.IsNullOrWhiteSpace(message))
                {
                    _log.Warn("[Send] - Mensagem recebida está vazia ou nula");
                    throw new System.ArgumentException("A mensagem recebida está vazia ou nula.");
                }

                // Malformed XML throws here, and the catch block turns it into an exception
                // return.
                var inputMessage = XmlHelper.XmlDeserialize<MicroFlowMessage>(message);
                _log.Info("[Send] - Mensagem deserializada | OwnerId: {0} | Kind: {1}", inputMessage.OwnerId, inputMessage.Kind);

                // The protocol is a fresh GUID generated here, not taken from the message. It is
                // the only identifier returned to the caller.
                var protocol = System.Guid.NewGuid();
                _log.Debug("[Send] - Protocolo gerado: {0}", protocol);

                var document = new Model.Database.MicroFlowInputProcess();
                document.Protocol = protocol;
                document.InsertDate = System.DateTime.Now;
                document.Owner = inputMessage.OwnerId;
                document.WorkFlowKind = inputMessage.Kind;
                document.Document = inputMessage.RawData;

                _log.Debug("[Send] - Enviando mensagem para a fila MSMQ | Protocolo: {0} | OwnerId: {1} | Kind: {2}",
                    protocol, inputMessage.OwnerId, inputMessage.Kind);

                //envio para fila do Nservicebus
                Global.EndpointInstance.Send(document).GetAwaiter().GetResult();

                _log.Info("[Send] - Mensagem enfileirada com sucesso | Protocolo: {0}", protocol);

                return CreateSuccessfulReturn(protocol.ToString());
            }
            catch (System.Exception ex)
            {
                _log.Info("[Send] - Ocorreu um erro: {0}", ex.Message);
                _log.Error("[Send] - Ocorreu um erro: {0}", ex);
                return CreateExceptionReturn(ex);
            }
        }

        [System.Web.Services.WebMethod]
        public string Return(string message)
        {
            try
            {
                _log.Info("[Return] - Consultando eventos autorizados para retorno");

                var returnParameters = XmlHelper.XmlDeserialize<MicroFlowMessage>(message);
                _log.Debug("[Return] - Parâmetros da consulta | OwnerId: {0} | Kind: {1} | Quantidade solicitada: {2}",
                    returnParameters.OwnerId, returnParameters.Kind, returnParameters.Quantity);

                MicroFlowService microFlowService = GetMicroFlowService();

                var ds = microFlowService.SelectMicroFlowReturns
                    (returnParameters.Quantity, returnParameters.OwnerId, returnParameters.Kind);

                DataList dataList = new DataList();
                List<string> documentIds = new List<string>();

                // A DataSet without tables yields an empty list. Columns are read by position in
                // the select's order: 0 is ID, 1 is PROTOCOL and 2 is DOCUMENTDATA.
                if (ds.Tables.Count > 0)
                {
                    foreach (System.Data.DataRow row in ds.Tables[0].Rows)
                    {
                        var documentId = row.ItemArray[0].ToString();
                        documentIds.Add(documentId);

                        var protocol = row.ItemArray[1].ToString();
                        var documento = row.ItemArray[2].ToString();
                        // Convertendo a string em um array de bytes
                        var byteDado = Encoding.UTF8.GetBytes(documento);

                        dataList.DataInfo.Add(new DataInfo()
                        {
                            Protocol = protocol,
                            Content = Convert.ToBase64String(byteDado)
                        });

                        _log.Debug("[Return] - Documento localizado | ID: {0} | Protocolo: {1}", documentId, protocol);
                    }
                }

                _log.Info("[Return] - Total de documentos retornados: {0} | OwnerId: {1} | Kind: {2}",
                    documentIds.Count, returnParameters.OwnerId, returnParameters.Kind);

                // The response body is serialized and stripped of namespaces before any row is
                // marked. A failure here therefore leaves the rows at STATUS 0, and they are
                // returned again on the next call.
                var dataInfo = XmlHelper.RemoveAllNamespaces(XmlHelper.XmlSerialize<DataList>(dataList, false, false));

                if (documentIds.Count > 0)
                {
                    _log.Debug("[Return] - Atualizando status dos documentos retornados | IDs: {0}", string.Join(", ", documentIds));
                    // Sets exactly the IDs just returned to STATUS 1, so the next call with the
                    // same owner and kind does not select them again.
                    microFlowService.UpdateMicroFlowReturnStatus(documentIds);
                    _log.Info("[Return] - Status dos documentos atualizado com sucesso | Total: {0}", documentIds.Count);
                }
                else
                {
                    _log.Info("[Return] - Nenhum documento pendente de retorno encontrado | OwnerId: {0} | Kind: {1}",
                        returnParameters.OwnerId, returnParameters.Kind);
                }

                return CreateSuccessfulReturn(null, dataInfo);
            }
            catch (System.Exception ex)
            {
                _log.Info("[Return] - Ocorreu um erro: {0}", ex.Message);
                _log.Error("[Return] - Ocorreu um erro: {0}", ex);
                return CreateExceptionReturn(ex);
            }
        }

        [System.Web.Services.WebMethod]
        public string GetConfig(string ownerIdsParam)
        {
            try
            {
                _log.Info("[GetConfig] - Obtendo configuração para os owners informados | OwnerIds: {0}", ownerIdsParam);

                MicroFlowService serviceAgent = GetMicroFlowService();
                // Example: "1;2;5" gives three IDs. An empty string gives one empty entry, which
                // int.Parse rejects below, turning the whole call into an exception return.
                List<string> ownerIds = ownerIdsParam.Split(';').ToList();

                _log.Debug("[GetConfig] - Total de owners solicitados: {0}", ownerIds.Count);

                // The trailing separator of ApplicationPhysicalPath is cut off so GetParent
                // returns the folder above the site. For example, "C:\sites\ws\" leads to
                // "C:\sites\Config\MicroFlowConfig.xml".
                var folder = HostingEnvironment.ApplicationPhysicalPath.Substring(0, HostingEnvironment.ApplicationPhysicalPath.Length - 1);
                var filePath = Path.Combine(Directory.GetParent(folder).FullName, "Config", "MicroFlowConfig.xml");

                _log.Debug("[GetConfig] - Carregando arquivo de configuração: {0}", filePath);

                string content = File.ReadAllText(filePath);
                MicroFlowConfig config = XmlHelper.XmlDeserialize<MicroFlowConfig>(content);

                var agentMicroFlowConfig = new MicroFlowAgent();

                foreach (var ownerId in ownerIds)
                {
                    // Owners missing from the file are logged and skipped. A single non-numeric ID
                    // aborts the whole call.
                    var owner = config.GetOwnerById(int.Parse(ownerId));
                    if (owner != null)
                    {
                        _log.Debug("[GetConfig] - Owner localizado e configurado | OwnerId: {0} | Nome: {1}", ownerId, owner.Name);
                        serviceAgent.AddAgentOwnerConfig(owner, agentMicroFlowConfig);
                    }
                    else
                    {
                        _log.Warn("[GetConfig] - Owner não encontrado na configuração | OwnerId: {0}", ownerId);
                    }
                }

                var retorno = XmlHelper.XmlSerialize<MicroFlowAgent>(agentMicroFlowConfig, false);

                _log.Info("[GetConfig] - Configuração gerada com sucesso | OwnerIds processados: {0}", string.Join(", ", ownerIds));

                return CreateSuccessfulReturn(null, retorno);
            }
            catch (System.Exception ex)
            {
                _log.Info("[GetConfig] - Ocorreu um erro: {0}", ex.Message);
                _log.Error("[GetConfig] - Ocorreu um erro: {0}", ex);
                return CreateExceptionReturn(ex);
            }
        }

        [System.Web.Services.WebMethod]
        public string UpdateIntegration(string protocol)
        {
            try
            {
                _log.Info("[UpdateIntegration] - Atualizando status de integração | Protocolo: {0}", protocol);

                if (string.IsNullOrWhiteSpace(protocol))
                {
                    _log.Warn("[UpdateIntegration] - Protocolo informado está vazio ou nulo");
                    throw new System.ArgumentException("O protocolo informado está vazio ou nulo.");
                }

                MicroFlowService microFlowService = GetMicroFlowService();

                _log.Debug("[UpdateIntegration] - Consultando registro no banco para o protocolo: {0}", protocol);

                // Returns false when no row matches the protocol.
                bool retorno = microFlowService.UpdateMicroflowIntegrationStatus(protocol);

                if (retorno)
                {
                    _log.Info("[UpdateIntegration] - Status atualizado com sucesso | Protocolo: {0}", protocol);
                    return CreateSuccessfulReturn(protocol.ToString());
                }
                else
                {
                    _log.Warn("[UpdateIntegration] - Nenhum registro localizado para o protocolo informado | Protocolo: {0}", protocol);
                    // When no row matches, Success is false but MessageCode is still Sucesso, and
                    // AdditionalData carries an explanatory text.
                    return CreateSuccessfulReturn(protocol.ToString(), "Nenhum registro localizado para o protocolo informado.", false);
                }
            }
            catch (System.Exception ex)
            {
                _log.Info("[UpdateIntegration] - Ocorreu um erro: {0}", ex.Message);
                _log.Error("[UpdateIntegration] - Ocorreu um erro: {0}", ex);
                return CreateExceptionReturn(ex);
            }
        }

        private string CreateSuccessfulReturn(string protocol, string additionalData = null, bool success = true)
        {
            MicroFlowMessageReturn microFlowMessageReturn = new MicroFlowMessageReturn();
            microFlowMessageReturn.Success = success;
            microFlowMessageReturn.Protocol = protocol;
            microFlowMessageReturn.MessageCode = MessageEnum.Sucesso;

            if (!string.IsNullOrEmpty(additionalData))
                microFlowMessageReturn.AdditionalData = new CData(additionalData);

            _log.Debug("[CreateSuccessfulReturn] - Retorno montado | Sucesso: {0} | Protocolo: {1}", success, protocol ?? "(sem protocolo)");

            return XmlHelper.XmlSerialize<MicroFlowMessageReturn>(microFlowMessageReturn, false).Replace("{@E@}", string.Empty);
        }

        /// <summary>
        /// The exception's full ToString output, with type, message and stack trace, goes into
        /// AdditionalData. Protocol is left unset.
        /// </summary>
        private string CreateExceptionReturn(System.Exception exception)
        {
            MicroFlowMessageReturn microFlowMessageReturn = new MicroFlowMessageReturn();
            microFlowMessageReturn.Success = false;
            microFlowMessageReturn.MessageCode = MessageEnum.Exception;
            microFlowMessageReturn.AdditionalData = new CData(exception.ToString());

            _log.Debug("[CreateExceptionReturn] - Retorno de exceção montado | Tipo: {0}", exception.GetType().Name);

            return XmlHelper.XmlSerialize<MicroFlowMessageReturn>(microFlowMessageReturn, false).Replace("{@E@}", string.Empty);
        }

        /// <summary>
        /// Creates a new instance on every call, reading the databasePath setting each time. Each
        /// instance asks SQLiteDaoManager for a helper for that path.
        /// </summary>
        private MicroFlowService GetMicroFlowService() 
        {
            var databasePath = WebConfigurationManager.AppSettings["databasePath"];
            _log.Debug("[GetMicroFlowService] - Instanciando MicroFlowService | DatabasePath: {0}", databasePath);
            return new MicroFlowService(databasePath);
        }
    }
}
