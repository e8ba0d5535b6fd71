/*
 * Request written as cancNFe: versao is an attribute, and the infCanc child carries Id as an
 * attribute and its other fields as child elements.
 */
using System.Xml.Serialization;

namespace lorlaTra.Client.Interface.Model.Documents.NFe._310
{
    public class NFeCancNFe310VO : XmlDataBaseClass
    {
        [XmlAttribute(AttributeName="versao")]
        public string versao;
        [XmlElement(ElementName="infCanc")]
        public NFeInfCanc310VO infCanc;
    }

    public class NFeInfCanc310VO : XmlDataBaseClass
    {
        [XmlAttribute(AttributeName="Id")]
        public string Id;
        public string tpAmb;
        public string xServ;
        public string chNFe;
        public string nProt;
        public string xJust;
	}
}
