/*
 * Block written as transp: single children for transporta, retTransp and veicTransp, plus reboque
 * and vol lists written as repeated elements.
 */
using System.Xml.Serialization;

namespace lorlaTra.Client.Interface.Model.Documents.NFe._310
{
    public class NFeTransp310VO : XmlDataBaseClass
    {
        public string modFrete;
        public NFeTransporta310VO transporta;
		public NFeRetTransp310VO retTransp;
        public NFeVeicTransp310VO veicTransp;
        public string vagao;
        public string balsa;
        /// <summary>
        /// Items must be NFeReboque310VO; both lists start empty and add no elements until filled.
        /// </summary>
        [XmlElement(ElementName = "reboque", Type= typeof(NFeReboque310VO))]
        public System.Collections.ArrayList reboque = new System.Collections.ArrayList();
        [XmlElement(ElementName="vol", Type=typeof(NFeVolume310VO))]
        public System.Collections.ArrayList vol = new System.Collections.ArrayList();		
	}
}
