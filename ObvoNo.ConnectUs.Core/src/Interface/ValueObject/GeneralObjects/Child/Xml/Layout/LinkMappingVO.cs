/*
 * Holds the list of link mapping items for a layout and can copy itself so that the copy owns its
 * own list of copied items.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection.Emit;
using System.Xml.Serialization;

namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Child.Xml.Layout
{
    public class LinkMappingVO
    {
        [XmlElement("LinkMappingItem")]
        public List<LinkMappingItemVO> LinkMappingItens;

        public LinkMappingVO()
        {
            this.LinkMappingItens = new List<LinkMappingItemVO>();
        }

        public LinkMappingVO DataCopy()
        {
            var dataCopy = (LinkMappingVO)MemberwiseClone();

            // MemberwiseClone shares the list reference, so it is replaced with a new list of
            // per-item copies; a null list stays null in the copy.
            dataCopy.LinkMappingItens = LinkMappingItens?.Select(x => (LinkMappingItemVO)x.DataCopy()).ToList();

            return dataCopy;
        }
    }
}
