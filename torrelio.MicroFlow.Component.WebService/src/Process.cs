/*
 * Runs one configured web service call as a workflow step and puts its reply into the step's
 * output document. Execute deserializes the component config into a WebServiceVO and the input
 * document into ActionParams, and optionally sets the input's wait interval. ProcessCall then
 * builds a ProxyExecutor from the certificate, service, method, URL and optional proxy, invokes it
 * and turns the reply into text. Any exception is caught in Execute, which writes the message as
 * output, counts the attempt and flags the error.
 */
using torrelio.MicroFlow.Component.WebService.Model;
using torrelio.MicroFlow.Logging;
using torrelio.MicroFlow.Model.Components;
using torrelio.MicroFlow.Model.Database;
using torrelio.MicroFlow.Model.Interface;
using torrelio.MicroFlow.Model.Process;
using torrelio.MicroFlow.Util;
using System;
using System.Globalization;
using System.Xml;

namespace torrelio.MicroFlow.Component.WebService
{
    public class Process : IComponent
    {
        #region Private Member Variables

        /// <summary>
        /// Assigned from the bag at the start of every Execute, so ProcessCall logs through the
        /// logger of the current run and depends on Execute having set it first.
        /// </summary>
        private LogHelper _log;

        #endregion

        #region IComponent Members

        /// <summary>
        /// Retorna o nome de identificação do componente
        /// </summary>
        /// <returns>String</returns>
        public string GetComponentName()
        {
            return "WEBSERVICE";
        }

        /// <summary>
        /// Retorna um XML de exemplo de configuração do componente
        /// </summary>
        /// <returns>String</returns>
        public string GetComponentSample()
        {
            return "<WebServiceVO>\r\n " +
                "   <Url>Aqui vai a URL do WebService a ser consultado</Url>\r\n " +
                "   <ServiceName>Nome de serviço definido dentro do WebService</ServiceName>\r\n " +
                "   <MethodName>Nome do método a ser chamado dentro do WebService</MethodName>\r\n " +
                "   <CertificateName>Nome do certificado a ser capturado no servidor para ser utilizado na consulta</CertificateName>\r\n " +
                "   <UseSecurityProtocol>Define se a consulta vai utilizar SSL. Valores: true ou false</UseSecurityProtocol>\r\n " +
                "   <UseProxy>Define se a consulta vai utilizar Proxy. Valores: true ou false</UseProxy>\r\n " +
                "   <Proxy>\r\n " +
                "       <Url>Define a URL de localização do proxy: http://10.1.1.1:80</Url>\r\n " +
                "       <User>Define o usuário do Proxy a ser utilizado</User>\r\n " +
                "       <Password>Define a senha do Proxy a ser utilizado</Password>\r\n " +
                "   </Proxy>\r\n " +
                "   <TimeSpan>Define o tempo que o componente de WS aguardará até executar novamente. É definido em SEGUNDOS.</TimeSpan>\r\n" +
                "</WebServiceVO>";
        }

        /// <summary>
        /// Realiza a execução da rotina de processamento do componente
        /// </summary>
        /// <param name="bag">Dados de entrada e saída do processamento</param>
        public void Execute(ComponentBag bag)
        {
            _log = bag.LogHelper;

            try
            {
                // Malformed XML in either the config or the input throws here, before any call is
                // made, and ends in the catch below.
                WebServiceVO service = XmlHelper.XmlDeserialize<WebServiceVO>(bag.ComponentConfig.ComponentData.ToString());
                ActionParams actionParams = XmlHelper.XmlDeserialize<ActionParams>(bag.InputProcess.Document);

                // A non-numeric value such as "abc" makes Convert.ToInt32 throw and fails the
                // whole step, while an empty or missing value leaves the input's interval
                // unchanged.
                if (!String.IsNullOrEmpty(service.TimeSpan))
                    bag.InputProcess.TimeSpan = Convert.ToInt32(service.TimeSpan);

                string response = ProcessCall(service, actionParams, bag);

                bag.OutputProcess = new MicroFlowProcess();
                bag.OutputProcess.Document = response;
            }
            catch (Exception ex)
            {
                // The output is replaced with the exception message, so the next step sees why
                // this one failed instead of a partial reply.
                bag.OutputProcess = new MicroFlowProcess();
                bag.OutputProcess.Document = ex.Message;

                bag.Attempts++;
                bag.HasErrors = true;
                bag.Exception = ex;
            }
        }

        #endregion

        #region Private Methods

        private string ProcessCall(WebServiceVO config, ActionParams actionParams, ComponentBag bag)
        {
            var certificate = CertificateLoader.LoadX509Certificate(config.CertificateName);
            var executer = new ProxyExecutor();
            executer.ActionParams = actionParams;
            // When UseProxy is false, null is passed, so a filled-in Proxy section is ignored.
            executer.Initialize(config.ServiceName, config.MethodName, config.Url, certificate,
                config.UseSecurityProtocol, _log, config.UseProxy ? config.Proxy : null);

            _log.Debug("{0} Iniciando chamada do webservice: '{1}'.", bag.DefaultLogMessage, config.Url);
            var response = executer.Invoke();

            // The reply is turned into text in this order. An XmlElement, matched by exact type,
            // yields its OuterXml. An IConvertible such as the decimal 1.5 becomes "1.5" under the
            // invariant culture in every locale. Any other object is XML-serialized, and null
            // stays null, which leaves the output document null.
            if (response != null && response.GetType() == typeof(XmlElement))
                response = ((XmlElement)response).OuterXml;
            else if (response is IConvertible)
                response = Convert.ToString(response, CultureInfo.InvariantCulture);
            else if (response != null)
                response = SerializeResponse(response);

            _log.Debug("{0} Consulta realizada sem erros no WebService", bag.DefaultLogMessage);
            _log.Debug("{0} Conteúdo de retorno do webservice: '{1}'.", bag.DefaultLogMessage, response as string);

            return response as string;
        }

        /// <summary>
        /// The serializer is built from the runtime type. A type XmlSerializer cannot handle throws
        /// here, and the exception reaches Execute's catch.
        /// </summary>
        private static string SerializeResponse(object value)
        {
            var serializer = new System.Xml.Serialization.XmlSerializer(value.GetType());
            using (var writer = new System.IO.StringWriter(CultureInfo.InvariantCulture))
            {
                serializer.Serialize(writer, value);
                return writer.ToString();
            }
        }

        #endregion
    }
}
