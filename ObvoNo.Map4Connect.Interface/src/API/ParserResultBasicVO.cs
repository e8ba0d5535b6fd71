/*
 * Outcome of one parse: the parsed layout, error messages, a status, and extracted values mapped
 * from string to string.
 */
using System.Collections.Generic;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Context;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Others;

namespace ObvoNo.Map4Connect.Interface.ValueObject.API
{
    public class ParserResultBasicVO
    {
        public LayoutBasicVO ParsedLayout;
        public List<TransformationResultMessageVO> Errors;
        public ProcessParserResultEnum ProcessParserResult;
        public IDictionary<string, string> ExtractedValues;

        /// <summary>
        /// The status starts as Error, so a result counts as failed until the parser sets another
        /// value. Errors and extracted values start as empty collections.
        /// </summary>
        public ParserResultBasicVO()
        {
            Errors = new List<TransformationResultMessageVO>();
            ExtractedValues = new Dictionary<string, string>();
            ProcessParserResult = ProcessParserResultEnum.Error;
        }
    }
}
