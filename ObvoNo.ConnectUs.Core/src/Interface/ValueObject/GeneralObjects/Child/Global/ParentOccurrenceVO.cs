/*
 * Base for elements with children that may repeat, adding XML-serialized minimum and maximum
 * occurrence counts.
 */
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent;
using System.Xml.Serialization;

namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Child.Global
{
    public abstract class ParentOccurrenceVO : WithChildrenElementVO, IRepetionElement
    {
        /// <summary>
        /// Both counts start at 1, so one occurrence is expected until they are changed.
        /// </summary>
        public ParentOccurrenceVO(ElementTypeEnum elementTypeEnum)
            : base(elementTypeEnum)
        {
            MinimalOccurrence = 1;
            MaximumOccurrence = 1;
        }

        [XmlElement("MinimalOccurrence")]
        public int MinimalOccurrence { get; set; }

        [XmlElement("MaximumOccurrence")]
        public int MaximumOccurrence { get; set; }
    }
}
