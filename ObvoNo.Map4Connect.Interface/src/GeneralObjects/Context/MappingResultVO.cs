/*
 * Carries the outcome of one mapping: the input and transformed documents, both layouts, the
 * values each parser extracted keyed by string, a message helper, an alert helper and a result
 * status. The constructor starts ProcessMapperResult at Success and allocates the dictionaries and
 * helpers, so a result counts as successful until some code sets another status.
 */
using System;
using System.Collections.Generic;
using ObvoNo.Map4Connect.Interface.Class;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Parent;

namespace ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Context
{
    public class MappingResultVO : IDisposable
    {
        public string TransformedDocument;
        public string InputDocument;
        public ResultMessageHelper ResultMessage;
        public ResultMessageHelper AlertMessage;
        public LayoutVO InputLayout;
        public LayoutVO TargetLayout;
        public Dictionary<string, string> InputParserExtractedValues;
        public Dictionary<string, string> TargetParserExtractedValues;
        public ProcessMapperResultEnum ProcessMapperResult;

        public MappingResultVO()
        {
            InputParserExtractedValues = new Dictionary<string, string>();
            TargetParserExtractedValues = new Dictionary<string, string>();
            ProcessMapperResult = ProcessMapperResultEnum.Success;
            ResultMessage = new ResultMessageHelper();
            AlertMessage = new ResultMessageHelper();
        }

        /// <summary>
        /// Clears both dictionaries before dropping them, so any other holder of the same
        /// dictionary instance also sees it empty; the layouts and ProcessMapperResult are left as
        /// they are.
        /// </summary>
        public void Dispose()
        {
            InputParserExtractedValues?.Clear();
            InputParserExtractedValues = null;
            TargetParserExtractedValues?.Clear();
            TargetParserExtractedValues = null;
            ResultMessage = null;
            AlertMessage = null;
            TransformedDocument = null;
            InputDocument = null;
        }
    }
}
