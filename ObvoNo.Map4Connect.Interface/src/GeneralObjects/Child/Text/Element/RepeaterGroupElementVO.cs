/*
 * A child-holding element of type RepeaterGroup with serialized minimum and maximum occurrence
 * counts.
 */
using System;
using System.Xml.Serialization;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Global;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Parent;

namespace ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Text.Element
{
	public sealed class RepeaterGroupElementVO : WithChildrenElementVO
	{
		public static readonly Type Type = typeof(RepeaterGroupElementVO);

		/// <summary>
		/// Unlike LineElementVO, the constructor sets no occurrence defaults, so both counts start
		/// at 0.
		/// </summary>
		[XmlElement("MinimalOccurrence")]
		public int MinimalOccurrence;

		[XmlElement("MaximumOccurrence")]
		public int MaximumOccurrence;

		public RepeaterGroupElementVO()
			: base(ElementTypeEnum.RepeaterGroup)
		{
		}
	}
}
