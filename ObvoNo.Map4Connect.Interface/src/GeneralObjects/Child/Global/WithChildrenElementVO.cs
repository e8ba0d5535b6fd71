/*
 * Abstract base for elements that own an ordered list of children, serialized as Elements/Element.
 * Lookups by GUID or full XPath test the element itself first and then descend depth-first, and
 * DataCopy copies the whole subtree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Text.Element;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Xml.Element;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Parent;

namespace ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Global
{
	/// <summary>
	/// XmlInclude registers these derived types so XmlSerializer can read and write them where a
	/// base type is declared, such as inside Elements.
	/// </summary>
	[XmlInclude(typeof(ChoiceElementVO))]
	[XmlInclude(typeof(GroupTagElementVO))]
	[XmlInclude(typeof(RepeaterGroupElementVO))]
	[XmlInclude(typeof(GroupWithoutOrderElementVO))]
	[XmlInclude(typeof(LineElementVO))]
	[XmlInclude(typeof(SequenceElementVO))]
	public abstract class WithChildrenElementVO : ElementVO
	{
		[XmlArray("Elements")]
		[XmlArrayItem("Element")]
		public List<ElementVO> Elements;
		/// <summary>
		/// Runtime counters that are not serialized.
		/// </summary>
		[XmlIgnore]
		public int NumberOfOccurrences;
		[XmlIgnore]
		public int CountOfFoundValue;

		public WithChildrenElementVO(ElementTypeEnum elementType)
			: base(elementType)
		{
			Elements = new List<ElementVO>();
		}

		public override ElementVO GetElementByGuid(String guid)
		{
			ElementVO result = base.GetElementByGuid(guid);
			if (result == null)
			{
				// Children are searched in list order and the first non-null hit wins; null means
				// no match anywhere in the subtree.
				for (int i = 0; i < Elements.Count; i++)
				{
					result = Elements[i].GetElementByGuid(guid);
					if (result != null)
						break;
				}
			}
			return result;
		}

		public override ElementVO GetElementByFullXPath(String fullPath)
		{
			ElementVO result = base.GetElementByFullXPath(fullPath);
			if (result == null)
			{
				for (int i = 0; i < Elements.Count; i++)
				{
					result = Elements[i].GetElementByFullXPath(fullPath);
					if (result != null)
						break;
				}
			}
			return result;
		}

		public override ElementVO DataCopy()
		{
			WithChildrenElementVO clone = (WithChildrenElementVO)(base.DataCopy());
			// Each child copies itself through its own DataCopy override, so nested levels are
			// copied recursively; a null list stays null.
			clone.Elements = Elements?.Select(x => x.DataCopy()).ToList();
			return clone;
		}
	}
}
