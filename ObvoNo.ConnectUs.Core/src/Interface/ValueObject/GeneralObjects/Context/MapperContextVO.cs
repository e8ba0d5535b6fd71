/*
 * Context for a mapping run that extends the shared global context with state for character ignore
 * groups, XPath validation, target elements and two separate parser contexts, one for the input
 * and one for the target. It implements IMapperContext through explicit properties that read and
 * write its own fields, so code that uses the interface and code that uses the class see the same
 * dictionaries and message helper. Each parser context has its own messages and extracted values,
 * apart from this context's.
 */
using System.Collections.Generic;
using ObvoNo.ConnectUs.Core.Interface.Class;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Child.Global;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Child.Text.Element;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent;

namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Context
{
    public class MapperContextVO : GlobalContextVO, IMapperContext
    {
        /// <summary>
        /// The field is readonly, so the dictionary instance is fixed, but its entries can still
        /// change.
        /// </summary>
        public readonly Dictionary<string, object> AdjustExtratedValues;
        public bool StayInsideCharacterIgnoreGroup;
        public string CurrentCharacterMapping;
        public int CurrentNumberCharactersOfIgnore;
        public bool IsValidateWithCompleteXPath;
        public Dictionary<string, List<ElementXPathValueVO>> TargetElements;
        public ParserContextVO InputParserContext;
        public ParserContextVO TargetParserContext;
        public WithChildrenElementVO CurrentWithChildrenElement;
        public LineElementVO PreviousLineElement;

        public MapperContextVO()
        {
            // Validation by complete XPath is on unless a caller turns it off.
            this.IsValidateWithCompleteXPath = true;
            this.InputParserContext = new ParserContextVO();
            this.TargetParserContext = new ParserContextVO();
            this.AdjustExtratedValues = new Dictionary<string, object>();
            this.TargetElements = new Dictionary<string, List<ElementXPathValueVO>>();
        }

        #region Especificos da interface IMapperContext.

        /// <summary>
        /// Interface setters replace the underlying field, so any reference held earlier through
        /// the class keeps pointing at the old dictionary or helper.
        /// </summary>
        Dictionary<string, List<ElementXPathValueVO>> IMapperContext.ElementsTarget
        {
            get { return this.TargetElements; }
            set { this.TargetElements = value; }
        }

        Dictionary<string, object> IMapperContext.ValuesExtrated
        {
            get { return this.ExtratedValues; }
            set { this.ExtratedValues = value; }
        }

        ResultMessageHelper IMapperContext.MessageResult
        {
            get { return this.ResultMessage; }
            set { this.ResultMessage = value; }
        }

        #endregion
    }
}
