/*
 * Group tag element with children. It records occurrence bounds and parser flags, all serialized
 * except NotCreateGroupTagOnlyChilds, and its copies start with no current values.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Global;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Parent;

namespace ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Xml.Element
{
    public sealed class GroupTagElementVO : WithChildrenElementVO
    {
        [XmlElement("MinimalOccurrence")]
        public int MinimalOccurrence;

        [XmlElement("MaximumOccurrence")]
        public int MaximumOccurrence;

        [XmlElement("IsContainsAttribute")]
        public bool IsContainsAttribute;

        [XmlElement("AcceptEmpty")]
        public bool AcceptEmpty;

        [XmlElement("NotRealizeParser")]
        public bool NotRealizeParser;

        [XmlElement("IgnoreElementInParser")]
        public bool IgnoreElementInParser;

        [XmlIgnore]
        public bool NotCreateGroupTagOnlyChilds;

        /// <summary>
        /// Occurrence bounds default to exactly one and the occurrence counter to zero. AcceptEmpty
        /// and NotRealizeParser both start false.
        /// </summary>
        public GroupTagElementVO()
            : base(ElementTypeEnum.GroupTag)
        {
            MinimalOccurrence = 1;
            MaximumOccurrence = 1;
            NumberOfOccurrences = 0;
            AcceptEmpty = false;
            NotRealizeParser = false;
        }

        /// <summary>
        /// Copies through the base class, then gives the copy a new empty CurrentValues list so
        /// values gathered on the original are neither carried over nor shared.
        /// </summary>
        public override ElementVO DataCopy()
        {
            GroupTagElementVO result = (GroupTagElementVO)base.DataCopy();
            result.CurrentValues = new List<ElementXPathValueVO>();
            return result;
        }

        public static readonly Type Type = typeof(GroupTagElementVO);
    }
}
