/*
 * Document with root element nfceProc, pairing NFe with its protNFe and carrying versao as an
 * attribute.
 */
using System.Xml.Serialization;


namespace lorlaTra.Client.Interface.Model.Documents.NFe._310
{
    [XmlRoot(ElementName="nfceProc")]
    public class NFeProcNFe310VO : XmlDataBaseClass
    {
        [XmlAttribute(AttributeName="versao")]
        public string versao;
        [XmlElement(ElementName="NFe")]
        public NFeNFe310VO NFe;
        [XmlElement(ElementName="protNFe")]
        public NFeProtNFe310VO protNFe;
    }
}
