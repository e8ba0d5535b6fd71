/*
 * Data for the cana element: scalar strings, plus forDia and deduc lists written as repeated
 * elements of their own item types.
 */
using System.Xml.Serialization;

namespace lorlaTra.Client.Interface.Model.Documents.NFe._310
{
	public class NFeCana310VO : XmlDataBaseClass
	{
        public string safra;
        /// <summary>
        /// ref is a C# keyword, so the field is named REF and the attribute restores the element
        /// name ref.
        /// </summary>
        [XmlElement(ElementName = "ref")]
        public string REF;
        public string qTotMes;
        public string qTotAnt;
        public string qTotGer;
        public string vFor;
        public string vTotDed;
        public string vLiqFor;
        /// <summary>
        /// Each item must be an NFeCanaForDia310VO; the list starts empty and writes one forDia
        /// element per item with no wrapper.
        /// </summary>
        [XmlElement(ElementName = "forDia", Type = typeof(NFeCanaForDia310VO))]
        public System.Collections.ArrayList forDia = new System.Collections.ArrayList();
        [XmlElement(ElementName = "deduc", Type = typeof(NFeCanaDeduc310VO))]
        public System.Collections.ArrayList deduc = new System.Collections.ArrayList();
	}

    public class NFeCanaForDia310VO : XmlDataBaseClass
    {
        /// <summary>
        /// dia is written as an attribute of forDia, while qtde stays a child element.
        /// </summary>
        [XmlAttribute(AttributeName="dia")]
        public string dia;
        public string qtde;
    }

    public class NFeCanaDeduc310VO : XmlDataBaseClass
    {
        public string xDed;
        public string vDed;
    }
}
