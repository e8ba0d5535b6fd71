/*
 * Checks text values read for layout elements, either against the element's fixed StaticValue or
 * against the data type its DataTypeGuid points to, and records each failure as a Portuguese error
 * message. Callers must first call SetRequiredParameters to supply the message helper and the data
 * type list; SetDataTypes can swap the list later. Most checks first trim the value as the
 * element's RemoveWhiteSpaceType says, then return false and write a message through
 * VerifyAndWriteErrorMessage when the value is bad. TryToConvertValue picks a private converter by
 * the data type's TypeValue, and messages name the element by XPath when one is given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Globalization;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Global;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Parent;

namespace ObvoNo.Map4Connect.Interface.Class
{
    public class ValuedTagsValidatorHelper
    {
        /// <summary>
        /// Target of every value error; because it is set by SetRequiredParameters, that call has
        /// to come before any Verify or TryTo method.
        /// </summary>
        private ResultMessageHelper _resultMessageHelper;
        /// <summary>
        /// Data type definitions searched by guid in TryToConvertValue; SetRequiredParameters swaps
        /// a null list for an empty one, so then every guid is reported as unknown.
        /// </summary>
        private List<DataTypeVO> _dataTypes;

        /// <summary>
        /// Supplies the shared state that the checks read; call it once before validation starts.
        /// </summary>
        public void SetRequiredParameters(ResultMessageHelper resultMessageHelper,
                                          List<DataTypeVO> dataTypes)
        {
            _resultMessageHelper = resultMessageHelper;
            _dataTypes = dataTypes ?? new List<DataTypeVO>();
        }

        /// <summary>
        /// Accepts a value only if it parses as a 32-bit int, so '12' and ' -3 ' pass (the default
        /// integer style allows surrounding spaces and a sign) while '1.5' or '3000000000' fail
        /// with a conversion error; whitespace settings and data types are not consulted.
        /// </summary>
        public bool VerifySequencialValue(ValuedElementVO currentElement,
                                          string value,
                                          string currentXPathElement)
        {
            int returnResult;
            if (!int.TryParse(value, out returnResult))
            {
                string typeMessage = GetElementTypeName(currentElement);
                string valueName = ReturnNameOfInvalidValue(currentElement, currentXPathElement);
                string message = string.Format("Valor: '{0}' {1} '{2}' inválido, erro de conversão para o tipo de dado", value, typeMessage, valueName);
                this.VerifyAndWriteErrorMessage(currentElement, message);

                return false;
            }

            return true;
        }

        /// <summary>
        /// Passes only when the trimmed value equals the element's StaticValue, ignoring case
        /// unless IsCaseSensitiveValue is set; on a mismatch the message names the expected value.
        /// </summary>
        public bool VerifyStaticValue(ValuedElementVO currentElement,
                                      string value,
                                      string currentXPathElement)
        {
            // Trimming first means ' ABC ' matches a StaticValue of 'ABC' when
            // RemoveWhiteSpaceType is All, but not when it is Nothing.
            value = VerifyAndRemoveWhiteSpaces(currentElement, value);
            if (IsInvalidStaticValue(currentElement, value))
            {
                WriteTypedErrorForInvalidValues(value, currentElement, currentXPathElement);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Validates a non-static value against the data type referenced by the element's
        /// DataTypeGuid and returns the chosen converter's result.
        /// </summary>
        public bool TryToConvertValue(ValuedElementVO currentElement,
                                      string value,
                                      string currentXPathElement,
                                      ResultMessageHelper resultMessageHelper,
                                      string currentXPath = "")
        {
            // The optional currentXPath only changes the name the converters print; the
            // configuration errors below still name the element by currentXPathElement.
            if (string.IsNullOrEmpty(currentXPath))
                currentXPath = currentXPathElement;

            // Whitespace is removed before the data type lookup, so every converter sees the
            // trimmed value.
            value = VerifyAndRemoveWhiteSpaces(currentElement, value);
            if (!string.IsNullOrEmpty(currentElement.DataTypeGuid))
            {
                // When several data types share the guid, the first one in the list is used.
                var currentDataType = _dataTypes.FirstOrDefault(dataTypeItem => dataTypeItem.DataTypeGuid == currentElement.DataTypeGuid);
                if (currentDataType != null)
                {
                    // A TypeValue outside these seven cases falls through to the final return, so
                    // the value is accepted without any check.
                    switch (currentDataType.TypeValue)
                    {
                        case TypeValueEnum.Boolean:    return TryToConvertValueToBoolean(value, currentElement, currentXPath, currentDataType);
                        case TypeValueEnum.DateTime:   return TryToConvertValueToDateTime(value, currentElement, currentXPath, currentDataType);
                        case TypeValueEnum.Enumeration: return TryToConvertValueToEnumeration(value, currentElement, currentXPath, currentDataType);
                        case TypeValueEnum.Integer:    return TryToConvertValueToInteger(value, currentElement, currentXPath, currentDataType);
                        case TypeValueEnum.Regex:      return TryToConvertValueToRegex(currentElement, value, currentXPath, currentDataType);
                        case TypeValueEnum.String:     return TryToConvertValueToString(value, currentElement, currentXPath, currentDataType);
                        case TypeValueEnum.Decimal:    return TryToConvertValueToDecimal(value, currentElement, currentXPath, currentDataType);
                    }
                }
                else
                    resultMessageHelper.WriteErrorMessage(ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Others.ValidationKindErrorEnum.InvalidDataOnLayoutMapper,
                                                          "O identificador do tipo de dado informado para o elemento: '{0}', é inválido",
                                                          ReturnNameOfInvalidValue(currentElement, currentXPathElement));
            }
            else
                resultMessageHelper.WriteErrorMessage(ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Others.ValidationKindErrorEnum.InvalidDataOnLayoutMapper,
                                                      "Como o elemento: '{0}', não é do tipo estático, deve ser informado o guid do DataType",
                                                      ReturnNameOfInvalidValue(currentElement, currentXPathElement));

            // Reached when no converter ran: the guid was missing or unknown, or the type had no
            // case. The first two cases are reported under InvalidDataOnLayoutMapper through the
            // resultMessageHelper argument, not the field, and the value itself still counts as
            // valid.
            return true;
        }

        /// <summary>
        /// Only one clause can apply, chosen by IsCaseSensitiveValue: either an exact comparison,
        /// or a comparison of both strings upper-cased in the current culture. So 'abc' against
        /// 'ABC' is invalid only in the case-sensitive branch.
        /// </summary>
        private bool IsInvalidStaticValue(ValuedElementVO currentElement, string value)
        {
            return ((value != currentElement.StaticValue && currentElement.IsCaseSensitiveValue) ||
                    (value.ToUpper() != currentElement.StaticValue.ToUpper() && !currentElement.IsCaseSensitiveValue));
        }

        /// <summary>
        /// Parses with bool.TryParse, which accepts 'true' or 'false' in any letter case, then
        /// narrows by BooleanResultType: with True, 'False' parses but is rejected, while with Both
        /// either value passes.
        /// </summary>
        private bool TryToConvertValueToBoolean(string value,
                                                ValuedElementVO currentElement,
                                                string currentXPathElement,
                                                DataTypeVO currentDataType)
        {
            bool returnResult;
            bool returned = bool.TryParse(value, out returnResult);

            if (returned)
            {
                switch (currentDataType.BooleanResultType)
                {
                    case BooleanResultTypeEnum.True:
                        if (!returnResult)
                            returned = false;
                        break;
                    case BooleanResultTypeEnum.False:
                        if (returnResult)
                            returned = false;
                        break;
                }
            }

            if (!returned)
            {
                WriteTypedErrorForInvalidValues(value, currentElement, currentXPathElement);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Without a DateTimeFormat the value is parsed leniently in the current culture; with one,
        /// it must match that format exactly in the invariant culture, so extra text or a missing
        /// part fails.
        /// </summary>
        private bool TryToConvertValueToDateTime(string value,
                                                 ValuedElementVO currentElement,
                                                 string currentXPathElement,
                                                 DataTypeVO currentDataType)
        {
            DateTime returnResult;
            bool returned;
            if (string.IsNullOrEmpty(currentDataType.DateTimeFormat))
                returned = DateTime.TryParse(value, out returnResult);
            else
                returned = DateTime.TryParseExact(value, currentDataType.DateTimeFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out returnResult);

            if (!returned)
            {
                WriteTypedErrorForInvalidValues(value, currentElement, currentXPathElement);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks the value against the list held in DelimitedValue; an empty DelimitedValue
        /// accepts any value.
        /// </summary>
        private bool TryToConvertValueToEnumeration(string value,
                                                    ValuedElementVO currentElement,
                                                    string currentXPathElement,
                                                    DataTypeVO currentDataType)
        {
            if (!string.IsNullOrEmpty(currentDataType.DelimitedValue))
            {
                // Entries are not trimmed: with DelimitedValue 'A; B' and Delimiter ';' the second
                // entry is ' B', so the value 'B' does not match it.
                var delimitedValue = currentDataType.DelimitedValue.Split(currentDataType.Delimiter);
                bool isInvalidValue = true;

                foreach (var valueOnDelimited in delimitedValue)
                {
                    // Case sensitivity here comes from the data type, not from the element as in
                    // the static check; for example 'b' matches entry 'B' when the data type's
                    // IsCaseSensitiveValue is false.
                    if ((currentDataType.IsCaseSensitiveValue && valueOnDelimited == value) ||
                        (!currentDataType.IsCaseSensitiveValue && valueOnDelimited.ToUpper() == value.ToUpper()))
                    {
                        isInvalidValue = false;
                        break;
                    }
                }

                // The error message lists the whole DelimitedValue text as the allowed values.
                if (isInvalidValue)
                {
                    string typeMessage = GetElementTypeName(currentElement);
                    string valueName = ReturnNameOfInvalidValue(currentElement, currentXPathElement);
                    string message = string.Format("Valor: '{0}' {1} '{2}' inválido. Valores possíveis: '{3}'", value, typeMessage, valueName, currentDataType.DelimitedValue);
                    this.VerifyAndWriteErrorMessage(currentElement, message);

                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Parses as a 64-bit long, so a value outside that range or with a fraction fails as a
        /// conversion error before any bound is checked.
        /// </summary>
        private bool TryToConvertValueToInteger(string value,
                                                ValuedElementVO currentElement,
                                                string currentXPathElement,
                                                DataTypeVO currentDataType)
        {
            long returnResult;
            if (!long.TryParse(value, out returnResult))
            {
                WriteTypedErrorForInvalidValues(value, currentElement, currentXPathElement);
                return false;
            }

            // A parsed number then goes through the MinimumValue and MaximumValue checks.
            return ValidateNumericLength(value, currentElement, returnResult, currentXPathElement, currentDataType);
        }

        /// <summary>
        /// Regex.IsMatch succeeds on a match anywhere in the value unless RegexValidate anchors
        /// itself, so a pattern of \d+ accepts 'ab12'; failures use the message overload that names
        /// the data type.
        /// </summary>
        private bool TryToConvertValueToRegex(ValuedElementVO currentElement,
                                              string value,
                                              string currentXPathElement,
                                              DataTypeVO currentDataType)
        {
            if (!Regex.IsMatch(value, currentDataType.RegexValidate))
            {
                WriteTypedErrorForInvalidValues(value, currentElement, currentXPathElement, currentDataType);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Enforces MinimumLength and then MaximumLength, each only when set above zero; the
        /// minimum check returns first on failure.
        /// </summary>
        private bool TryToConvertValueToString(string value,
                                               ValuedElementVO currentElement,
                                               string currentXPathElement,
                                               DataTypeVO currentDataType)
        {
            if (currentDataType.MinimumLength != null && currentDataType.MinimumLength > 0 &&
                value.Length < currentDataType.MinimumLength)
            {
                string typeMessage = GetElementTypeName(currentElement);
                string valueName = this.ReturnNameOfInvalidValue(currentElement, currentXPathElement);
                string message = string.Format("Valor: '{0}' {1} '{2}' possui valor muito baixo de caracteres. Número minimo de caracteres: '{3}'", value, typeMessage, valueName, currentDataType.MinimumLength);
                this.VerifyAndWriteErrorMessage(currentElement, message);

                return false;
            }

            // For example, a MaximumLength of 5 rejects 'abcdef' (6 characters) and accepts
            // 'abcde'.
            if (currentDataType.MaximumLength != null && currentDataType.MaximumLength > 0 &&
                value.Length > currentDataType.MaximumLength)
            {
                string typeMessage = GetElementTypeName(currentElement);
                string valueName = ReturnNameOfInvalidValue(currentElement, currentXPathElement);
                string message = string.Format("Valor: '{0}' {1} '{2}' excede o tamanho do limite de caracteres. Número máximo de caracteres: '{3}'", value, typeMessage, valueName, currentDataType.MaximumLength);
                this.VerifyAndWriteErrorMessage(currentElement, message);

                return false;
            }

            return true;
        }

        /// <summary>
        /// Accepts a value that NumericCharacter splits into an integer part and a fractional part
        /// of digits, each no longer than DecimalFirstCount and DecimalSecondCount; one error
        /// message is written after all checks.
        /// </summary>
        private bool TryToConvertValueToDecimal(string value,
                                                ValuedElementVO currentElement,
                                                string currentXPathElement,
                                                DataTypeVO currentDataType)
        {
            bool parsedResult = true;

            if (!string.IsNullOrEmpty(value))
            {
                // With NumericCharacter ',', DecimalFirstCount 3 and DecimalSecondCount 2:
                // '123,45' passes, '1234,5' fails on the first part, '12,345' fails on the second,
                // and '1,2,3' (three parts) fails outright.
                var valueSplited = value.Split(currentDataType.NumericCharacter);
                bool isFirstPart = true;
                // A value without the separator splits into one part and is rejected only when
                // IsToUseDecimalCharacterInMapping is set; a null or empty value is always
                // rejected.
                if (valueSplited.Length == 2)
                {
                    foreach (string currentValue in valueSplited)
                    {
                        // isFirstPart picks the limit: the first iteration checks
                        // DecimalFirstCount and the second checks DecimalSecondCount.
                        if (!IsNumericValue(currentValue))
                            parsedResult = false;
                        else if (isFirstPart && 
                                 currentValue.Length > currentDataType.DecimalFirstCount)
                        {
                            // Only the first-part length failure leaves the loop early; other
                            // failures set parsedResult to false and let the loop finish, which
                            // does not change the outcome.
                            parsedResult = false;
                            break;
                        }
                        else if (!isFirstPart &&
                                 currentValue.Length > currentDataType.DecimalSecondCount)
                        {
                            parsedResult = false;
                        }

                        isFirstPart = false;
                    }
                }
                else if (valueSplited.Length == 1 &&
                         currentDataType.IsToUseDecimalCharacterInMapping)
                { parsedResult = false; }
                else if (valueSplited.Length > 2)
                { parsedResult = false; }
            }
            else
                parsedResult = false;

            if (!parsedResult)
                WriteTypedErrorForInvalidValues(value, currentElement, currentXPathElement);

            return parsedResult;
        }

        /// <summary>
        /// char.IsDigit counts every Unicode decimal digit, and an empty string counts as numeric.
        /// </summary>
        private bool IsNumericValue(string value)
        {
            return value.All(char.IsDigit);
        }

        /// <summary>
        /// Public so callers can trim the same way the checks do: All trims both ends, Right only
        /// the end, Left only the start, and Nothing returns the value unchanged.
        /// </summary>
        public string VerifyAndRemoveWhiteSpaces(ValuedElementVO currentElement,
                                                 string value)
        {
            switch (currentElement.RemoveWhiteSpaceType)
            {
                case RemoveWhiteSpaceTypeEnum.All:
                    value = value.TrimStart().TrimEnd();
                    break;
                case RemoveWhiteSpaceTypeEnum.Right:
                    value = value.TrimEnd();
                    break;
                case RemoveWhiteSpaceTypeEnum.Left:
                    value = value.TrimStart();
                    break;
            }

            return value;
        }

        private bool ValidateNumericLength(string value,
                                           ValuedElementVO currentElement,
                                           long numericOutResult,
                                           string currentXPathElement,
                                           DataTypeVO currentDataType)
        {
            // Bounds apply only when at least one of them is above zero. When only one is set,
            // comparing with the null other bound is false, so that side is not checked; a
            // maximum of zero or less is not checked either.
            if ((currentDataType.MinimumValue != null &&
                 currentDataType.MinimumValue > 0) ||
                (currentDataType.MaximumValue != null &&
                 currentDataType.MaximumValue > 0))
            {
                // With MinimumValue 0 and MaximumValue 100 the outer test passes through the
                // maximum, so -5 is rejected here as too low, even though a minimum of zero on its
                // own would not be checked.
                if (numericOutResult < currentDataType.MinimumValue)
                {
                    string typeMessage = GetElementTypeName(currentElement);
                    string valueName = ReturnNameOfInvalidValue(currentElement, currentXPathElement);
                    string message = string.Format("Valor: '{0}' {1} '{2}' possui valor muito baixo. Valor Mínimo: '{3}'", value, typeMessage, valueName, currentDataType.MinimumValue);
                    this.VerifyAndWriteErrorMessage(currentElement, message);

                    return false;
                }

                // Example with MinimumValue 10 and MaximumValue 100: 5 fails the check above, 150
                // fails here, and 50 passes.
                if (currentDataType.MaximumValue > 0 && numericOutResult > currentDataType.MaximumValue)
                {
                    string typeMessage = GetElementTypeName(currentElement);
                    string valueName = ReturnNameOfInvalidValue(currentElement, currentXPathElement);
                    string message = string.Format("Valor: '{0}' {1} '{2}' excede o tamanho do limite do campo. Valor Máximo: '{3}'", value, typeMessage, valueName, currentDataType.MaximumValue);
                    this.VerifyAndWriteErrorMessage(currentElement, message);

                    return false;
                }
            }

            return true;
        }        

        /// <summary>
        /// Builds the generic value error: for a static element it names the expected StaticValue,
        /// and otherwise it reports a conversion failure.
        /// </summary>
        private void WriteTypedErrorForInvalidValues(string value,
                                                     ValuedElementVO currentElement,
                                                     string currentXPathElement)
        {
            string typeMessage = GetElementTypeName(currentElement),
                    valueName = ReturnNameOfInvalidValue(currentElement, currentXPathElement),
                    message;

            if (currentElement.IsStaticValue)
                message = string.Format("Valor: '{0}' {1} '{2}' inválido, valor esperado: '{3}'",
                                        value, typeMessage, valueName, currentElement.StaticValue);
            else
                message = string.Format("Valor: '{0}' {1} '{2}' inválido, erro de conversão para o tipo de dado",
                                        value, typeMessage, valueName);

            this.VerifyAndWriteErrorMessage(currentElement, message);
        }

        /// <summary>
        /// Regex-only variant whose message names the data type the value was checked against.
        /// </summary>
        private void WriteTypedErrorForInvalidValues(string value,
                                                     ValuedElementVO currentElement,
                                                     string currentXPathElement,                                                      
                                                     DataTypeVO currentDataType)
        {
            // Braces in the data type name are doubled before the name goes into the message.
            string typeNameDataType = currentDataType.Name.Replace("{", "{{").Replace("}", "}}");
            string typeMessage = GetElementTypeName(currentElement),
                    valueName = ReturnNameOfInvalidValue(currentElement, currentXPathElement);

            string message = string.Format("Valor: '{0}' {1} '{2}' inválido, validado com tipo de dado regex nomeado: '{3}'", 
                                            value, typeMessage, valueName, typeNameDataType);
            this.VerifyAndWriteErrorMessage(currentElement, message);
        }

        /// <summary>
        /// Returns the Portuguese phrase for the element kind, placed before the element's name in
        /// messages; kinds other than these four give an empty phrase, so the message carries the
        /// name alone.
        /// </summary>
        private string GetElementTypeName(ElementVO currentElement)
        {
            string typeMessage = "";
            switch (currentElement.ElementType)
            {
                case ElementTypeEnum.Attribute: typeMessage = "do atributo:"; break;
                case ElementTypeEnum.Tag:       typeMessage = "da tag:";      break;
                case ElementTypeEnum.CharacterIgnoreGroup: typeMessage = "do grupo ignorador de caracter:"; break;
                case ElementTypeEnum.Field:     typeMessage = "do campo:";    break;
            }

            return typeMessage;
        }

        /// <summary>
        /// Common sink for value errors: it appends the element's Description when present and
        /// files the message under ValidationAndProcess on the field helper; an empty message is
        /// dropped.
        /// </summary>
        private void VerifyAndWriteErrorMessage(ElementVO currentElement, string errorMessage)
        {
            if (!string.IsNullOrEmpty(errorMessage))
            {
                if (!string.IsNullOrEmpty(currentElement.Description))
                    errorMessage += string.Format(". Descrição do Elemento: '{0}'", currentElement.Description);

                _resultMessageHelper.WriteErrorMessage(ValueObject.GeneralObjects.Others.ValidationKindErrorEnum.ValidationAndProcess,
                                                       errorMessage);
            }
        }

        /// <summary>
        /// Messages identify the element by its XPath when one was passed, and by its Name
        /// otherwise.
        /// </summary>
        private string ReturnNameOfInvalidValue(ElementVO currentElement,
                                                string currentXPathElement)
        {
            if (!string.IsNullOrEmpty(currentXPathElement))
                return currentXPathElement;

            return currentElement.Name;
        }

        /// <summary>
        /// Replaces only the data type list; unlike SetRequiredParameters, it stores the argument
        /// as given and leaves the message helper alone.
        /// </summary>
        public void SetDataTypes(List<DataTypeVO> dataTypes)
        {
            _dataTypes = dataTypes;
        }
    }
}
