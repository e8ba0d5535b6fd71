/*
 * Wrapper written as NFe that holds the infNFe content.
 */
using System.Xml.Serialization;

namespace lorlaTra.Client.Interface.Model.Documents.NFe._310
{
    public class NFeNFe310VO : XmlDataBaseClass
    {
        [XmlElement(ElementName="infNFe")]
        public NFeInfNFe310VO infNFe;
    }
}
