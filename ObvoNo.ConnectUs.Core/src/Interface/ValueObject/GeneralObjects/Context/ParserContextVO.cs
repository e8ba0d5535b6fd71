/*
 * Working state for parsing one document, adding to the global context the document text in
 * several forms, line tracking, error line collections, group and parent element tracking,
 * namespace handling and the set of XPaths already used. ProcessParserResult starts as Error, so a
 * run that never sets it reports failure.
 */
using log4net;
using System.Collections;
using System.Collections.Generic;
using ObvoNo.ConnectUs.Core.Interface.Class;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Child.Text.Element;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Child.Xml.Element;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Child.Xml.Layout;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent;

namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Context
{
    public class ParserContextVO : GlobalContextVO
    {
        public string CurrentDocument;
        public bool ParentIsRequired;
        public bool IsSecondBatchItem;
        public string ReceivedDocument;
        public string OriginalDocument;
        public bool ContainsInvalidContent;
        public string LastParentGroupTagName;
        public int CurrentLineNumber;
        public bool LastLineIsToValidateLength;
        public bool LastLineIsToValidateFieldLesserLength;
        public bool ContainsInvalidDocument;
        public CharacterIgnoreGroupElementVO CharacterIgnoreGroupElement;
        public LineInitialValueVO LineInitialValue;
        public ElementTypeEnum GroupElementType;
        public string[] Lines;
        public Hashtable ErrorLines;
        public string[] CharacterGroupErrorLines;
        public IgnoreAttributesNamespacesEnum IgnoreAttributesNamespaces;
        public ElementVO CurrentWithChildrenElement;
        public TagElementVO ParentTagElement;
        public ElementTypeEnum ParentGroupTypeElement;
        public ProcessParserResultEnum ProcessParserResult;
        /// <summary>
        /// Readonly reference, so the same set collects used XPaths for the whole life of the
        /// context.
        /// </summary>
        public readonly HashSet<string> UtilizedXPaths;
        public bool NotAlreadyNextCurrentNodeNumber;
        public bool HasNotCreatedElement;

        public ParserContextVO()
        {
            // The base constructor has already created a message helper and a dictionary, and
            // these lines replace them with new instances.
            this.ResultMessage = new ResultMessageHelper();
            this.CurrentLineNumber = 0;
            this.Lines = new string[0];
            this.ErrorLines = new Hashtable();
            this.CharacterGroupErrorLines = new string[0];
            this.LineInitialValue = null;
            this.ExtratedValues = new Dictionary<string, object>();
            // This differs from BaseContextParserVO, which starts as NotExecuted.
            this.ProcessParserResult = ProcessParserResultEnum.Error;
            // The length of the last line is checked by default, while the check for a field
            // shorter than its length starts off.
            this.LastLineIsToValidateLength = true;
            this.UtilizedXPaths = new HashSet<string>();
            this.NotAlreadyNextCurrentNodeNumber = false;
        }
    }
}
