/*
 * A valued element that also owns child elements, plus a count of characters to ignore and a
 * mapping character. It does not derive from WithChildrenElementVO, so it repeats that class's
 * child search and deep copy, and LinkMappingItemVO handles it as a separate case.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Global;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Parent;

namespace ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Text.Element
{
	public sealed class CharacterIgnoreGroupElementVO : ValuedElementVO
	{
		[XmlArray("Elements")]
		[XmlArrayItem("Element")]
		public List<ElementVO> Elements;

		[XmlElement("NumbersCharactersToIgnore")]
		public int NumbersCharactersToIgnore;

		[XmlElement("CharacterInMapping")]
		public string CharacterInMapping;

		[XmlIgnore]
		public int CountOfFoundValue;

		public CharacterIgnoreGroupElementVO()
			: base(ElementTypeEnum.CharacterIgnoreGroup)
		{
			// By default no characters are ignored and the mapping character is "#".
			Elements = new List<ElementVO>();
			NumbersCharactersToIgnore = 0;
			CharacterInMapping = "#";
		}

		public override ElementVO GetElementByGuid(String guid)
		{
			ElementVO result = base.GetElementByGuid(guid);
			if (result == null)
			{
				// Reached only after the element's own match fails; children are searched in list
				// order and the first hit is returned.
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
			// base.DataCopy already resets CurrentValues and the cached data type before the
			// children are copied one by one.
			CharacterIgnoreGroupElementVO clone = (CharacterIgnoreGroupElementVO)(base.DataCopy());
			clone.Elements = Elements?.Select(x => x.DataCopy()).ToList();
			return clone;
		}
	}
}
