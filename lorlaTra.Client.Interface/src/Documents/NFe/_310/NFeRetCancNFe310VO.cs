/*
 * Result written as retCancNFe, with versao as an attribute and an infCanc child. The child type
 * differs from the request's NFeInfCanc310VO, though both use the element name infCanc.
 */
using System.Xml.Serialization;

namespace lorlaTra.Client.Interface.Model.Documents.NFe._310
{
    public class NFeRetCancNFe310VO : XmlDataBaseClass
    {
        [XmlAttribute(AttributeName="versao")]
        public string versao;
        [XmlElement(ElementName="infCanc")]
        public NFeInfRetCanc310VO infCanc;
    }

    /// <summary>
    /// Id is an attribute of infCanc; the other strings are child elements and are omitted when
    /// null.
    /// </summary>
    public class NFeInfRetCanc310VO : XmlDataBaseClass
    {
        [XmlAttribute(AttributeName="Id")]
        public string Id;
        public string tpAmb;
        public string verAplic;
        public string cStat;
        public string xMotivo;
        public string cUF;
        public string chNFe;
        public string dhRecbto;
        public string nProt;
    }
}
