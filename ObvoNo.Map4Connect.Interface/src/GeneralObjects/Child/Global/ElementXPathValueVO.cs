/*
 * Carries what was found or produced at an XPath: the full and relative path, a single Value or a
 * Values list, and nested sequence instance numbers.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Global
{
	public class ElementXPathValueVO
	{
		public string FullXPath;
		public string XPath;
		public object Value;
		public List<object> Values;
		public bool IsInstanceForThis;
		public Dictionary<string, Dictionary<string, List<int>>> SequenceInstanceNumber;

		public ElementXPathValueVO()
		{
			// Both collections start empty, so callers can add to them without null checks; Value
			// and both paths start null.
			Values = new List<object>();
			IsInstanceForThis = false;
			SequenceInstanceNumber = new Dictionary<string, Dictionary<string, List<int>>>();
		}
	}
}
