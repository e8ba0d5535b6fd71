/*
 * One vol entry of transp. lacres writes one lacres element per NFeLacre310VO item with no
 * wrapper, and an empty list writes none.
 */
using System.Xml.Serialization;

namespace lorlaTra.Client.Interface.Model.Documents.NFe._310
{
	public class NFeVolume310VO : XmlDataBaseClass
	{
        public string qVol;
        public string esp;
        public string marca;
        public string nVol;
        public string pesoL;
        public string pesoB;
        [XmlElement(ElementName = "lacres", Type=typeof(NFeLacre310VO))]
        public System.Collections.ArrayList lacres = new System.Collections.ArrayList();
	}
}
