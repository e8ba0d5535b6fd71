/*
 * Maps the enviNFe batch element, which carries one NFe document with version, batch id and
 * indSinc defaults that apply unless the caller replaces them.
 */
using System.Xml.Serialization;

namespace lorlaTra.Client.Interface.Model.Documents.NFe._400
{
    [XmlRoot(ElementName = "enviNFe")]
    public class EnviNFe : _310.XmlDataBaseClass
    {
        [XmlAttribute(AttributeName = "versao")]
        public string versao = "4.00";
        [XmlElement(ElementName = "idLote")]
        public string IdLote = "0000000000001";
        [XmlElement(ElementName = "indSinc")]
        public string IndSinc = "0";
        [XmlElement(ElementName = "NFe")]
        public NFeNFe400VO NFe;
    }
}
