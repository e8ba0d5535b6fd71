/*
 * A child-holding element of type Line with serialized occurrence limits, length-validation
 * switches and an initial value, plus runtime flags that are not serialized.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Global;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Parent;

namespace ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Text.Element
{
	public sealed class LineElementVO : WithChildrenElementVO
	{
		public static readonly Type Type = typeof(LineElementVO);

		[XmlElement("InitialValue")]
		public string InitialValue;

		[XmlElement("MinimalOccurrence")]
		public int MinimalOccurrence;

		[XmlElement("MaximumOccurrence")]
		public int MaximumOccurrence;

		[XmlElement("IsToValidateLengthCharacters")]
		public bool IsToValidateLengthCharacters;

		[XmlElement("IsToValidateFieldLesserLength")]
		public bool IsToValidateFieldLesserLength;

		[XmlElement("IsPositionalGroupRepetition")]
		public bool IsPositionalGroupRepetition;
		[XmlIgnore]
		public int NumberOfFields;

		[XmlIgnore]
		public bool NotSetNotNextCurrentNodeNumber;

		[XmlElement("NotRealizeParser")]
		public bool NotRealizeParser;

		[XmlIgnore]
		public bool CreateOnlyChildren;
		
		/// <summary>
		/// A new line expects exactly one occurrence (minimum and maximum both 1) and has both
		/// length checks on; NumberOfFields stays -1 until something sets it.
		/// </summary>
		public LineElementVO()
			: base(ElementTypeEnum.Line)
		{
			MinimalOccurrence = 1;
			MaximumOccurrence = 1;
			IsToValidateLengthCharacters = true;
			IsToValidateFieldLesserLength = true;
			IsPositionalGroupRepetition = false;
			NumberOfFields = -1;
			NotRealizeParser = false;
		}
		/// <summary>
		/// The base copy duplicates the child list; the clone then gets its own empty CurrentValues
		/// list.
		/// </summary>
		public override ElementVO DataCopy()
		{
			LineElementVO clone = (LineElementVO)base.DataCopy();
			clone.CurrentValues = new List<ElementXPathValueVO>();
			return clone;
		}
	}
}
