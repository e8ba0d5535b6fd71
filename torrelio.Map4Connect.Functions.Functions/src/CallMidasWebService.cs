/*
 * Exposes a web-service consult as a callable function that takes five positional parameters. It
 * calls SynchronousConsult on the injected IMidasWS and turns any exception into an error return
 * with code 999. An error, whether it comes from the service or from that exception, is returned
 * as "code - description" text. Otherwise the return is serialized to XML and three namespace
 * declarations are stripped. The result is then either the whole XML or the value found at the
 * given XPath.
 */
using torrelio.Map4Connect.Functions.Interface;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using torrelio.Map4Connect.Functions.Midas;
using torrelio.Map4Connect.Functions.Helpers;
using torrelio.Map4Connect.Functions.MidasWS;

namespace torrelio.Map4Connect.Functions.Functions
{
    public class CallMidasWebService : FunctionMemberImpl
    {
        /// <summary>
        /// The injected service, or the SOAP proxy when the host uses the parameterless constructor.
        /// </summary>
        private IMidasWS _midasWS;
        [ExcludeFromCodeCoverage]
        public CallMidasWebService()
        {
            _midasWS = new MidasBRService();
        }
        [ExcludeFromCodeCoverage]
        public CallMidasWebService(IMidasWS midasBrService)
        {
            _midasWS = midasBrService;
        }

        [ExcludeFromCodeCoverage]
        public override string Name { get { return "CallMidasWebService"; } }

        [ExcludeFromCodeCoverage]
        public override string FunctionDescription { get { return "Consulta uma determinada operação no WebService da MIDAS"; } }

        [ExcludeFromCodeCoverage]
        public override string FunctionReturnDescription { get { return "Retorna o Xml inteiro de retorno, ou o valor de um XPATH específico"; } }

        [ExcludeFromCodeCoverage]
        public override List<FunctionParameterInfo> FunctionParameterInfo
        {
            get
            {
                // The list order is the contract: Execute reads pars[0] through pars[4] by
                // position in exactly this order.
                return new List<FunctionParameterInfo>() {
                    new FunctionParameterInfo()
                    {
                        Name = "URL",
                        Description = "URL em que será realizada a consulta MIDAS",
                        Required = true
                    },
                    new FunctionParameterInfo()
                    {
                        Name = "Retorno",
                        Description = "XPATH do valor de retorno do método | String vazia para retornar todo o retorno do WS",
                        Required = true
                    },
                    new FunctionParameterInfo()
                    {
                        Name = "Chave de Consulta",
                        Description = "Chave que será utilizada na consulta",
                        Required = true
                    },
                    new FunctionParameterInfo()
                    {
                        Name = "Tipo de Consulta",
                        Description = "Tipo de consulta. Ex.: SimplesNacional",
                        Required = true
                    },
                    new FunctionParameterInfo()
                    {
                        Name = "Parâmetros de Consulta",
                        Description = "Necessário para consulta da operação desejada. Estes parametros vão dentro de um CDATA. Ex.: CPNJ=12345678901234",
                        Required = true
                    }
                };
            }
        }

        public override object Execute(object[] pars)
        {
            DataReturn midasReturn;

            // Convert.ToString turns a null parameter into an empty string, so a null XPath later
            // means "return the whole XML". Fewer than five entries in pars throws before the try
            // block.
            var url = Convert.ToString(pars[0]);
            var xPath = Convert.ToString(pars[1]);
            // The third listed parameter goes into the operation argument and the fourth into the
            // query argument, following the argument order url, operation, query, data.
            var operation = Convert.ToString(pars[2]);
            var query = Convert.ToString(pars[3]);
            var data = Convert.ToString(pars[4]);

            try
            {
                // This is the only call inside the try block, so later XML and XPath failures are
                // not converted into an error return.
                midasReturn = _midasWS.SynchronousConsult(url, operation, query, data);
            }
            catch (Exception ex)
            {
                // A client-side failure becomes a DataReturn flagged as an error, so callers get
                // the same text format as for service errors, for example "999 - " followed by the
                // exception message.
                midasReturn = new DataReturn()
                {
                    HasError = true,
                    ErrorCode = 999,
                    ErrorDesc = ex.Message
                };
            }

            // The error check runs before serialization, so an error return never reaches the
            // namespace stripping or the XPath lookup.
            var errorMessage = ValidateErrorReturn(midasReturn);
            if (!string.IsNullOrEmpty(errorMessage))
                return errorMessage;

            // Removing the default namespace declaration lets an unprefixed XPath match the
            // element names directly.
            var xmlContent = RemoveMidasNamespace(midasReturn);

            // An empty XPath, including one that came from a null parameter, returns the full XML
            // unchanged.
            if (string.IsNullOrEmpty(xPath))
                return xmlContent;

            return XmlHelper.GetValueByXPathComplete(xmlContent, xPath, null);
        }

        private string ValidateErrorReturn(DataReturn midasReturn)
        {
            var errorMessage = "{0} - {1}";

            // An empty string signals success to Execute, which only returns early on a non-empty
            // message.
            if (!midasReturn.HasError)
                return string.Empty;
            
            // ErrorCode 999 with ErrorDesc "Timeout" gives "999 - Timeout".
            errorMessage = string.Format(errorMessage, midasReturn.ErrorCode, midasReturn.ErrorDesc);

            return errorMessage;
        }

        private string RemoveMidasNamespace(DataReturn midasReturn)
        {
            string xmlResult = midasReturn.XmlSerialize(false, false);
            // These replacements are literal text matches that include the leading space. A
            // declaration written with different spacing, quoting or prefix stays in the XML.
            xmlResult = xmlResult.Replace(" xmlns=\"http://simconsultas.com.br/\"", string.Empty);
            xmlResult = xmlResult.Replace(" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\"", string.Empty);
            xmlResult = xmlResult.Replace(" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"", string.Empty);

            return xmlResult;
        }
    }
}
