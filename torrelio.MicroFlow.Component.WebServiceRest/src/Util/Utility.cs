/*
 * Reads values out of XML answers from the remote service: the status code, the batch protocol,
 * the event Id and a rejection text. Each method parses its own input. All of them except
 * GetRejectionReason let parse errors propagate to the caller. Process uses HasSendProtocol to
 * decide whether a send was accepted and GetStatusConsult to drive polling.
 */
using torrelio.MicroFlow.Util;
using System.Xml;

namespace torrelio.MicroFlow.Component.WebServiceRest.Util
{
    public class Utility
    {
        public int GetStatusConsult(string result)
        {
            // Parse XML
            XmlDocument xmlDoc = new XmlDocument();
            // A malformed or null body throws here, before the XPath lookup on the document's
            // InnerXml.
            xmlDoc.LoadXml(result);

            var statusResult = XmlHelper.GetValueByXPathComplete(xmlDoc.InnerXml, "//cdResposta", true);

            int status;
            // Any value that is not an integer, including null or empty, falls back to 3. The
            // caller then treats the batch as finished with an error instead of polling again.
            if (int.TryParse(statusResult, out status))
            {
                return status;
            }
            else
            {
                return 3;
            }

            
        }

        public string GetNumberProtocol(string sendResponse)
        {
            // Parse XML
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(sendResponse);

            // Verificar o valor de protocoloEnvio
            var protocolNode = XmlHelper.GetValueByXPathComplete(xmlDoc.InnerXml, "//protocoloEnvio", true);

			// The helper's value is returned unchanged, and HasSendProtocol treats null, empty or
			// whitespace as no protocol.
			return protocolNode;
			
        }

        public string GetNumberIdEvento(string result)
        {
            // Parse XML
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(result);

            XmlNamespaceManager nsMgr = new XmlNamespaceManager(xmlDoc.NameTable);
            // The reinf prefix lets the XPath below match the eventos and evento elements in their
            // namespace. An unprefixed path would not select namespaced elements.
            nsMgr.AddNamespace("reinf", "http://www.reinf.esocial.gov.br/schemas/envioLoteEventosAssincrono/v1_00_00");
            nsMgr.AddNamespace("evt", "http://www.reinf.esocial.gov.br/schemas/evtTomadorServicos/v2_01_02");

            // Selecionar o nó evento
            XmlNode eventoNode = xmlDoc.SelectSingleNode("//reinf:eventos/reinf:evento", nsMgr);
            // Returns null when no evento element is found, and also when that element has no Id
            // attribute.
            if (eventoNode != null && eventoNode.Attributes != null)
            {
                // Extrair o valor do atributo Id
                string idEventoValue = eventoNode.Attributes["Id"]?.Value;

                return idEventoValue;
            }
            else
            {
                 return null;
            }
        }

        public bool HasSendProtocol(string sendResponse)
        {
            return !string.IsNullOrWhiteSpace(GetNumberProtocol(sendResponse));
        }

        public string GetRejectionReason(string xmlResponse)
        {
            if (string.IsNullOrWhiteSpace(xmlResponse))
                return "Lote rejeitado pela RFB sem protocolo de envio.";

            try
            {
                // First tries a plain path to the first occurrence's descricao. It then falls back
                // to matching by local-name, which also finds those elements when they carry a
                // namespace.
                string descricao = XmlHelper.GetValueByXPathComplete(xmlResponse, "//ocorrencias/ocorrencia[1]/descricao", true);
                if (string.IsNullOrWhiteSpace(descricao))
                    descricao = XmlHelper.GetValueByXPathComplete(xmlResponse, "//*[local-name()='ocorrencia'][1]/*[local-name()='descricao']", true);

                string descResposta = XmlHelper.GetValueByXPathComplete(xmlResponse, "//descResposta", true);
                string codigo = XmlHelper.GetValueByXPathComplete(xmlResponse, "//ocorrencias/ocorrencia[1]/codigo", true);

                // Order of preference: the description, prefixed with its code when one exists
                // (codigo 123 with descricao X gives "123: X"), then descResposta, then the fixed
                // message.
                if (!string.IsNullOrWhiteSpace(descricao))
                    return string.IsNullOrWhiteSpace(codigo) ? descricao : $"{codigo}: {descricao}";

                if (!string.IsNullOrWhiteSpace(descResposta))
                    return descResposta;

                return "Lote rejeitado pela RFB sem protocolo de envio.";
            }
            catch
            {
                // Any failure while reading the XML also gives the fixed message, so callers
                // always receive some reason text.
                return "Lote rejeitado pela RFB sem protocolo de envio.";
            }
        }


        /// <summary>
        /// Status codes of the query answers. Values 1, 2 and 3 match the codes logged and compared
        /// in Process.
        /// </summary>
        public enum StatusRetorno
        {
            Sucesso = 2,
            Erro = 3,
            EmProcessamento = 1,
            ErroConsulta = 8,
            LoteNaoEncontrafo = 9,
            ErroInternoReinf = 99

        }
    }
}
