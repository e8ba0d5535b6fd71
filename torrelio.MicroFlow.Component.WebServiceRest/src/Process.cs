/*
 * Sends an event batch to a remote REST service over TLS 1.2 with a client certificate, then
 * queries its status by the returned protocol until the batch leaves the in-processing state, and
 * writes the outcome to the component bag. Execute drives everything synchronously. SendAsyncEvent
 * posts the first input parameter as XML, and ConsultAsyncEvent waits and queries once. Only when
 * that answer's status is 1 does ExecuteServiceInBackground take over: it records or resumes the
 * batch through the database helpers and repeats ConsultAsyncEventInProcess up to attempt 10. The
 * _log field, set at the start of Execute, is shared by every method, and statuses come from the
 * cdResposta element (1 in processing, 2 processed, 3 error).
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Security;
using System.Threading.Tasks;
using Microsoft.SqlServer.Server;
using torrelio.MicroFlow.Component.WebServiceRest.Model;
using torrelio.MicroFlow.Component.WebServiceRest.OperacoesdeBanco;
using torrelio.MicroFlow.Component.WebServiceRest.Util;
using torrelio.MicroFlow.Model;
using torrelio.MicroFlow.Model.Components;
using torrelio.MicroFlow.Model.Database;
using torrelio.MicroFlow.Model.Interface;
using torrelio.MicroFlow.Model.Process;
using torrelio.MicroFlow.Core.Manager;
using torrelio.MicroFlow.Logging;
using torrelio.MicroFlow.Util;

namespace torrelio.MicroFlow.Component.WebServiceRest
{
    /// <summary>
    /// Essa classe é responsavel por intergrar o sistema de envio de eventos do e-reinf da Receita Federal, Utlizado para Envio e Consultar o envio dos Eventos
    /// </summary>
    public class Process : IComponent
    {
        /// <summary>
        /// Assigned from the bag at the start of Execute, then used by all the private helpers.
        /// Some helpers call it without the null-conditional operator, so they depend on Execute
        /// having set it first.
        /// </summary>
        private LogHelper _log;

        public string GetComponentName()
        {
            return "WEBSERVICEREST";
        }

        /// <summary>
        /// Returns a template of the configuration XML that Execute deserializes into
        /// WebServiceRestVO. The send and query methods read Url, UrlConsulta and CertificateName
        /// from it.
        /// </summary>
        public string GetComponentSample()
        {
            return $@"<WebServiceRestVO>
                    <Url>Informar a URL do WebService Rest Envio</Url>
                    <UrlConsulta>Informar a URL do WebService Rest Consulta</UrlConsulta>
                    <MethodName>Informar o metodo que vai ser utilizado para comunicação</MethodName>
                    <MethodType>Informar o tipo do metodo: GET, POST, PUT, DELETE, HEAD, OPTIONS, PATCH, MERGE, COPY</MethodType>
                    <RequestFormat>Informar o formato que será enviado ao metodo: JSON, XML, NONE</RequestFormat>
                    <UseProxy>Define se a consulta vai utilizar Proxy. Valores: true ou false</UseProxy>
                    <CertificateName>Nome do certificado a ser capturado no servidor para ser utilizado na consulta</CertificateName>
                    <Proxy>
                        <Url>Define a URL de localização do proxy: http://10.1.1.1:80</Url>
                        <User>Define o usuário do Proxy a ser utilizado</User>
                        <Password>Define a senha do Proxy a ser utilizado</Password>
                    </Proxy>
                    <TimeSpan>Define o tempo que o componente de WS aguardará até executar novamente. É definido em SEGUNDOS.</TimeSpan>
                </WebServiceRestVO>
";
        }

        /// <summary>
        /// Flow: send the batch, poll its status, then decide the outcome from the send response. A
        /// send without a protocol is reported as an error carrying the rejection reason, even
        /// though the poll result was already computed. A batch that polling marks rejected (gateway
        /// timeout or attempt limit) keeps the error flag set there, with the last poll answer.
        /// </summary>
        public void Execute(ComponentBag bag)
        {
            // Must come first, because every later step, including the helpers, logs through this
            // field.
            _log = bag.LogHelper;

            try
            {
                
                _log?.Debug("{0} Conteúdo de Input: {1}", bag.DefaultLogMessage, bag.InputProcess.Document);

                // Both the configuration and the input document are XML. If either fails to
                // deserialize, the catch below makes the exception message the output document and
                // sets HasErrors.
                WebServiceRestVO config = bag.ComponentConfig.ComponentData.ToString().XmlDeserialize<WebServiceRestVO>();

                ActionParams actionRestParams = bag.InputProcess.Document.XmlDeserialize<ActionParams>();

                _log?.Debug("{0} Config: '{1}'.", bag.DefaultLogMessage, bag.ComponentConfig.ComponentData.ToString());
                _log?.Debug("{0} actionParams: '{1}'.", bag.DefaultLogMessage, bag.InputProcess.Document.ToString());
                _log?.Debug("{0} URL Configurada para chamada: {1}", bag.DefaultLogMessage, config.Url);


                // SendAsyncEvent catches its own failures and then returns null, so sendResponse
                // can be null here. In that case the XML parse inside HasSendProtocol throws, and
                // the outer catch reports the failure.
                string sendResponse = SendAsyncEvent(config, actionRestParams);

                _log?.Debug("Chama ConsultAsyncEvent em uma tarefa em segundo plano");
               // ConsultAsyncEvent runs on a thread-pool task while this thread blocks on
               // GetResult. When the batch stays in processing, this can last the 20-second wait
               // plus up to ten rounds of 60 + 5 seconds, about 670 seconds plus request time.
               // GetAwaiter().GetResult() rethrows an escaping exception without wrapping it.
               string result = Task.Run(async () =>
                {
                    _log?.Debug("Iniciando Consulta!");
                    return await ConsultAsyncEvent(config, actionRestParams, sendResponse, bag);
                }).GetAwaiter().GetResult();
                 _log?.Debug(" GetAwaiter().GetResult()! evento processado com sucesso");

                    bag.OutputProcess = new MicroFlowProcess();
                    Utility _utility = new Utility();
                // HasSendProtocol parses the send response again. Only the branch with a protocol
                // uses the query result, and that result is null when the query step caught and
                // logged an exception. In that case the output document is null while HasErrors
                // keeps whatever value polling left.
                if (!_utility.HasSendProtocol(sendResponse))
                {
                    string rejectionReason = _utility.GetRejectionReason(sendResponse);
                    _log?.Debug("Envio rejeitado sem protocolo. Marcando erro. Motivo: {0}", rejectionReason);
                    bag.OutputProcess.Document = rejectionReason;
                    bag.HasErrors = true;
                }
                else
                {
                    _log?.Debug(" GetAwaiter().GetResult()! evento processado com sucesso");
                    bag.OutputProcess.Document = result;
                }


                

            }
            catch (Exception e)
            {
                _log?.Debug("Aconteceu uma Exception: {0}", e);

                // Any exception not handled inside the helpers ends here. A new output holds the
                // exception message, HasErrors is set, and the exception itself is kept on the
                // bag.
                bag.OutputProcess = new MicroFlowProcess();
                bag.OutputProcess.Document = e.Message;
                bag.HasErrors = true;
                bag.Exception = e;
            }

            _log?.Debug("Finalizado metodo execute.");

        }

        /// <summary>
        /// Metodo responsavel por enviar um determinado evento para a RFB, esse metodo chama o metodo ConsultAsyncEvent que tem o compromisso de consultar o status do lote enviado e retornar a resposta do Status e o Documento XML resultante do Status!
        /// </summary>
        /// <param name="config"></param>
        /// <param name="actionParams"></param>
        /// <returns></returns>
        private string SendAsyncEvent(WebServiceRestVO config, ActionParams actionParams)
        {
            // Stays null if any step below throws, because both catch blocks only log. Callers
            // must therefore accept a null response.
            string result = null;
            try
            {



                // Obter o certificado do repositório do Windows
                var certificate = CertificateLoader.LoadX509Certificate(config.CertificateName);

                // Extrair o valor do parâmetro "message" da ActionParams
                string message = actionParams.Params.Select(x => x.Value).FirstOrDefault();

                // The X509Certificate2 built from the loaded certificate is attached to the
                // handler and disposed when this block ends, which is after the response has been
                // read.
                using (var cert2 = new System.Security.Cryptography.X509Certificates.X509Certificate2(certificate))
                {
                    // ServicePointManager settings are process-wide, so this protocol choice also
                    // applies to other connections made through it in the process.
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

                    var _clientHandler = new HttpClientHandler();
                    _clientHandler.ClientCertificates.Add(cert2);
                    // With Manual, the handler presents only the certificates added to
                    // ClientCertificates, here the single loaded one.
                    _clientHandler.ClientCertificateOptions = ClientCertificateOption.Manual;
                    HttpClient client = new System.Net.Http.HttpClient(_clientHandler);

                    _log?.Debug("client : {0}", client);

                    // The body is the first parameter value of the input, whatever that parameter
                    // is named, posted as application/xml to config.Url. With no parameters,
                    // message is null.
                    HttpRequestMessage request = new HttpRequestMessage
                    {
                        Method = System.Net.Http.HttpMethod.Post,
                        RequestUri = new Uri(config.Url),
                        Content = new StringContent(message)
                        {
                            Headers = { ContentType = new MediaTypeHeaderValue("application/xml") }
                        }
                    };

                    // Blocks on Result. SendAsync does not throw for an error status code, so the
                    // body of a rejection or error answer is returned as sendResponse just like a
                    // success.
                    using (HttpResponseMessage response = client.SendAsync(request).Result)
                    {
                        // Obter o conteúdo da resposta
                        result = response.Content.ReadAsStringAsync().Result;
                        // status is the TaskStatus of a second read of the body, not the HTTP
                        // status code, and is used only for the log.
                        var status = response.Content.ReadAsStringAsync().Status;

                        _log.Debug("Resultado emissão evento: {0}", result);
                        _log.Debug("Resultado Status emissão evento: {0}", status);
                    }
                }
            }
            catch (WebException ex)
            {
                
                string resp = new StreamReader(ex.Response.GetResponseStream()).ReadToEnd();

                _log.Debug("Falha emissão evento: {0}", ex);

            }
            catch (Exception ex)
            {
                _log.Debug("Falha emissão evento: {0}", ex?.Message);

                _log.Debug("Falha emissão evento: {0}", ex.InnerException?.InnerException?.Message);
            }

            return result;
        }

        /// <summary>
        /// Metodo responsavel por consultar o Informativo após o envio. Caso o lote continue em processamento, inicia as consultas subsequentes, executando até 10 consultas de tempo em tempo até ser retornado um evento processado
        /// </summary>
        /// <param name="config"></param>
        /// <param name="actionParams"></param>
        /// <param name="sendResponse"></param>
        /// <param name="bag"></param>
        /// <returns></returns>
        public async Task<string> ConsultAsyncEvent(WebServiceRestVO config, ActionParams actionParams, string sendResponse, ComponentBag bag)
        {
            _log?.Debug("entrando no metodo ConsultAsyncEvent: {0}, {1}", sendResponse, bag.Attempts);

            string result = null;
            // A fixed 20-second pause before the first query. It also happens when the send has no
            // protocol and the method returns right away.
            await Task.Delay(TimeSpan.FromSeconds(20));
            try
            {
                
                var certificate = CertificateLoader.LoadX509Certificate(config.CertificateName);
                _log?.Debug("Certificado capturado: {0}", config.CertificateName);
                Utility _utility = new Utility();
                if (_utility != null)
                {
                    // GetNumberProtocol parses sendResponse as XML. A null or non-XML send
                    // response throws here, the catch below logs it, and the method returns null.
                    string protocol = _utility.GetNumberProtocol(sendResponse);

                    _log?.Debug("Iniciando a consulta do documento com protocolo: {0}", protocol);

                    // Without a protocol there is nothing to query, so the send response itself is
                    // returned. Execute then reports it through GetRejectionReason.
                    if (string.IsNullOrEmpty(protocol))
                    {
                        _log?.Debug("Retorno de envio sem protocolo. Consulta assíncrona não será executada.");
                        return sendResponse;
                    }

                    using (var cert2 = new System.Security.Cryptography.X509Certificates.X509Certificate2(certificate))
                    {
               
                        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

                        var _clientHandler = new HttpClientHandler();
                        _clientHandler.ClientCertificates.Add(cert2);
                        _clientHandler.ClientCertificateOptions = ClientCertificateOption.Manual;
                        HttpClient client = new System.Net.Http.HttpClient(_clientHandler); ;

                        // The query URL is UrlConsulta with the protocol appended after a slash.
                        // For example, a base X and protocol 123 give X/123.
                        HttpRequestMessage request = new HttpRequestMessage
                        {
                            Method = HttpMethod.Get,
                            RequestUri = new Uri(config.UrlConsulta + "/" + protocol)
                        };

                        using (HttpResponseMessage response = await client.SendAsync(request))
                        {
                            string resultConsult = await response.Content.ReadAsStringAsync();
                            // GetStatusConsult loads the body as XML before result is assigned. A
                            // non-XML body, such as an HTML gateway page, therefore throws here,
                            // skips polling and makes this method return null.
                            int statusResult = _utility.GetStatusConsult(resultConsult);

                            _log?.Debug("Resultado consulta evento: {0}", resultConsult);
                            _log?.Debug("Resultado Status emissão evento (3 - Erro ao Processar; 2 - Processado; 1 - Em Processamento): {0}", statusResult);

                            result = resultConsult;
                            // Only status 1 (still in processing) starts polling. Status 2, status
                            // 3 or any other code returns this first answer as it is.
                            if (statusResult == 1)
                            {
                                _log?.Debug("Iniciando consulta de lote em processamento: {0}", protocol);

                                // The polling result replaces this answer.
                                // ExecuteServiceInBackground returns the value handed to it unless
                                // one of its rounds sets a new one.
                                result = await ExecuteServiceInBackground(config, actionParams, sendResponse, bag, result);
                            }
                        }
                    }
                }
                else
                {
                    _log?.Debug("O objeto _utility não foi inicializado corretamente.");
                }

            }
            catch (WebException ex)
            {
                string resp = new StreamReader(ex.Response.GetResponseStream()).ReadToEnd();
                _log?.Debug("Falha emissão evento: {0}", ex);

            }
            catch (Exception ex)
            {
                _log?.Debug("Falha emissão evento: {0}", ex?.Message);

                _log?.Debug("Falha emissão evento: {0}", ex.InnerException?.InnerException?.Message);
            }

            return result;
        }

        /// <summary>
        /// Esse metodo é chamado caso o lote vá para a consulta em processamento, e é responsavel por fazer as consultas subsequentes
        /// </summary>
        /// <param name="config"></param>
        /// <param name="actionParams"></param>
        /// <param name="sendResponse"></param>
        /// <param name="bag"></param>
        /// <param name="result"></param>
        private async Task<string> ExecuteServiceInBackground(WebServiceRestVO config, ActionParams actionParams, string sendResponse, ComponentBag bag, string result)
        {

            try
            {

                _log?.Debug("Executando metodo ExecuteServiceInBackground");

                Utility _utility = new Utility();
                SaveToDataBase _saveToData = new SaveToDataBase();
                UpdateToDataBase _updateToDataBase = new UpdateToDataBase();
                // Attempt counter for this run. It starts at 1 for a new protocol; for a known
                // protocol the stored counts below can raise it, so polling resumes from a later
                // attempt.
                int tentativaAtual = 1;

                string protocol = _utility.GetNumberProtocol(sendResponse);

                _log?.Debug("Iniciando verificação se o Protcolo ja Existe na Base: {0}", protocol);

                // Decides between resuming a batch already stored and recording a new one.
                bool protocolExists = _saveToData.CheckProtocolExists(protocol, bag);

                _log?.Debug("Protocol ja existe na Base? : {0}", protocolExists.ToString());


                string xml = actionParams.Params.Select(x => x.Value).FirstOrDefault();


                if (protocolExists)
                {
                    // Recuperar documentos com status = 2
                    List<string> documentosComStatus2 = _saveToData.GetDocumentosComStatus2(bag);

                    _log?.Debug("Verificando quantidade de docomuntos em Processamento: {0}", documentosComStatus2.Count);


                    // tentativaAtual ends as one more than the stored count of the last listed
                    // entry whose count is below 10. For example, stored counts 3 and then 7 give
                    // 8, while entries at 10 or more leave the value unchanged.
                    foreach (string protocolo in documentosComStatus2)
                    {
                        // Recuperar o número de tentativas registradas para o protocolo atual
                        int numTentativasRegistradas = _saveToData.GetNumTentativas(protocolo, bag);

                        _log?.Debug("Verificando tentativa atual do documento: {0}, Tentativa {1}", protocolo, numTentativasRegistradas);


                        // Incrementar o número da tentativa se necessário
                        if (numTentativasRegistradas < 10)
                        {
                            tentativaAtual = numTentativasRegistradas + 1;
                        }
                    }

                }
                else
                {
                    _log.Debug("Iniciando Gravação dos registros na tabela");
                    // A protocol not found in the database is recorded from the full send
                    // response, with the current time, before polling starts.
                    _saveToData.SaveToDatabase(sendResponse, 1, DateTime.Now, 1, bag);
                }


                // Each round waits 60 seconds here and 5 more inside ConsultAsyncEventInProcess
                // before querying. A new batch therefore gets at most 10 rounds of about 65
                // seconds, and resuming at attempt 8 leaves 3 rounds.
                while (tentativaAtual <= 10)
                {
                    _log?.Debug("Iniciando Consulta. Tentativa: {0}", tentativaAtual);

                    // Aguardar 1 minuto (60 segundos)
                    await Task.Delay(TimeSpan.FromSeconds(60));

                    _log?.Debug("Entrando no metodo ConsultAsyncEventInProcess: {0}", tentativaAtual);

                    // ConsultAsyncEventInProcess returns null when its request, read or parse
                    // fails. Contains on a null response then throws, and the outer catch ends the
                    // loop.
                    string response = await ConsultAsyncEventInProcess(config, actionParams, sendResponse, bag, tentativaAtual);

                    // A gateway HTML page is not XML, so it must be caught before GetStatusConsult
                    // parses it. The batch is marked rejected, the step is flagged as an error and
                    // the loop stops, returning the gateway page.
                    if (response.Contains("<html><body><h1>504 Gateway Time-out</h1>The server didn't respond in time.</body></html>") || response.StartsWith("<html><body>"))
                    {
                        _log.Debug("Erro de Time-Out com API da receita federal. o Evento sera Rejeito! Nessecario Renvio via Portal!");

                        // The event Id is read from the original input XML and the protocol from
                        // the send response, because the gateway page carries neither.
                        string iDevento = _utility.GetNumberIdEvento(xml);
                        string protocolProces = _utility.GetNumberProtocol(sendResponse);

                        _log.Info("DocId encontrado: " + iDevento + ", Numero do Protocolo: " + protocolProces);

                        // Both tables are updated with the same protocol, and the documents update
                        // also receives the event Id.
                        _updateToDataBase.UpdateStatusForForTbProcess(protocolProces, bag);
                        _updateToDataBase.UpdateStatusForTbDocuments(protocolProces, bag, iDevento);

                        result = response;
                        bag.HasErrors = true;
                        break;

                    }

                    // Parsed only after the HTML check. A body that is neither XML nor caught by
                    // that check throws here and ends the loop through the catch below.
                    int statusResult = _utility.GetStatusConsult(response);
                    _log?.Debug("Resultado da Consulta ( 1 - Em Processamento; 2 - Processado Com sucesso; 3 - Erro ao Processar; ): {0}", statusResult);

                    // Atualizar status e tentativa do Evento, somente a cada minuto
                    if (tentativaAtual > 1 && tentativaAtual <= 10 && statusResult == 1)
                    {
                        string protocolUpdate = _utility.GetNumberProtocol(result);
                        _log?.Debug("Lote ainda em processamento: {0}", protocolUpdate);
                        _log?.Debug("Fazendo Update na TbProcessBatch UpdateNextConsultationTimeAndAttempt : {0}", protocolUpdate);
                        _updateToDataBase.UpdateNextConsultationTimeAndAttempt(protocolUpdate, tentativaAtual, bag, DateTime.Now.AddSeconds(30));
                    }

                    // Caso a tentativa odasse alterar o Status para sucesso, diferente de EmProcessamento, descontinua todo o processamento
                    if (statusResult != 1)
                    {
                        _log?.Debug("Lote Processado (2 - Processado; 3 - Erro ao Processar): {0}", statusResult);

                        // Here the protocol is read from the latest answer rather than from
                        // result.
                        string protocolsave = _utility.GetNumberProtocol(response);

                        _log?.Debug("Fazendo Update tbProcessBatch: {0}", protocolsave);

                        // Status 2 is recorded as success with 0. Every other final status is
                        // recorded as error with 1, including 8, 9, 99 and the 3 that
                        // GetStatusConsult returns for a missing or non-numeric code.
                        if (statusResult == 2)
                            _updateToDataBase.UpdateStatusForSucess(0, protocolsave, bag);
                        else
                            _updateToDataBase.UpdateStatusForError(1, protocolsave, bag);

                        result = response;

                        return result;
                    }
                    else if (tentativaAtual == 10)
                    {
                        // Reached only when attempt 10 still answers 1. The batch is rejected as
                        // on a gateway timeout, but the protocol comes from the last answer, and
                        // HasErrors is set before the loop stops.
                        result = response;

                        string iDevento = _utility.GetNumberIdEvento(xml);
                        string protocolProces = _utility.GetNumberProtocol(result);

                        _log?.Debug("O lote atingiu o limite de consulta, será rejeitado o envio do envento e sera nescesario reprocessar o mesmo via portal. Protocolo: {0}, IdEvento: {1}", protocolProces, iDevento);

                        _log.Info("DocId encontrado: " + iDevento + ", Numero do Protocolo: " + protocolProces);

                        _updateToDataBase.UpdateStatusForForTbProcess(protocolProces, bag);
                        _updateToDataBase.UpdateStatusForTbDocuments(protocolProces, bag, iDevento);

                        bag.HasErrors = true;
                        break;
                    }
                    tentativaAtual++;
                }
            }
            catch (Exception ex)
            {
                // Any failure here, whether a database call, an XML parse or a null response, is
                // only logged. The method then returns whatever result holds, which is the value
                // passed in unless a round replaced it.
                _log?.Debug("Falha ao executar o serviço em segundo plano: {0}", ex.Message);
            }

            return result;

        }

        /// <summary>
        /// Esse Metodo faz a consulta de eventos que se encontram em processamento
        /// </summary>
        /// <param name="config"></param>
        /// <param name="actionParams"></param>
        /// <param name="sendResponse"></param>
        /// <param name="bag"></param>
        /// <param name="tentativaAtual"></param>
        /// <returns></returns>
        private async Task<string> ConsultAsyncEventInProcess(WebServiceRestVO config, ActionParams actionParams, string sendResponse, ComponentBag bag, int tentativaAtual)
        {
            _log?.Debug("Entrando no método ConsultAsyncEventInProcess Tentativa: {0}", tentativaAtual);

            string result = null;
            // Adds 5 seconds to the 60-second wait of each polling round.
            await Task.Delay(TimeSpan.FromSeconds(5));
            try
            {

                var certificate = CertificateLoader.LoadX509Certificate(config.CertificateName);
                _log?.Debug("Certificate: {0}", config.CertificateName);
                Utility _utility = new Utility();
                if (_utility != null)
                {
                    // Uses the protocol from the original send response, so every round queries
                    // the same URL.
                    string protocol = _utility.GetNumberProtocol(sendResponse);

                    _log?.Debug("Iniciando a consulta do documento com protocolo: {0}", protocol);

                    if (string.IsNullOrEmpty(protocol))
                    {
                        // Returns the send response without querying. The caller then runs its
                        // HTML check and GetStatusConsult on it.
                        return sendResponse;
                    }

                    using (var cert2 = new System.Security.Cryptography.X509Certificates.X509Certificate2(certificate))
                    {

                        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

                        var _clientHandler = new HttpClientHandler();
                        _clientHandler.ClientCertificates.Add(cert2);
                        _clientHandler.ClientCertificateOptions = ClientCertificateOption.Manual;
                        HttpClient client = new System.Net.Http.HttpClient(_clientHandler); ;

                        HttpRequestMessage request = new HttpRequestMessage
                        {
                            Method = HttpMethod.Get,
                            RequestUri = new Uri(config.UrlConsulta + "/" + protocol)
                        };

                        using (HttpResponseMessage response = await client.SendAsync(request))
                        {
                            string resultConsult = await response.Content.ReadAsStringAsync();
                            // The status is parsed before result is assigned, so a non-XML body
                            // makes this method return null. The value is only logged here; the
                            // caller parses the body again to decide.
                            int statusResult = _utility.GetStatusConsult(resultConsult);

                            _log?.Debug("Resultado consulta evento que estava em procesamento: {0}", resultConsult);
                            _log?.Debug("Resultado Status emissão evento (3 - Erro ao Processar; 2 - Processado; 1 - Em Processamento): {0}", statusResult);

                            result = resultConsult;
                        }
                    }
                }
                else
                {
                    _log?.Debug("O objeto _utility não foi inicializado corretamente.");
                }
            }
            catch (WebException ex)
            {
                // Lê a resposta do erro
                string resp = new StreamReader(ex.Response.GetResponseStream()).ReadToEnd();
                _log?.Debug("Falha emissão evento: {0}", ex);

            }
            catch (Exception ex)
            {
                _log?.Debug("Falha emissão evento: {0}", ex?.Message);

                _log?.Debug("Falha emissão evento: {0}", ex.InnerException?.InnerException?.Message);
            }

            return result;
        }

    }

}
