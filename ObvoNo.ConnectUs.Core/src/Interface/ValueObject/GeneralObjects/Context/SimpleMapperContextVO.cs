/*
 * State for a simple mapper that builds an XmlDocument and records, for each XPath, its values,
 * its element type and its count of occurrences. The document and the three dictionaries are
 * readonly and created once, so they are filled in place during the run. InStartingOfMapping
 * starts true, while the current mapper and the target text layout stay null until they are
 * assigned.
 */
using System.Collections.Generic;
using System.Xml;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Child.Text.Layout;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent;

namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Context
{
    public class SimpleMapperContextVO
    {
        public MapperVO CurrentMapper;
        public string CurrentXPath;
        public bool InStartingOfMapping;
        public bool StayInsideCharacterIgnoreGroup;
        public string CurrentCharacterMapping;
        public int CurrentNumberCharactersOfIgnore;
        public readonly Dictionary<string, List<string>> ValuesByXPath;
        public readonly Dictionary<string, ElementTypeEnum> ElementTypes;
        public readonly Dictionary<string, int> NumberOccurrences;
        public readonly XmlDocument XmlDocument;
        public TextLayoutVO TargetTextLayout;

        public SimpleMapperContextVO()
        {
            this.InStartingOfMapping = true;
            this.XmlDocument = new XmlDocument();
            this.ValuesByXPath = new Dictionary<string, List<string>>();
            this.ElementTypes = new Dictionary<string, ElementTypeEnum>();
            this.NumberOccurrences = new Dictionary<string, int>();
        }
    }
}
