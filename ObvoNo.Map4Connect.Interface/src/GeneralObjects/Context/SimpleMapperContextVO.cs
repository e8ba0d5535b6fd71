/*
 * Mutable state for one mapping pass: the current mapper and XPath, character-ignore group
 * tracking, and string-keyed values, element types and occurrence counts, collected alongside an
 * XmlDocument.
 */
using System.Collections.Generic;
using System.Xml;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Text.Layout;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Parent;

namespace ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Context
{
	public class SimpleMapperContextVO
	{
		public MapperVO CurrentMapper;
		public string CurrentXPath;
		public bool InStartingOfMapping;
		public bool StayInsideCharacterIgnoreGroup;
		public string CurrentCharacterMapping;
		public int CurrentNumberCharactersOfIgnore;
		/// <summary>
		/// readonly fixes only the references; these dictionaries and the XmlDocument are created
		/// once per context and filled in place.
		/// </summary>
		public readonly Dictionary<string, List<string>> ValuesByXPath;
		public readonly Dictionary<string, ElementTypeEnum> ElementTypes;
		public readonly Dictionary<string, int> NumberOccurrences;
		public readonly XmlDocument XmlDocument;
		public TextLayoutVO TargetTextLayout;

		public SimpleMapperContextVO()
		{
			InStartingOfMapping = true;
			XmlDocument = new XmlDocument();
			ValuesByXPath = new Dictionary<string, List<string>>();
			ElementTypes = new Dictionary<string, ElementTypeEnum>();
			NumberOccurrences = new Dictionary<string, int>();
		}
	}
}
