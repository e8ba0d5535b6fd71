namespace lorlaTra.Mapper.Functions.MidasWS {
    using System.ComponentModel;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml;
    using System.Xml.Serialization;

    /// <summary>
    /// SOAP proxy of the MIDAS web service (namespace http://simconsultas.com.br/); the address is
    /// given by the caller through Url.
    /// </summary>
    [WebServiceBindingAttribute(Name = "MidasBRServiceSoap", Namespace = "http://simconsultas.com.br/")]
    [DesignerCategoryAttribute("code")]
    public partial class MidasBRService : SoapHttpClientProtocol {

        [SoapDocumentMethodAttribute("http://simconsultas.com.br/ConsultaSincrona", RequestNamespace = "http://simconsultas.com.br/", ResponseNamespace = "http://simconsultas.com.br/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public DataReturn ConsultaSincrona(string chave, string tipo, string parametros) {
            object[] results = this.Invoke("ConsultaSincrona", new object[] { chave, tipo, parametros });
            return ((DataReturn)(results[0]));
        }
    }

    /// <summary>
    /// Reply of a MIDAS query: the error flags, and the queried data as the elements the service
    /// sends after them.
    /// </summary>
    [XmlTypeAttribute(Namespace = "http://simconsultas.com.br/")]
    public partial class DataReturn {

        public bool HasError { get; set; }

        public int ErrorCode { get; set; }

        public string ErrorDesc { get; set; }

        [XmlAnyElementAttribute()]
        public XmlElement[] Any { get; set; }
    }
}
