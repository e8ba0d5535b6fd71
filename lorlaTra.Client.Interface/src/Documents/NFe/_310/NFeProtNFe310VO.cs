/*
 * Protocol written as protNFe: versao is an attribute, and infProt carries Id as an attribute with
 * its other strings as child elements.
 */
using System.Xml.Serialization;

namespace lorlaTra.Client.Interface.Model.Documents.NFe._310
{
	public class NFeProtNFe310VO : XmlDataBaseClass
	{
        [XmlAttribute(AttributeName="versao")]
        public string versao;
        [XmlElement(ElementName="infProt")]
        public NFeInfProt310VO infProt;
	}
	
    /// <summary>
    /// Every value is kept as received text, and no field is parsed or checked here.
    /// </summary>
    public class NFeInfProt310VO : XmlDataBaseClass
    {
        [XmlAttribute(AttributeName="Id")]
        public string Id;
        public string tpAmb;
        public string verAplic;
        public string chNFe;
        public string dhRecbto;
        public string nProt;
        public string digVal;
        public string cStat;
        public string xMotivo;
    }
}
