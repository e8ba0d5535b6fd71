/*
 * Root enviNFe message for XML serialization, wrapping one NFe with a versao attribute and preset
 * idLote and indSinc values that callers may overwrite.
 */
using System.Xml.Serialization;
using torrelio.MicroFlow.Model.Util;

namespace torrelio.MicroFlow.CustomUtil.Model.NFe._400
{
    [XmlRoot(ElementName = "enviNFe")]
    public class EnviNFeVO: CustomClonable
    {
        [XmlElement(ElementName = "NFe")]
        public NFeNFe400VO NFe;

        [XmlAttribute(AttributeName = "versao")]
        public string versao = "4.00";

        [XmlElement(ElementName = "idLote")]
        public string IdLote = "0000000000001";

        [XmlElement(ElementName = "indSinc")]
        public string IndSinc = "0";
    }
}
