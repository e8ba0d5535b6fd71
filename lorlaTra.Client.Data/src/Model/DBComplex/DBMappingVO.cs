/*
 * Maps a DBMapping XML document onto objects: attributes for transaction use and language,
 * repeated CommandAlreadyExists checks and Commands groups, an UpdateCommands block with existence
 * check and action, and one ExceptionCommand. CommandVO nests itself through its Commands list and
 * holds a ParametersVO, whose ParameterVO entries carry values, types, formats and an optional
 * ValueRuleVO. Properties marked XmlIgnore are neither read nor written and keep their defaults
 * after loading. ParameterDBVO carries no serialization attributes, so XmlSerializer would use its
 * property names as element names.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace lorlaTra.Client.Data.Model.DBComplex
{
    [XmlRoot("DBMapping")]
    public class DBMappingVO
    {
        /// <summary>
        /// When the useTransaction attribute is absent, UseTransaction stays false.
        /// </summary>
        [XmlAttribute(AttributeName = "useTransaction")]
        public bool UseTransaction { get; set; }
        [XmlAttribute(AttributeName = "language")]
        public string Language { get; set; }
        /// <summary>
        /// With XmlElement on a list and no XmlArray, each CommandAlreadyExists element sits
        /// directly under DBMapping, once per entry, with no wrapper element. Commands follows the
        /// same rule.
        /// </summary>
        [XmlElement("CommandAlreadyExists")]
        public List<CommandAlreadyExistsVO> CommandAlreadyExists { get; set; }
        [XmlElement("Commands")]
        public List<CommandsVO> Commands { get; set; }
        [XmlElement("UpdateCommands")]
        public UpdateCommandsVO UpdateCommands { get; set; }
        [XmlElement("ExceptionCommand")]
        public CommandVO ExceptionCommand { get; set; }
    }

    public class CommandAlreadyExistsVO
    {
        [XmlElement("CommandText")]
        public string CommandText { get; set; }
        [XmlArray("Parameters")]
        [XmlArrayItem("Parameter")]
        public List<SpecialParameterVO> Parameters { get; set; }
        /// <summary>
        /// Read as a plain string. Nothing in this class applies it as a pattern.
        /// </summary>
        [XmlAttribute(AttributeName = "verifyIsToExecuteRegex")]
        public string VerifyIsToExecuteRegex { get; set; }
        [XmlAttribute(AttributeName = "useDBMSOutput")]
        public bool UseDBMSOutput { get; set; }
    }

    public class SpecialParameterVO
    {
        [XmlElement("ParameterName")]
        public string ParameterName { get; set; }
        [XmlElement("StaticValue")]
        public string StaticValue { get; set; }
        [XmlElement("XPathToExtractParameter")]
        public string XPathToExtractParameter { get; set; }
        [XmlElement("DateFormat")]
        public string DateFormat { get; set; }
        [XmlElement("CaracterValueToRemove")]
        public string CaracterValueToRemove { get; set; }
        /// <summary>
        /// ParameterValue is typed as object so it can hold any value. Because it is ignored by the
        /// serializer, it is null after loading.
        /// </summary>
        [XmlIgnore]
        public Object ParameterValue { get; set; }
    }

    public class CommandsVO
    {
        /// <summary>
        /// Command elements repeat directly under each Commands element, without a wrapper.
        /// </summary>
        [XmlElement("Command")]
        public List<CommandVO> Commands { get; set; }
        [XmlAttribute(AttributeName = "verifyIsToExecuteRegex")]
        public string VerifyIsToExecuteRegex { get; set; }
    }

    public class UpdateCommandsVO
    {
        [XmlElement("UpdateCommand")]
        public List<UpdateCommandVO> UpdateCommands { get; set; }
    }

    public class UpdateCommandVO
    {
        [XmlAttribute(AttributeName = "verifyIsToExecuteRegex")]
        public string VerifyIsToExecuteRegex { get; set; }
        [XmlElement("VerifyIsExists")]
        public VerifyIsExistsVO VerifyIsExists { get; set; }
        [XmlElement("ExistsAction")]
        public ExistsActionVO ExistsAction { get; set; }
    }

    public class VerifyIsExistsVO
    {
        [XmlElement("CommandText")]
        public string CommandText { get; set; }
        [XmlArray("Parameters")]
        [XmlArrayItem("Parameter")]
        public List<SpecialParameterVO> Parameters { get; set; }
    }

    public class ExistsActionVO
    {
        [XmlElement("CommandText")]
        public string CommandText { get; set; }
        [XmlArray("Parameters")]
        [XmlArrayItem("Parameter")]
        public List<SpecialParameterVO> Parameters { get; set; }
    }

    public class CommandVO : ICloneable
    {
        public CommandVO()
        {
            // XmlSerializer builds objects through this constructor, so MapperType is 0 both for
            // new instances and when the MapperType element is absent.
            MapperType = 0;
        }

        [XmlAttribute(AttributeName = "scalarVar")]
        public string ScalarVar { get; set; }
        [XmlAttribute(AttributeName = "tagExists")]
        public string TagExists { get; set; }
        [XmlElement("CommandText")]
        public string CommandText { get; set; }
        /// <summary>
        /// A single Parameters element rather than a list. Its Parameter children repeat inside it
        /// through ParametersVO.
        /// </summary>
        [XmlElement("Parameters")]
        public ParametersVO Parameters { get; set; }
        [XmlElement("MapperParameterId")]
        public string MapperParameterId { get; set; }
        [XmlElement("MapperType")]
        public int MapperType { get; set; }
        /// <summary>
        /// Child Command elements are of the same type, so a command tree can nest to any depth.
        /// </summary>
        [XmlArray("Commands")]
        [XmlArrayItem("Command")]
        public List<CommandVO> Commands { get; set; }


        public object Clone()
        {
            // MemberwiseClone is shallow. The clone shares the Parameters object and the Commands
            // list with the original, so changing their contents affects both. Only strings and
            // the int are separate per copy.
            CommandVO command = (CommandVO)this.MemberwiseClone();

            return command;
        }
    }

    public class ParametersVO
    {
        [XmlAttribute(AttributeName = "isList")]
        public bool IsList { get; set; }
        [XmlAttribute(AttributeName = "listVar")]
        public string ListVar { get; set; }
        /// <summary>
        /// listInit and listLimit parse as int, so a non-numeric attribute fails deserialization;
        /// when absent, both stay 0. listCount stays a string.
        /// </summary>
        [XmlAttribute(AttributeName = "listInit")]
        public int ListInit { get; set; }
        [XmlAttribute(AttributeName = "listLimit")]
        public int ListLimit { get; set; }
        [XmlAttribute(AttributeName = "listCount")]
        public string ListCount { get; set; }
        [XmlAttribute(AttributeName = "validateNodeExists")]
        public string ValidateNodeExists { get; set; }
        [XmlElement("Parameter")]
        public List<ParameterVO> Parameters { get; set; }
    }

    public class ParameterVO
    {
        public ParameterVO()
        {
            MapperType = 0;
        }

        [XmlAttribute(AttributeName = "kindValue")]
        public string KindValue { get; set; }
        [XmlElement("Name")]
        public string Name { get; set; }
        /// <summary>
        /// Each Value element adds one string, so a parameter can carry several values in document
        /// order.
        /// </summary>
        [XmlElement("Value")]
        public List<string> Values { get; set; }
        [XmlElement("MapperType")]
        public int MapperType { get; set; }
        /// <summary>
        /// OriginalValues and OriginalValuesSubCommand are not serialized and are null after
        /// loading.
        /// </summary>
        [XmlIgnore] 
        public List<String> OriginalValues { get; set; } 
        [XmlIgnore] 
        public List<String> OriginalValuesSubCommand { get; set; } 
        [XmlElement("PosExecuteSqlId")]
        public string PosExecuteSqlId { get; set; }
        [XmlElement("ParamType")]
        public string ParamType { get; set; }
        [XmlElement("DateFormat")]
        public string DateFormat { get; set; }
        [XmlElement("DefaultValue")]
        public string DefaultValue { get; set; }
        /// <summary>
        /// Boolean elements must hold true, false, 1 or 0 to load. An absent element leaves false.
        /// </summary>
        [XmlElement("IsForeignKey")]
        public bool IsForeignKey { get; set; }
        [XmlElement("IsRootId")]
        public bool IsRootId { get; set; }
        [XmlElement("ValueRule")]
        public ValueRuleVO ValueRule { get; set; } 
        /// <summary>
        /// NumberOfDecimalPlaces and SubstringValues are kept as strings, so their format is not
        /// checked on load.
        /// </summary>
        [XmlElement("NumberOfDecimalPlaces")]
        public string NumberOfDecimalPlaces { get; set; }
        [XmlElement("SubstringValues")]
        public string SubstringValues { get; set; }
    }

    public class ValueRuleVO
    {
        [XmlElement("Value")]
        public string Value { get; set; }
        [XmlElement("Operator")]
        public string Operator { get; set; }
        [XmlElement("VerifierValue")]
        public string VerifierValue { get; set; }
        [XmlElement("TrueValue")]
        public ReturnValueVO TrueValue { get; set; }
        [XmlElement("FalseValue")]
        public ReturnValueVO FalseValue { get; set; }
    }

    public class ReturnValueVO
    {
        [XmlAttribute(AttributeName = "kindValue")]
        public string KindValue { get; set; }
        /// <summary>
        /// XmlText puts Value into the element's own text. For example, &lt;TrueValue
        /// kindValue="x"&gt;abc&lt;/TrueValue&gt; gives KindValue "x" and Value "abc".
        /// </summary>
        [XmlText()]
        public string Value { get; set; }
    }

    /// <summary>
    /// Every property is a string, and there are no serialization attributes.
    /// </summary>
    public class ParameterDBVO
    {
        public string Value  { get; set; }
        public string ParamType  { get; set; }
        public string DateFormat  { get; set; }
        public string NumberOfDecimalPlaces  { get; set; }
    }
}
