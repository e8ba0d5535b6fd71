/*
 * Container for the ICMSTot, ISSQNtot and retTrib children; each is omitted when null.
 */
using System.Xml.Serialization;

namespace lorlaTra.Client.Interface.Model.Documents.NFe._310
{
	public class NFeTotal310VO : XmlDataBaseClass
	{
        public NFeICMSTotal310VO ICMSTot;
        public NFeISSQNTotal310VO ISSQNtot;
        public NFeRetTribTotal310VO retTrib;
	}
}
