/*
 * Holds the outcome of a mapping run: both documents, result and alert messages, both layouts and
 * the values extracted by each parser. It starts as Success with empty dictionaries and helpers.
 */
using ObvoNo.ConnectUs.Core.Interface.Class;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent;
using System.Collections.Generic;

namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Context
{
    public class MappingResultVO : IMappingResult
    {
        public string TransformedDocument;
        public string InputDocument;
        public ResultMessageHelper ResultMessage;
        public ResultMessageHelper AlertMessage;
        public LayoutVO InputLayout;
        public LayoutVO TargetLayout;
        public Dictionary<string, object> InputParserExtractedValues;
        public Dictionary<string, object> TargetParserExtractedValues;
        public ProcessMapperResultEnum ProcessMapperResult;

        public MappingResultVO()
        {
            this.InputParserExtractedValues = new Dictionary<string, object>();
            this.TargetParserExtractedValues = new Dictionary<string, object>();
            this.ProcessMapperResult = ProcessMapperResultEnum.Success;
            this.ResultMessage = new ResultMessageHelper();
            this.AlertMessage = new ResultMessageHelper();
        }

        #region Funcoes da interface IMappingResult

        /// <summary>
        /// This is an explicit interface implementation because a class cannot have a method and a
        /// field both named InputDocument; it returns whatever the field holds, null included.
        /// </summary>
        string IMappingResult.InputDocument()
        {
            return this.InputDocument;
        }

        #endregion
    }
}
