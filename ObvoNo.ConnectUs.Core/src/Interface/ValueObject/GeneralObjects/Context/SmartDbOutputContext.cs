/*
 * Two contexts that implement IMapperContext for database and SmartDb output mapping. In each, the
 * public ExtratedValues field holds lists of strings and is separate from the ValuesExtrated
 * property, which is backed by a private dictionary of objects that starts null. ElementsTarget
 * and MessageResult are explicit interface properties that read and write the public
 * TargetElements and ResultMessage fields. The SmartDb context also keeps state for character
 * ignore groups, a target parser context and the current parent XPath.
 */
using System.Collections.Generic;
using ObvoNo.ConnectUs.Core.Interface.Class;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Child.Global;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Child.Text.Element;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Child.Xml.Element;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent;

namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Context
{
    public class DatabaseContext : IMapperContext
    {
        public ResultMessageHelper ResultMessage;
        public Dictionary<string, List<string>> ExtratedValues;
        public Dictionary<string, List<ElementXPathValueVO>> TargetElements;
        /// <summary>
        /// The ValuesExtrated property uses this field; the constructor does not create it, so it
        /// stays null until it is assigned.
        /// </summary>
        private Dictionary<string, object> _extratedValues;

        public DatabaseContext()
        {
            this.ResultMessage = new ResultMessageHelper();
            this.ExtratedValues = new Dictionary<string, List<string>>();
        }

        #region Especificos da interface IMapperContext.

        Dictionary<string, List<ElementXPathValueVO>> IMapperContext.ElementsTarget
        {
            get { return this.TargetElements; }
            set { this.TargetElements = value; }
        }

        /// <summary>
        /// This property is public rather than explicit, so it is reachable from the class as well
        /// as from the interface.
        /// </summary>
        public Dictionary<string, object> ValuesExtrated
        {
            get { return this._extratedValues; }
            set { this._extratedValues = value; }
        }

        ResultMessageHelper IMapperContext.MessageResult
        {
            get { return this.ResultMessage; }
            set { this.ResultMessage = value; }
        }

        #endregion
    }

    public class SmartDbOutputContext : IMapperContext
    {
        public ResultMessageHelper ResultMessage;
        public bool InStartingOfMapping;
        public bool StayInsideCharacterIgnoreGroup;
        public string CurrentCharacterMapping;
        public int CurrentNumberCharactersOfIgnore;
        /// <summary>
        /// Null until assigned; the constructor creates only the message helper and the string-list
        /// dictionary.
        /// </summary>
        public ParserContextVO TargetParserContext;
        public Dictionary<string, List<string>> ExtratedValues;
        public Dictionary<string, List<ElementXPathValueVO>> TargetElements;
        public string CurrentParentXPath;
        private Dictionary<string, object> _extratedValues;

        public SmartDbOutputContext()
        {
            this.ResultMessage = new ResultMessageHelper();
            this.ExtratedValues = new Dictionary<string, List<string>>();
            // TargetElements is not created here, so reads through ElementsTarget return null
            // until it is set.
            this.InStartingOfMapping = true;
        }

        #region Especificos da interface IMapperContext.

        Dictionary<string, List<ElementXPathValueVO>> IMapperContext.ElementsTarget
        {
            get { return this.TargetElements; }
            set { this.TargetElements = value; }
        }

        public Dictionary<string, object> ValuesExtrated
        {
            get { return this._extratedValues; }
            set { this._extratedValues = value; }
        }

        ResultMessageHelper IMapperContext.MessageResult
        {
            get { return this.ResultMessage; }
            set { this.ResultMessage = value; }
        }

        #endregion
    }
}
