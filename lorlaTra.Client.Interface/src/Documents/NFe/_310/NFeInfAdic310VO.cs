/*
 * Block for infAdic: two free-text strings and three lists. Each list writes repeated elements of
 * its own item type with no wrapper and starts empty.
 */
using System.Xml.Serialization;

namespace lorlaTra.Client.Interface.Model.Documents.NFe._310
{
    public class NFeInfAdic310VO : XmlDataBaseClass
    {
        public string infAdFisco;
        public string infCpl;
        [XmlElement(ElementName = "obsCont", Type = typeof(NFeObsCont310VO))]
        public System.Collections.ArrayList obsCont = new System.Collections.ArrayList();
        [XmlElement(ElementName = "obsFisco", Type = typeof(NFeObsFisco310VO))]
        public System.Collections.ArrayList obsFisco = new System.Collections.ArrayList();
        [XmlElement(ElementName = "procRef", Type = typeof(NFeProcRef310VO))]
        public System.Collections.ArrayList procRef = new System.Collections.ArrayList();
    }

    public class NFeProcRef310VO : XmlDataBaseClass
    {
        public string nProc;
        public string indProc;
    }

    public class NFeObsCont310VO : XmlDataBaseClass
    {
        /// <summary>
        /// xCampo is written as an attribute of obsCont and xTexto as a child element;
        /// NFeObsFisco310VO uses the same layout for obsFisco.
        /// </summary>
        [XmlAttribute(AttributeName="xCampo")]
        public string xCampo;
        public string xTexto;
    }

    public class NFeObsFisco310VO : XmlDataBaseClass
    {
        [XmlAttribute(AttributeName="xCampo")]
        public string xCampo;
        public string xTexto;
    }
}
