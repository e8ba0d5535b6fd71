namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.API
{
    using System;
    using System.Collections.Generic;
    using ObvoNo.ConnectUs.Core.Interface.Class;
    using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Context;
    using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Others;
    using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent;

    /// <summary>
    /// Carries a value together with its full XPath and the XPath of its own element.
    /// </summary>
    public class ElementXPathValueBasicVO
    {
        /// <summary>
        /// Specifies the whole XPath
        /// </summary>
        public String FullXPath;

        /// <summary>
        /// Specifies the value
        /// </summary>
        public Object Value;

        /// <summary>
        /// Specifies the current element XPath
        /// </summary>
        public String XPath;
    }

    public class LayoutBasicVO
    {
        /// <summary>
        /// Identifier
        /// </summary>
        public String IdentifierGuid;

        /// <summary>
        /// Name
        /// </summary>
        public String Name;

        /// <summary>
        /// Description
        /// </summary>
        public String Description;

        /// <summary>
        /// Layout type
        /// </summary>
        public LayoutTypeEnum LayoutType;

        /// <summary>
        /// Elements belonging to the layout.
        /// </summary>
        public ElementVO[] Elements;

        public LayoutBasicVO()
        {
            // A layout with no elements enumerates to nothing instead of throwing on null.
            Elements = new ElementVO[0];
        }
    }

    /// <summary>
    /// NumberOfLength counts the items found in the file for the element at FullXPath.
    /// </summary>
    public class LineCountVO
    {
        /// <summary>
        /// Line identifier
        /// </summary>
        public String LineIdentifier;

        /// <summary>
        /// Line name
        /// </summary>
        public String LineName;

        /// <summary>
        /// XPath of the element that has the occurs attribute
        /// </summary>
        public String FullXPath;

        /// <summary>
        /// Number of items in the file
        /// </summary>
        public int NumberOfLength;
    }

    /// <summary>
    /// Basic mapper
    /// </summary>
    public class MapperBasicVO
    {
        /// <summary>
        /// Identifier
        /// </summary>
        public String IdentifierGuid;

        /// <summary>
        /// Name
        /// </summary>
        public String Name;

        /// <summary>
        /// Description
        /// </summary>
        public String Description;

        /// <summary>
        /// Layout source
        /// </summary>
        public LayoutBasicVO SourceLayout;

        /// <summary>
        /// Layout target
        /// </summary>
        public LayoutBasicVO TargetLayout;
    }

    public class MapperResultBasicVO
    {
        /// <summary>
        /// Specifies the original full string of the XML, DVS, STX, CNAB, etc. Document. 
        /// </summary>
        public String TransformedDocument;

        /// <summary>
        /// Original entry informed by the user
        /// </summary>
        public String InputDocument;

        /// <summary>
        /// Specifies the current mapper used.
        /// </summary>
        public MapperVO CurrentMapper;

        /// <summary>
        /// Specifies the process mapper state. Notifies if return is Successfully, Error or Warning.
        /// </summary>
        public ProcessMapperResultEnum ProcessMapperResult;

        /// <summary>
        /// Transformed document from mapper using source layout and mapper layout.
        /// </summary>
        public LayoutVO SourceLayoutResult;

        /// <summary>
        /// Transformed document from mapper using target layout and mapper layout.
        /// </summary>
        public LayoutVO TargetLayoutResult;

        /// <summary>
        /// Return message from mapper process
        /// </summary>
        public ResultMessageHelper ResultMessage;

        /// <summary>
        /// Alert message containing an alert in a rule of the mapper
        /// </summary>
        public ResultMessageHelper AlertMessage;

        /// <summary>
        /// Both layout results and both message helpers exist from the start, so rules can write
        /// messages straight away. ResultMessage and AlertMessage are separate helpers, each with
        /// its own message list. CurrentMapper and both document strings stay null until they are
        /// set.
        /// </summary>
        public MapperResultBasicVO()
        {
            SourceLayoutResult = new LayoutVO();
            TargetLayoutResult = new LayoutVO();
            ResultMessage = new ResultMessageHelper();
            AlertMessage = new ResultMessageHelper();
        }
    }

    /// <summary>
    /// Basic parser result
    /// </summary>
    public class ParserResultBasicVO
    {
        /// <summary>
        /// Parsed layout
        /// </summary>
        public LayoutBasicVO ParsedLayout;

        /// <summary>
        /// Error/Warning Messages that occurred during ParserDocument operation
        /// </summary>
        public List<TransformationResultMessageVO> Errors;

        /// <summary>
        /// Represents the validation of a parser layout.
        /// </summary>
        public ProcessParserResultEnum ProcessParserResult;

        /// <summary>
        /// Extracte values
        /// </summary>
        public IDictionary<String, Object> ExtractedValues;

        /// <summary>
        /// The result starts as Error and is reported otherwise only if the parser sets it
        /// explicitly. ParsedLayout stays null until assigned. Keys in ExtractedValues are
        /// case-sensitive.
        /// </summary>
        public ParserResultBasicVO()
        {
            Errors = new List<TransformationResultMessageVO>();
            ExtractedValues = new Dictionary<string, object>();
            ProcessParserResult = ProcessParserResultEnum.Error;
        }
    }
}
