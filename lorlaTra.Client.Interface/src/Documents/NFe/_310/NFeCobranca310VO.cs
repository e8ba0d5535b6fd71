/*
 * Billing data: an optional fat child, plus a dup list written as repeated dup elements of
 * NFeDuplicata310VO.
 */
using System.Xml.Serialization;

namespace lorlaTra.Client.Interface.Model.Documents.NFe._310
{
	public class NFeCobranca310VO : XmlDataBaseClass
	{
        public NFeFaturamento310VO fat;
        [XmlElement(ElementName="dup", Type=typeof(NFeDuplicata310VO))]
        public System.Collections.ArrayList dup = new System.Collections.ArrayList();
	}
}
