/*
 * Valued XML tag element that can also hold nested elements, with occurrence bounds, a CDATA flag
 * and an attribute flag. Lookups by GUID or by full XPath first try the base implementation, then
 * search the Elements tree depth-first in list order. DataCopy copies that tree recursively.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Global;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Parent;

namespace ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Xml.Element
{
    public sealed class TagElementVO : ValuedElementVO
    {
        [XmlElement("MinimalOccurrence")]
        public int MinimalOccurrence;

        [XmlElement("MaximumOccurrence")]
        public int MaximumOccurrence;

        [XmlElement("IsUseCData")]
        public bool IsUseCData;

        [XmlElement("IsContainsAttribute")]
        public bool IsContainsAttribute;

        /// <summary>
        /// Runtime-only counter that is left out of the XML.
        /// </summary>
        [XmlIgnore]
        public int NumberOfOccurrences;

        /// <summary>
        /// Each child is written as an element also named Elements inside the Elements wrapper.
        /// </summary>
        [XmlArray("Elements")]
        [XmlArrayItem("Elements")]
        public List<ElementVO> Elements;

        public TagElementVO()
            : base(ElementTypeEnum.Tag)
        {
            MinimalOccurrence = 1;
            MaximumOccurrence = 1;
            IsUseCData = false;

            Elements = new List<ElementVO>();
        }

        public override ElementVO GetElementByGuid(string guid)
        {
            ElementVO result = base.GetElementByGuid(guid);
            if (result == null)
            {
                // Depth-first search: each child searches its own subtree before the next sibling
                // is tried, and the first match wins.
                for (int count = 0; (count < Elements.Count); count++)
                {
                    result = Elements[count].GetElementByGuid(guid);
                    if (result != null)
                    {
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Uses the same search order as GetElementByGuid but matches on the full XPath, and
        /// returns null when nothing matches.
        /// </summary>
        public override ElementVO GetElementByFullXPath(string fullPath)
        {
            ElementVO result = base.GetElementByFullXPath(fullPath);
            if (result == null)
            {
                for (int count = 0; (count < Elements.Count); count++)
                {
                    result = Elements[count].GetElementByFullXPath(fullPath);
                    if (result != null)
                    {
                        break;
                    }
                }
            }

            return result;
        }

        public override ElementVO DataCopy()
        {
            TagElementVO result = (TagElementVO)base.DataCopy();
            // Replaces the child list with the results of each child's own DataCopy, so the copy
            // gets its own list. A null list stays null.
            result.Elements = (result.Elements == null ? null : result.Elements.Select(x => x.DataCopy()).ToList());
            return result;
        }

        public static readonly Type Type = typeof(TagElementVO);
    }
}
