/*
 * Document whose root element is procCancNFCe, pairing the cancNFe request with its retCancNFe
 * result.
 */
using System.Xml.Serialization;

namespace lorlaTra.Client.Interface.Model.Documents.NFe._310
{
    [XmlRoot(ElementName="procCancNFCe")]
    public class NFeProcCancNFe310VO : XmlDataBaseClass
    {
        [XmlAttribute(AttributeName="versao")]
        public string versao;
        [XmlElement(ElementName="cancNFe")]
        public NFeCancNFe310VO cancNFe;
        [XmlElement(ElementName="retCancNFe")]
        public NFeRetCancNFe310VO retCancNFe;
    }
}
