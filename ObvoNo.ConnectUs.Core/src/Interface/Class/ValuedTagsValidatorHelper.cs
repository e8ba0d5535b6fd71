/*
 * Checks the text value of layout elements (tags, attributes, fields and character ignore groups)
 * against a fixed expected value, a sequential integer, or the DataTypeVO the element references,
 * and reports failures as Portuguese messages. SetRequiredParameters must run first: it supplies
 * the data type table and the message helper that every value error goes to. The public entry
 * points first normalise the value by trimming as the element asks and stripping CDATA markers
 * from tags that use CDATA. TryToConvertValue then sends the value to one private check per type
 * value. Each check returns true or false and writes its own message through
 * VerifyAndWriteErrorMessage, so callers only need the boolean.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Child.Global;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Child.Xml.Element;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Others;

#region (class) ValuedTagsValidatorHelper

namespace ObvoNo.ConnectUs.Core.Interface.Class
{
    public class ValuedTagsValidatorHelper
    {
        #region (properties/attributes) private/protected

        /// <summary>
        /// Table from which an element resolves its DataTypeGuid; SetRequiredParameters never
        /// leaves it null, but SetDataTypes stores whatever it is given.
        /// </summary>
        private DataTypeVO[] _dataTypes;
        /// <summary>
        /// Receives every value error; the two layout errors in TryToConvertValue go to the helper
        /// passed to that call instead. It stays null until SetRequiredParameters runs.
        /// </summary>
        private ResultMessageHelper _resultMessageHelper;

        #endregion

        #region (method) SetRequiredParameters

        public void SetRequiredParameters(ResultMessageHelper resultMessageHelper, DataTypeVO[] dataTypes)
        {
            _resultMessageHelper = resultMessageHelper;
            // A null array is replaced by an empty one, so the data type lookup always gets an
            // array.
            _dataTypes = dataTypes ?? new DataTypeVO[0];
        }

        #endregion

        #region (method) VerifySequencialValue

        /// <summary>
        /// Unlike the other entry points, no whitespace trimming is done here. int.TryParse with
        /// the default integer style accepts surrounding spaces and a sign, so "007" and " -3 "
        /// pass, while "1.5", values outside the Int32 range and null fail.
        /// </summary>
        public bool VerifySequencialValue(ValuedElementVO currentElement, string value, string currentXPathElement)
        {
            if (currentElement is TagElementVO tagElement && tagElement.IsUseCData && !string.IsNullOrEmpty(value))
            {
                // Every occurrence of each marker is removed, wherever it appears:
                // "<![CDATA[42]]>" becomes "42".
                value = value.Replace("<![CDATA[", string.Empty).Replace("]]>", string.Empty);
            }

            var compatible = int.TryParse(value, out _);

            if (!compatible)
            {
                var typeString = GetElementTypeName(currentElement);
                var elementXPath = ReturnNameOfInvalidValue(currentElement, currentXPathElement);

                var errorMessage =
                    $"Valor: '{value}' {typeString} '{elementXPath}' inválido, erro de conversão para o tipo de dado";

                VerifyAndWriteErrorMessage(currentElement, errorMessage);
            }
            return compatible;
        }

        #endregion

        #region (method) VerifyStaticValue

        public bool VerifyStaticValue(ValuedElementVO currentElement, string value, string currentXPathElement)
        {
            // Trimming runs before CDATA removal, so spaces inside the markers survive: "
            // <![CDATA[ x ]]> " with BothSides becomes " x ".
            value = VerifyAndRemoveWhiteSpaces(currentElement, value);

            if (currentElement is TagElementVO tagElement && tagElement.IsUseCData && !string.IsNullOrEmpty(value))
            {
                value = value.Replace("<![CDATA[", string.Empty).Replace("]]>", string.Empty);
            }

            if (IsInvalidStaticValue(currentElement, value))
            {
                WriteTypedErrorForInvalidValues(value, currentElement, currentXPathElement);
                return false;
            }

            return true;
        }

        #endregion

        #region (method) TryToConvertValue

        /// <summary>
        /// Returns true when the element has no DataTypeGuid, when the guid does not resolve, or
        /// when the type value has no case below. In those cases it only writes a layout error, so
        /// callers see success.
        /// </summary>
        public bool TryToConvertValue(
            ValuedElementVO currentElement,
            string value,
            string currentXPathElement,
            ResultMessageHelper resultMessageHelper,
            string currentXPath = "")
        {
            // Per-type checks report currentXPath, while the two layout errors below report
            // currentXPathElement; an empty currentXPath falls back to the element path.
            if (string.IsNullOrEmpty(currentXPath))
            {
                currentXPath = currentXPathElement;
            }

            value = VerifyAndRemoveWhiteSpaces(currentElement, value);

            if (currentElement is TagElementVO tagElement && tagElement.IsUseCData && !string.IsNullOrEmpty(value))
            {
                value = value.Replace("<![CDATA[", string.Empty).Replace("]]>", string.Empty);
            }

            if (!string.IsNullOrEmpty(currentElement.DataTypeGuid))
            {
                var dataType = currentElement.DataType(_dataTypes);

                if (dataType != null)
                {
                    switch (dataType.TypeValue)
                    {
                        case TypeValueEnum.Boolean:
                            return TryToConvertValueToBoolean(value, currentElement, currentXPath, dataType);

                        case TypeValueEnum.DateTime:
                            return TryToConvertValueToDateTime(value, currentElement, currentXPath, dataType);

                        case TypeValueEnum.Enumeration:
                            return TryToConvertValueToEnumeration(value, currentElement, currentXPath, dataType);

                        case TypeValueEnum.Integer:
                            return TryToConvertValueToInteger(value, currentElement, currentXPath, dataType);

                        case TypeValueEnum.Regex:
                            return TryToConvertValueToRegex(currentElement, value, currentXPath, dataType);

                        case TypeValueEnum.String:
                            return TryToConvertValueToString(value, currentElement, currentXPath, dataType);

                        case TypeValueEnum.Decimal:
                            return TryToConvertValueToDecimal(value, currentElement, currentXPath, dataType);
                    }
                }
                else
                {
                    // The element path goes in as the {0} argument of the message template given
                    // to the helper.
                    resultMessageHelper.WriteErrorMessage(ValidationKindErrorEnum.InvalidDataOnLayoutMapper,
                        "O identificador do tipo de dado informado para o elemento: '{0}', é inválido",
                        ReturnNameOfInvalidValue(currentElement, currentXPathElement));
                }
            }
            else
            {
                resultMessageHelper.WriteErrorMessage(ValidationKindErrorEnum.InvalidDataOnLayoutMapper,
                    "Como o elemento: '{0}', não é do tipo estático, deve ser informado o guid do DataType",
                    ReturnNameOfInvalidValue(currentElement, currentXPathElement));
            }

            return true;
        }

        #endregion

        #region (method) IsInvalidStaticValue

        /// <summary>
        /// Case-sensitive elements use ordinal equality. Other elements compare upper-cased copies
        /// using the current culture, so StaticValue "ABC" accepts "abc". StaticValue must be
        /// non-null whenever the value matches, because ToUpper is then evaluated on both sides.
        /// </summary>
        private bool IsInvalidStaticValue(ValuedElementVO currentElement, string value)
        {
            return (value != currentElement.StaticValue && currentElement.IsCaseSensitiveValue) ||
                   (value.ToUpper() != currentElement.StaticValue.ToUpper() && !currentElement.IsCaseSensitiveValue);
        }

        #endregion

        #region (method) TryToConvertValueToBoolean

        private bool TryToConvertValueToBoolean(
            string value,
            ValuedElementVO currentElement,
            string currentXPathElement,
            DataTypeVO currentDataType)
        {
            // bool.TryParse accepts "true" and "false" in any case, with surrounding whitespace.
            // After that, "1" and "t"/"T" count as true and "0" and "f"/"F" as false; anything
            // else, such as "yes", fails.
            var successRules = bool.TryParse(value, out var booleanOutResult);

            if (!successRules)
            {
                if ("1".Equals(value, StringComparison.Ordinal) || "t".Equals(value, StringComparison.OrdinalIgnoreCase))
                {
                    successRules = booleanOutResult = true;
                }
                else if ("0".Equals(value, StringComparison.Ordinal) || "f".Equals(value, StringComparison.OrdinalIgnoreCase))
                {
                    booleanOutResult = false;
                    successRules = true;
                }
            }

            if (successRules)
            {
                // The BooleanResultType can restrict the accepted value: True rejects a parsed
                // false, so "0" fails, and False rejects a parsed true. Any other setting accepts
                // both values.
                if (currentDataType.BooleanResultType == BooleanResultTypeEnum.True)
                {
                    if (!booleanOutResult)
                    {
                        successRules = false;
                    }
                }
                else if (currentDataType.BooleanResultType == BooleanResultTypeEnum.False)
                {
                    if (booleanOutResult)
                    {
                        successRules = false;
                    }
                }
            }

            if (!successRules)
            {
                WriteTypedErrorForInvalidValues(value, currentElement, currentXPathElement);
            }

            return successRules;
        }

        #endregion

        #region (method) TryToConvertValueToDateTime

        private bool TryToConvertValueToDateTime(
            string value,
            ValuedElementVO currentElement,
            string currentXPathElement,
            DataTypeVO currentDataType)
        {
            bool successRules;

            // Without a DateTimeFormat the parse depends on the current culture. With one, the
            // value must match it exactly under the invariant culture.
            if (string.IsNullOrEmpty(currentDataType.DateTimeFormat))
            {
                successRules = DateTime.TryParse(value, out _);
            }
            else
            {
                successRules = DateTime.TryParseExact(value, currentDataType.DateTimeFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out _);
            }

            if (!successRules)
            {
                WriteTypedErrorForInvalidValues(value, currentElement, currentXPathElement);
            }
            return successRules;
        }

        #endregion

        #region (method) TryToConvertValueToEnumeration

        private bool TryToConvertValueToEnumeration(
            string value,
            ValuedElementVO currentElement,
            string currentXPathElement,
            DataTypeVO currentDataType)
        {
            // An empty DelimitedValue accepts any value. The flag starts true and is set to false
            // when a candidate matches, so true after the loop means the value is not in the list.
            // Example: list "A;B;C" with delimiter ';' and case-insensitive matching accepts "b"
            // and rejects "D".
            if (!string.IsNullOrEmpty(currentDataType.DelimitedValue))
            {
                var delimitedValues = currentDataType.DelimitedValue.Split(currentDataType.Delimiter);

                var delimitedValueValid = true;

                for (var i = 0; i < delimitedValues.Length; i++)
                {
                    var candidate = delimitedValues[i];

                    if ((currentDataType.IsCaseSensitiveValue && candidate == value) ||
                        (!currentDataType.IsCaseSensitiveValue && candidate.Equals(value, StringComparison.OrdinalIgnoreCase)))
                    {
                        delimitedValueValid = false;
                        break;
                    }
                }

                if (delimitedValueValid)
                {
                    var typeString = GetElementTypeName(currentElement);
                    var elementXPath = ReturnNameOfInvalidValue(currentElement, currentXPathElement);

                    var errorMessage =
                        $"Valor: '{value}' {typeString} '{elementXPath}' inválido. Valores possíveis: '{currentDataType.DelimitedValue}'";

                    VerifyAndWriteErrorMessage(currentElement, errorMessage);
                    return false;
                }
            }

            return true;
        }

        #endregion

        #region (method) TryToConvertValueToInteger

        private bool TryToConvertValueToInteger(
            string value,
            ValuedElementVO currentElement,
            string currentXPathElement,
            DataTypeVO currentDataType)
        {
            // Parsed as long, so values beyond the Int32 range still reach the range check;
            // non-integers such as "1.0" fail here.
            var isNumeric = long.TryParse(value, out var numericOutResult);

            if (!isNumeric)
            {
                WriteTypedErrorForInvalidValues(value, currentElement, currentXPathElement);
                return false;
            }
            return ValidateNumericLength(value, currentElement, numericOutResult, currentXPathElement, currentDataType);
        }

        #endregion

        #region (method) TryToConvertValueToRegex

        private bool TryToConvertValueToRegex(
            ValuedElementVO currentElement,
            string value,
            string currentXPathElement,
            DataTypeVO currentDataType)
        {
            try
            {
                // IsMatch succeeds on a match anywhere in the value unless the pattern is
                // anchored: pattern "\d+" accepts "abc123".
                if (Regex.IsMatch(value, currentDataType.RegexValidate))
                {
                    return true;
                }
                
                WriteTypedErrorForInvalidValues(value, currentElement, currentXPathElement, currentDataType);
            }
            catch (Exception)
            {
                // An invalid pattern, or a null pattern or value, throws; the exception is caught
                // and reported as the same named-regex error.
                WriteTypedErrorForInvalidValues(value, currentElement, currentXPathElement, currentDataType);
            }
            return false;
        }

        #endregion

        #region (method) TryToConvertValueToString

        private bool TryToConvertValueToString(
            string value,
            ValuedElementVO currentElement,
            string currentXPathElement,
            DataTypeVO currentDataType)
        {
            // A limit of zero or less is ignored, and the minimum is checked first. Example: with
            // minimum 3 and maximum 10, "ab" fails the minimum, "abc" passes, and an
            // eleven-character value fails the maximum.
            if (currentDataType.MinimumLength > 0 && value.Length < currentDataType.MinimumLength)
            {
                var typeString = GetElementTypeName(currentElement);
                var elementXPath = ReturnNameOfInvalidValue(currentElement, currentXPathElement);

                var errorMessage =
                    $"Valor: '{value}' {typeString} '{elementXPath}' possui valor muito baixo de caracteres. Número minimo de caracteres: '{currentDataType.MinimumLength}'";

                VerifyAndWriteErrorMessage(currentElement, errorMessage);
                return false;
            }

            if (currentDataType.MaximumLength > 0 && value.Length > currentDataType.MaximumLength)
            {
                var typeString = GetElementTypeName(currentElement);
                var elementXPath = ReturnNameOfInvalidValue(currentElement, currentXPathElement);

                var errorMessage =
                    $"Valor: '{value}' {typeString} '{elementXPath}' excede o tamanho do limite de caracteres. Número máximo de caracteres: '{currentDataType.MaximumLength}'";

                VerifyAndWriteErrorMessage(currentElement, errorMessage);
                return false;
            }
            return true;
        }

        #endregion

        #region (method) TryToConvertValueToDecimal

        private bool TryToConvertValueToDecimal(
            string value,
            ValuedElementVO currentElement,
            string currentXPathElement,
            DataTypeVO currentDataType)
        {
            // The value is split on NumericCharacter. Each piece must contain only digits; the
            // first piece is limited to DecimalFirstCount characters and every later piece to
            // DecimalSecondCount. Example: separator ',', counts 3 and 2: "123,45" passes,
            // "1234,5" fails on the first piece, and "-1,5" fails because '-' is not a digit.
            if (string.IsNullOrEmpty(value) == false)
            {
                var delimitedValues = value.Split(currentDataType.NumericCharacter);

                var isDecimalValue = true;
                var firstValue = true;

                for (var i = 0; i < delimitedValues.Length; i++)
                {
                    var candidate = delimitedValues[i];

                    if (IsNumericValue(candidate) == false)
                    {
                        isDecimalValue = false;
                    }
                    else
                    {
                        // Only a too-long first piece stops the loop early; other failures keep
                        // looping, but the result is already false.
                        if (firstValue && candidate.Length > currentDataType.DecimalFirstCount)
                        {
                            isDecimalValue = false;
                            break;
                        }

                        if (firstValue == false && candidate.Length > currentDataType.DecimalSecondCount)
                        {
                            isDecimalValue = false;
                        }
                    }

                    // Cleared after the first piece, so every later piece is measured against the
                    // second count.
                    firstValue = false;
                }

                if (isDecimalValue)
                {
                    return true;
                }
            }

            // Also reached for a null or empty value, which never enters the split.
            WriteTypedErrorForInvalidValues(value, currentElement, currentXPathElement);
            return false;
        }

        #endregion

        #region (method) IsNumericValue

        private bool IsNumericValue(string value)
        {
            // Returns true for an empty string, so an empty piece between or after separators
            // counts as numeric. char.IsDigit also accepts non-ASCII decimal digits.
            return value.All(char.IsDigit);
        }

        #endregion

        #region (method) VerifyAndRemoveWhiteSpaces

        /// <summary>
        /// Trims as set on the element: both ends, only the end, or only the start. Trim covers all
        /// Unicode whitespace, and any other setting returns the value unchanged. A null value
        /// throws when a trim is requested.
        /// </summary>
        public string VerifyAndRemoveWhiteSpaces(ValuedElementVO currentElement, string value)
        {
            if (currentElement.RemoveWhiteSpaceType == RemoveWhiteSpaceTypeEnum.BothSides)
            {
                return value.Trim();
            }

            if (currentElement.RemoveWhiteSpaceType == RemoveWhiteSpaceTypeEnum.Right)
            {
                return value.TrimEnd();
            }

            if (currentElement.RemoveWhiteSpaceType == RemoveWhiteSpaceTypeEnum.Left)
            {
                return value.TrimStart();
            }

            return value;
        }

        #endregion

        #region (method) ValidateNumericLength

        /// <summary>
        /// Used by the integer check. Example with minimum 0 and maximum 100: 150 fails the
        /// maximum, and -5 fails the minimum because a positive maximum switches the minimum check
        /// on. With minimum 10 and maximum 0, 5 fails and 1000 passes.
        /// </summary>
        private bool ValidateNumericLength(
            string value,
            ValuedElementVO currentElement,
            long numericOutResult,
            string currentXPathElement,
            DataTypeVO currentDataType)
        {
            // If both limits are zero or less, no range check is made. Once either is positive,
            // the minimum is applied, and the maximum is applied only when it is positive.
            if (currentDataType.MinimumValue > 0 || currentDataType.MaximumValue > 0)
            {
                if (numericOutResult < currentDataType.MinimumValue)
                {
                    var typeString = GetElementTypeName(currentElement);
                    var elementXPath = ReturnNameOfInvalidValue(currentElement, currentXPathElement);

                    var errorMessage =
                        $"Valor: '{value}' {typeString} '{elementXPath}' possui valor muito baixo. Valor Mínimo: '{currentDataType.MinimumValue}'";

                    VerifyAndWriteErrorMessage(currentElement, errorMessage);
                    return false;
                }

                if (currentDataType.MaximumValue > 0 && numericOutResult > currentDataType.MaximumValue)
                {
                    var typeString = GetElementTypeName(currentElement);
                    var elementXPath = ReturnNameOfInvalidValue(currentElement, currentXPathElement);

                    var errorMessage =
                        $"Valor: '{value}' {typeString} '{elementXPath}' excede o tamanho do limite do campo. Valor Máximo: '{currentDataType.MaximumValue}'";

                    VerifyAndWriteErrorMessage(currentElement, errorMessage);
                    return false;
                }
            }

            return true;
        }

        #endregion

        #region (method) WriteTypedErrorForInvalidValues

        /// <summary>
        /// For an element with a fixed value, the message shows the expected StaticValue; otherwise
        /// it reports a conversion error.
        /// </summary>
        private void WriteTypedErrorForInvalidValues(string value, ValuedElementVO currentElement, string currentXPathElement)
        {
            var typeString = GetElementTypeName(currentElement);

            var elementXPath = ReturnNameOfInvalidValue(currentElement, currentXPathElement);

            var errorMessage = currentElement.IsStaticValue
                ? $"Valor: '{value}' {typeString} '{elementXPath}' inválido, valor esperado: '{currentElement.StaticValue}'"
                : $"Valor: '{value}' {typeString} '{elementXPath}' inválido, erro de conversão para o tipo de dado";

            VerifyAndWriteErrorMessage(currentElement, errorMessage);
        }

        #endregion

        #region (method) WriteTypedErrorForInvalidValues

        /// <summary>
        /// Used only by the regex check. Braces in the data type name are doubled, the way
        /// composite format strings escape them, before the name is put into the message.
        /// </summary>
        private void WriteTypedErrorForInvalidValues(string value, ValuedElementVO currentElement, string currentXPathElement, DataTypeVO currentDataType)
        {
            var regexName = currentDataType.Name.Replace("{", "{{").Replace("}", "}}");

            var typeString = GetElementTypeName(currentElement);

            var elementXPath = ReturnNameOfInvalidValue(currentElement, currentXPathElement);

            var errorMessage = $"Valor: '{value}' {typeString} '{elementXPath}' inválido, validado com tipo de dado regex nomeado: '{regexName}'";

            VerifyAndWriteErrorMessage(currentElement, errorMessage);
        }

        #endregion

        #region (method) GetElementTypeName

        /// <summary>
        /// Any other element type gives an empty string, which leaves two spaces between words in
        /// the message.
        /// </summary>
        private string GetElementTypeName(ElementVO currentElement)
        {
            if (currentElement.Type == ElementTypeEnum.Attribute)
            {
                return "do atributo:";
            }

            if (currentElement.Type == ElementTypeEnum.Tag)
            {
                return "da tag:";
            }

            if (currentElement.Type == ElementTypeEnum.CharacterIgnoreGroup)
            {
                return "do grupo ignorador de caracter:";
            }

            if (currentElement.Type == ElementTypeEnum.Field)
            {
                return "do campo:";
            }

            return string.Empty;
        }

        #endregion

        #region (method) VerifyAndWriteErrorMessage

        /// <summary>
        /// Appends the element Description when it has one and reports the message as a
        /// ValidationAndProcess error; an empty message writes nothing.
        /// </summary>
        private void VerifyAndWriteErrorMessage(ElementVO currentElement, string errorMessage)
        {
            if (string.IsNullOrEmpty(errorMessage) == false)
            {
                if (string.IsNullOrEmpty(currentElement.Description) == false)
                {
                    errorMessage += ". Descrição do Elemento: '" + currentElement.Description + "'";
                }

                _resultMessageHelper.WriteErrorMessage(ValidationKindErrorEnum.ValidationAndProcess,
                    errorMessage);
            }
        }

        #endregion

        #region (method) ReturnNameOfInvalidValue

        /// <summary>
        /// The XPath is used whenever it is non-empty; the element name is used only when no path
        /// is known.
        /// </summary>
        private string ReturnNameOfInvalidValue(ElementVO currentElement, string currentXPathElement)
        {
            if (string.IsNullOrEmpty(currentXPathElement) == false)
            {
                return currentXPathElement;
            }

            return currentElement.Name;
        }

        #endregion

        #region (method) SetDataTypes

        /// <summary>
        /// Replaces only the data type table. Unlike SetRequiredParameters, a null array is stored
        /// as it is and the message helper is unchanged.
        /// </summary>
        public void SetDataTypes(DataTypeVO[] dataTypes)
        {
            _dataTypes = dataTypes;
        }

        #endregion
    }
}

#endregion
