/*
 * Holds a database command parameter's serialized settings and turns an incoming value into the
 * value bound for it. GetValue first picks the source: the static value for static parameters,
 * otherwise the given value. It renders decimal, double and float inputs as text with the caller's
 * decimal separator, then optionally trims and truncates. GetValueByType then converts the text to
 * the .NET type named by TypeValue, falling back to the text when parsing fails. Both steps share
 * one lazily built NumberFormatInfo, whose decimal separator is overwritten on each use.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Serialization;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.API;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Child.Global;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent;

namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.SmartDbInput.Others
{
    /// <summary>
    /// Objeto de valor para parametro.
    /// </summary>
    public class ParameterElementVO : ValuedElementVO
    {
        #region Variáveis de instância.

        /// <summary>
        /// Tipo de valor do parametro.
        /// </summary>
        [XmlAttribute("typeValue")]
        public ParameterValueTypeEnum ParameterTypeValue;

        /// <summary>
        /// Valores do campo no XML.
        /// </summary>
        [XmlElement("Value")]
        public List<string> Values;

        /// <summary>
        /// Tipo de valor do campo.
        /// </summary>
        [XmlElement("Type")]
        public SmartDbInputTypeValueEnum TypeValue;

        /// <summary>
        /// Número de casas decimais permitidas, se numerico.
        /// </summary>
        [XmlElement("NumberOfDecimalPlaces")]
        public int NumberOfDecimalPlaces;

        /// <summary>
        /// Valor padrão.
        /// </summary>
        [XmlElement("DefaultValue")]
        public string DefaultValue;

        /// <summary>
        /// Nome da coluna no Banco de Dados a ser gravado.
        /// </summary>
        [XmlElement("ColumnName")]
        public string ColumnName;

        /// <summary>
        /// Se vai truncar o texto caso seja maior que o tamanho permitido.
        /// </summary>
        [XmlElement("IsToTruncateValue")]
        public bool IsToTruncateValue;

        /// <summary>
        /// Variável Global.
        /// </summary>
        [XmlElement("GlobalVariableName")]
        public string GlobalVariableName;

        #endregion

        #region Variáveis de instância não serializadas.

        /// <summary>
        /// Valores originais na descompactação dos elementos para execução.
        /// </summary>
        [XmlIgnore]
        public List<string> OriginalValues;

        /// <summary>
        /// Valores Extraidos.
        /// </summary>
        [XmlIgnore]
        public string ExtractedValue;

        /// <summary>
        /// Vetor com os elementos que possuem algum vinculo de extração de formação do parametro do Banco de dados.
        /// </summary>
        [XmlIgnore]
        public ElementXPathValueBasicVO[] ElementXPathValueBasics;

        /// <summary>
        /// Cache behind the NumberFormatInfo property. GetValue and GetValueByType reset its
        /// NumberDecimalSeparator before each use, so it always carries the separator of the latest
        /// call.
        /// </summary>
        private NumberFormatInfo _numberFormatInfo;
        #endregion
        #region Construtores.

        /// <summary>
        /// Inicia uma nova instância da classe <see cref="ParameterElementVO" />
        /// </summary>
        public ParameterElementVO()
            : base(ElementTypeEnum.Parameter)
        {
            IsToTruncateValue = false;
            DefaultValue = string.Empty;
            TypeValue = SmartDbInputTypeValueEnum.None;
            // -1 means no fixed count; the NumberFormatInfo property then takes the current
            // culture's decimal digit count instead.
            NumberOfDecimalPlaces = -1;
        }

        #endregion

        #region Métodos de leitura.

        /// <summary>
        /// Representa o valor fixo do parametro.
        /// </summary>
        [XmlElement("StaticValue")]
        public override string StaticValue
        {
            get
            {
                return base.StaticValue;
            }

            set
            {
                // The conditional binds last. While _staticBlock is set, null is stored whatever
                // is assigned; otherwise a null assignment falls back to the first entry of
                // Values, or to null when Values is null or empty.
                _staticValue = _staticBlock ? null : value ?? Values?.FirstOrDefault();
                // When the base class reports a static value, IsSequential is turned off and
                // DataTypeGuid is cleared in the same step.
                if (IsStaticValue)
                {
                    IsSequential = false;
                    DataTypeGuid = null;
                }
            }
        }

        /// <summary>
        /// Se o VO do parametro possui variável global.
        /// </summary>
        [XmlIgnore]
        public bool HasGlobalVariable
        {
            get
            {
                // Unlike HasGlobalVariable on CommandItemElementVO, a whitespace-only name counts
                // as present here.
                return GlobalVariableName != null && GlobalVariableName.Length > 0;
            }
        }

        protected NumberFormatInfo NumberFormatInfo
        {
            get
            {
                // Built once per instance, so later changes to NumberOfDecimalPlaces are not
                // picked up. A negative count, such as the constructor's -1, takes the culture's
                // digit count. The culture separator is only a starting value, because callers
                // overwrite it before each use.
                if (_numberFormatInfo == null)
                    _numberFormatInfo = new NumberFormatInfo
                    {
                      
                        NumberDecimalSeparator =
                            CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator,
                        NumberDecimalDigits = NumberOfDecimalPlaces < 0
                                                  ? CultureInfo.CurrentCulture.NumberFormat.NumberDecimalDigits
                                                  : NumberOfDecimalPlaces
                    };
                return _numberFormatInfo;

            }
        }
        #endregion

        #region Métodos.

        /// <summary>
        /// Converts the value to the type that TypeValue names. Each numeric, date and boolean case
        /// returns a value that already has that type unchanged, returns the parsed value on
        /// success, and falls back to the value's text when parsing fails, so the result type is
        /// not guaranteed. Null stays null, and unmatched types pass through as they are.
        /// </summary>
        private object GetValueByType(object objValue, string decimalSeparator)
        {
            if (objValue == null)
                return null;
            
            switch (TypeValue)
            {
                case SmartDbInputTypeValueEnum.NText:
                case SmartDbInputTypeValueEnum.Text:
                    return objValue.ToString();

                case SmartDbInputTypeValueEnum.Decimal:
                    if (objValue is decimal)
                        return objValue;
                    // Sets the shared cached formatter so the caller's separator is used both to
                    // render an IFormattable input and to parse it back. With ',' the text "12,5"
                    // parses to 12.5, and NumberStyles.Number also allows a sign and surrounding
                    // white space.
                    NumberFormatInfo.NumberDecimalSeparator = decimalSeparator;
                    decimal d;
                    IFormattable formattable = objValue as IFormattable;
                    if (!decimal.TryParse(formattable != null ? formattable.ToString(null, NumberFormatInfo) : objValue.ToString(), NumberStyles.Number, NumberFormatInfo, out d))
                        return objValue.ToString();
                    return d;

                case SmartDbInputTypeValueEnum.Date:
                case SmartDbInputTypeValueEnum.Date2:
                case SmartDbInputTypeValueEnum.DateTime:
                case SmartDbInputTypeValueEnum.DateTime2:
                    // All four date kinds accept a DateTimeOffset as already typed; text is parsed
                    // with the current culture's date rules.
                    if (objValue is System.DateTime || objValue is System.DateTimeOffset)
                        return objValue;
                    System.DateTime dt;
                    if (!System.DateTime.TryParse(objValue.ToString(), out dt))
                        return objValue.ToString();
                    return dt;

                case SmartDbInputTypeValueEnum.Int:
                    if (objValue is int)
                        return objValue;
                    int i;
                    if (!int.TryParse(objValue.ToString(), out i))
                        return objValue.ToString();
                    return i;

                case SmartDbInputTypeValueEnum.Long:
                    if (objValue is long)
                        return objValue;
                    long l;
                    if (!long.TryParse(objValue.ToString(), out l))
                        return objValue.ToString();
                    return l;

                case SmartDbInputTypeValueEnum.Short:
                    if (objValue is short)
                        return objValue;
                    short s;
                    if (!short.TryParse(objValue.ToString(), out s))
                        return objValue.ToString();
                    return s;

                case SmartDbInputTypeValueEnum.Boolean:
                    if (objValue is bool)
                        return objValue;
                    bool b;
                    // bool.TryParse accepts only "true" or "false" in any letter case. The
                    // fallback below handles the short forms.
                    if (!bool.TryParse(objValue.ToString(), out b))
                    {
                        string booleanText = objValue.ToString();
                        if (booleanText.Length == 0)
                            return booleanText;
                        // The digit forms test only the first character, so "10" maps to true and
                        // "0x" to false, while "f" and "t" must be the whole text. Anything else,
                        // such as "yes", comes back as text.
                        char c = booleanText[0];
                        if (c.Equals('0') || booleanText.Equals("f", System.StringComparison.OrdinalIgnoreCase))
                            return false;
                        if (c.Equals('1') || booleanText.Equals("t", System.StringComparison.OrdinalIgnoreCase))
                            return true;
                        return booleanText;
                    }
                    return b;

                default:
                    return objValue;
            }
        }

        private object ParameterValue(object objValue)
        {
            // Static parameters ignore the input: StaticValue wins, then the first entry of
            // Values, otherwise null. Every other ParameterTypeValue returns the input as given.
            return ParameterTypeValue == ParameterValueTypeEnum.StaticValue
                ? StaticValue ?? ((Values == null || Values.Count <= 0) ? null : Values[0])
                : objValue;
        }

        /// <summary>
        /// Retorna o valor pelo tipo do campo.
        /// </summary>
        /// <param name="objValue">Valor do Objeto.</param>
        /// <param name="decimalSeparator">O separador de decimal.</param>
        /// <returns>O Valor pelo tipo do campo.</returns>
        public override object GetValue(object objValue, string decimalSeparator)
        {
            // For a static parameter a null input is also replaced by the static value; otherwise
            // a null input stays null through the whole method.
            string strValue = ParameterValue(objValue)?.ToString();

            // These checks test objValue itself rather than the chosen source, so a decimal,
            // double or float input is rendered here whatever ParameterTypeValue is.
            if (objValue is decimal)
            {
                // Reading the property guarantees the cache exists before _numberFormatInfo is
                // used on the next line. For example, 12.5m with separator ',' becomes "12,5".
                NumberFormatInfo.NumberDecimalSeparator = decimalSeparator;
                strValue = ((decimal)objValue).ToString(_numberFormatInfo);
            }

            if (objValue is double)
            {
                NumberFormatInfo.NumberDecimalSeparator = decimalSeparator;
                strValue = ((double)objValue).ToString(_numberFormatInfo);
            }

            if (objValue is float)
            {
                NumberFormatInfo.NumberDecimalSeparator = decimalSeparator;
                strValue = ((float)objValue).ToString(_numberFormatInfo);
            }

            // Fast path when neither trimming nor truncation applies: the text goes straight to
            // type conversion, where null converts to null.
            if (!IsToTruncateValue && RemoveWhiteSpaceType == RemoveWhiteSpaceTypeEnum.Nothing)
                return GetValueByType(strValue, decimalSeparator);

            // On this path, null or empty text is returned before trimming and is not passed to
            // type conversion.
            if (string.IsNullOrEmpty(strValue))
                return strValue;

            // Any other RemoveWhiteSpaceType value leaves the text as it is.
            switch (RemoveWhiteSpaceType)
            {
                case RemoveWhiteSpaceTypeEnum.All:
                    strValue = strValue.Trim();
                    break;
                case RemoveWhiteSpaceTypeEnum.Right:
                    strValue = strValue.TrimEnd();
                    break;
                case RemoveWhiteSpaceTypeEnum.Left:
                    strValue = strValue.TrimStart();
                    break;
            }

            // Truncation runs after trimming, so spaces removed by All or Right don't count toward
            // LengthField. With LengthField 4, "abcdef" becomes "abcd".
            if (IsToTruncateValue && strValue.Length > LengthField)
                strValue = strValue.Substring(0, LengthField);

            // The shortened text is what gets converted, so for an Int parameter with LengthField
            // 4, "123456" becomes 1234.
            return GetValueByType(strValue, decimalSeparator);
        }

        #endregion

    }
}
