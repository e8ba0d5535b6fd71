using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Child.Global;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent;

namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Child.Xml.Element
{
    /// <summary>
    /// o elemento com occorrencia, que não tem nome, na pratica é uma pasta que pode ter elementos dentro
    /// </summary>
    public class GroupTagElementVO : ParentOccurrenceVO, IValues
    {
        /// <summary>
        /// informa se necessita criar o groupTag quando os campos dos filhos forem criados no XML parser
        /// </summary>
        [XmlElement("IsContainsAttribute")]
        public bool IsContainsAttribute;

        /// <summary>
        /// informa se é para aceitar string vazia para o filho
        /// </summary>
        [XmlElement("AcceptEmpty")]
        public bool AcceptEmpty;

        /// <summary>
        /// Informa que não deve realizar o parse do layout no texto gerado
        /// </summary>
        [XmlElement("NotRealizeParser")]
        public bool NotRealizeParser;

        /// <summary>
        /// Informa que não deve tratar este elemento parseado como pasta
        /// </summary>
        [XmlElement("IgnoreElementInParser")]
        public bool IgnoreElementInParser;

        /// <summary>
        /// Informa se irá criar o Group Tag ao parsear o texto
        /// </summary>
        [XmlIgnore]
        public bool NotCreateGroupTagOnlyChilds;


        /// <summary>
        /// NumberOfOccurrences starts at 0 because no occurrence has been parsed yet.
        /// </summary>
        public GroupTagElementVO()
            : base(ElementTypeEnum.GroupTag)
        {
            NumberOfOccurrences = 0;
            AcceptEmpty = false;
            // CurrentValues is not serialized, so it is created here so that Clear and
            // GetCurrentValues never find it null after construction.
            CurrentValues = new Dictionary<string, object>();
        }

        /// <summary>
        /// Same rule as Sequence: attributes stay first. With 3 attributes, a child tag asked at
        /// index 1 is moved to 3.
        /// </summary>
        public override int InsertChild(ElementVO element, int index)
        {
            var countAttributes = Elements.Count(x => x.Type == ElementTypeEnum.Attribute);
            if (element.Type == ElementTypeEnum.Attribute)
                index = index > countAttributes ? countAttributes : index;
            else
                index = index < countAttributes ? countAttributes : index;

            element.Insert(index, this);

            return index;
        }

        /// <summary>
        /// The base clears the run-time state and then the values found in the last parse are
        /// dropped. The dictionary is emptied in place, so callers holding it through
        /// GetCurrentValues see it empty.
        /// </summary>
        public override void Clear()
        {
            base.Clear();
            CurrentValues.Clear();
        }

        /// <summary>
        /// The copy gets its own empty dictionary. Without that it would share the parsed values
        /// with the source.
        /// </summary>
        public override ElementVO DataCopy()
        {
            var val = ((GroupTagElementVO)base.DataCopy());
            val.CurrentValues = new Dictionary<string, object>();
            return val;
        }

        [XmlIgnore]
        public Dictionary<string, object> CurrentValues;
        public Dictionary<string, object> GetCurrentValues() => CurrentValues;

        /// <summary>
        /// Replaces the reference and does not copy it. A null passed in here would make a later
        /// Clear throw.
        /// </summary>
        public void SetCurrentValues(Dictionary<string, object> values) => CurrentValues = values;
        public override bool WithOccurrence() => true;
    }
}
