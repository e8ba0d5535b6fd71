/*
 * Additional control data for an NFe document; each public string field becomes a child element of
 * the same name, and fields left null are omitted.
 */
using System.Xml.Serialization;
using System.Collections;

namespace lorlaTra.Client.Interface.Model.Documents.NFe._310
{
    public class DadosAdic : XmlDataBaseClass
    {
        public string ERPControl;
        public string PrinterKey;
        public string Cont_PrinterKey;
        public string NaoImprimirDocumento;
        public string CodNFe;
        public string SisOrig;
        public string Org_ID;
        public string ORDER_RELEASE;
        public string DOMINIO;
        public string Versao;
        public string CONDPAGTO;

        /// <summary>
        /// Holds strings only; each item is written as its own B2B element with no wrapper, so an
        /// empty list writes nothing.
        /// </summary>
        [XmlElement(ElementName="B2B", Type=typeof(string))]
        public ArrayList B2B = new ArrayList();
	}
}
