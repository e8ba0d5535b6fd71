/*
 * Holds the list of link mapping items, serialized as repeated LinkMappingItem elements with no
 * wrapper element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Xml.Layout
{
    public class LinkMappingVO : IDisposable
	{
		[XmlElement("LinkMappingItem")]
		public List<LinkMappingItemVO> LinkMappingItens;

		public LinkMappingVO()
		{
			LinkMappingItens = new List<LinkMappingItemVO>();
		}
		
        public LinkMappingVO DataCopy()
		{
			// The shallow clone shares the list, so the list is replaced with copies of each item;
			// the cast requires each item's DataCopy to return a LinkMappingItemVO.
			LinkMappingVO clone = (LinkMappingVO)this.MemberwiseClone();
			clone.LinkMappingItens = clone.LinkMappingItens?.Select(x => (LinkMappingItemVO)x.DataCopy()).ToList();
			return clone;
		}

        public void Dispose()
        {
            if (LinkMappingItens != null)
                LinkMappingItens.Clear();
            LinkMappingItens = null;
        }
	}
}
