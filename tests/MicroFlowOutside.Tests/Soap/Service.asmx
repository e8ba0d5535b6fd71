<%@ WebService Language="C#" Class="ReinfConsulta" %>
// SOAP service for the WEBSERVICE (059) test: 059 reads its WSDL, compiles a proxy and calls it.
using System.Web.Services;
using System.Xml;

[WebService(Namespace = "http://teste.local/reinf")]
public class ReinfConsulta : WebService
{
    [WebMethod]
    public string ConsultarLote(string protocolo, int tentativa)
    {
        return string.Format("Lote {0}: consulta {1}", protocolo, tentativa);
    }

    [WebMethod]
    public XmlElement ContarEventos(XmlNode lote)
    {
        var doc = new XmlDocument();
        doc.LoadXml(string.Format("<retorno eventos=\"{0}\" />", lote.SelectNodes("//evento").Count));
        return doc.DocumentElement;
    }
}
