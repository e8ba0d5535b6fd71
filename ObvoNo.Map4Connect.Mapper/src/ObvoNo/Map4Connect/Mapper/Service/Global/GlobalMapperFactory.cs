using System;
using System.Text;
using System.Linq;
using System.Collections.Generic;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Parent;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Global;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Xml.Layout;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Xml.Element;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Text.Element;

namespace ObvoNo.Map4Connect.Mapper.Service.Global
{
    /// <summary>
    /// Class relative to a Global Mapper Factory
    /// </summary>
    public class GlobalMapperFactory
    {
        #region Protected methods

        /// <summary>
        /// Method that clears/frees elements listing, at parent element level 
        /// </summary>
        /// <param name="elements">(List[ElementVO]) Reference variable that contains the elements</param>
        /// <param name="element">(LineElementVO) Reference variable that contains the line element</param>
        /// <remarks>Just for Text type with fixed length</remarks>
        protected void ClearElements(List<ElementVO> elements, LineElementVO parentLineElement = null)
        {
            // Walks the tree depth-first, resetting every element so the same layout can be reused
            // for the next document; a line element's field count is rebuilt from scratch while
            // its children are visited.
            for (int i = 0; i < elements.Count; i++)
            {
                var currentElement = elements[i];

                currentElement.Clear();

                #region Check if it is a WithChildrenElement

                var currentWithChildrenElement = currentElement as WithChildrenElementVO;

                if (currentWithChildrenElement != null)
                {
                    //Verifies if is a LineElement
                    var currentLineElementVO = currentWithChildrenElement as LineElementVO;
                    if (currentLineElementVO != null)
                    {
                        // Reset before recursing so the recursive call below can count this line's
                        // valued children back up from zero.
                        currentLineElementVO.NumberOfFields = 0;
                        ClearElements(currentWithChildrenElement.Elements, currentLineElementVO);
                    }
                    else
                    {
                        ClearElements(currentWithChildrenElement.Elements);
                    }
                }
                else
                {
                    // Only valued elements count as fields and carry sequence state, so only they
                    // touch the parent line's counter.
                    var currentValuedElement = currentElement as ValuedElementVO;
                    if (currentValuedElement != null)
                    {
                        // Clearing this flag makes the next ExtractCurrentSequentialNumber call
                        // restart from StartValue instead of adding IncrementValue.
                        currentValuedElement.IsAlreadyStartedSequential = false;
                        if (parentLineElement != null)
                        {
                            // Counts only direct valued children of the line; nested tag or
                            // ignore-group children are cleared without a parent line, so they are
                            // not counted.
                            parentLineElement.NumberOfFields++;
                        }

                        //Verifies if is a TagElement
                        var currentTagElementVO = currentValuedElement as TagElementVO;
                        if (currentTagElementVO != null)
                        {
                            ClearElements(currentTagElementVO.Elements);
                        }
                        else
                        {
                            //Verifies if is a CharacterIgnoreGroupElement
                            var currentCharacterIgnoreGroupElementVO = currentValuedElement as CharacterIgnoreGroupElementVO;
                            if (currentCharacterIgnoreGroupElementVO != null)
                            {
                                ClearElements(currentCharacterIgnoreGroupElementVO.Elements);
                            }
                        }
                    }
                }

                #endregion

            }
        }

        /// <summary>
        /// Method that add a attribute in a target document
        /// </summary>
        /// <param name="targetDocument">(StringBuilder) Reference variable that contains the document in a string format</param>
        /// <param name="attributeName">(string) Reference variable that contains the attribute name that will be inserted</param>
        /// <param name="currentInputValue">(string) Reference variable that contains the content that will be inserted</param>
        /// <param name="inStartingOfMapping">(bool) Reference variable that indicates if it is the first time inserting a value into the document or not</param>
        /// <param name="targetElement">(ElementVO) Reference variable that contains a value inherited object that directly or indirectly contains the all elements</param>
        /// <returns>(StringBuilder) Returns a variable that contains a string format of a document</returns>
        protected StringBuilder AddAttributeInTargetDocument(StringBuilder targetDocument, string attributeName, string currentInputValue, bool inStartingOfMapping, ElementVO targetElement)
        {
            // At the start of mapping, attributes go into the XML declaration; later they are
            // inserted into the last opened tag.
            if (inStartingOfMapping)
            {
                if (targetDocument.Length == 0)
                {
                    targetDocument = targetDocument.Append("<?xml");
                }
                else
                {
                    // Drops the closing "?>" and anything after it so the new attribute lands
                    // inside the declaration, which is then closed again below; e.g. "<?xml
                    // version=\"1.0\"?>" becomes "<?xml version=\"1.0\"" before "
                    // encoding=\"...\"?>" is added.
                    int index = targetDocument.IndexOf("?>");
                    if (index > -1)
                    {
                        targetDocument = targetDocument.Remove(index, (targetDocument.Length - index));
                    }
                }

                targetDocument = targetDocument.Append(" ").Append(attributeName).Append("=\"");
                targetDocument = targetDocument.Append(currentInputValue).Append("\"?>");
            }
            else
            {
                // Assumes the document ends with the ">" of an open tag; that character is
                // removed, the attribute is appended and ">" is written back.
                targetDocument = targetDocument.Remove((targetDocument.Length - 1), 1);
                targetDocument = targetDocument.Append(" ").Append(attributeName).Append("=\"");
                targetDocument = targetDocument.Append(currentInputValue).Append("\">");
            }

            if (targetElement.ParentWithChildrenElementEmptyElements != null)
            {
                // Marks the parent as having output so it is not treated as an empty element.
                targetElement.ParentWithChildrenElementEmptyElements.WrittedAnyValuedElement = true;
            }

            return targetDocument;
        }

        /// <summary>
        /// Method that add a field in a target document
        /// </summary>
        /// <param name="targetDocument">(StringBuilder) Reference variable that contains the document in a string format</param>
        /// <param name="delimiter">(char) Reference variable that contains the delimiter</param>
        /// <param name="currentInputValue">(string) Reference variable that contains the content that will be inserted</param>
        /// <param name="element">(ElementVO) Reference variable that contains a value inherited object that directly or indirectly contains the all elements</param>
        /// <returns>(StringBuilder) Returns a variable that contains a string format of a document</returns>
        protected StringBuilder AddFieldInTargetDocument(StringBuilder targetDocument, char? delimiter, string currentInputValue, ElementVO element)
        {
            if (delimiter.HasValue)
            {
                if (targetDocument.Length > 0)
                {
                    // A delimiter separates fields only within a line: none goes before the first
                    // field of the document or right after a newline. The Length < 2 check keeps
                    // the index reads in range.
                    if (targetDocument.Length < 2 || targetDocument[(targetDocument.Length - 2)] != Environment.NewLine[0] || targetDocument[(targetDocument.Length - 1)] != Environment.NewLine[1])
                    {
                        targetDocument = targetDocument.Append(delimiter);
                    }
                }

                // An empty value in a delimited layout still gets its delimiter, so positions stay
                // aligned, but nothing else is written.
                if (string.IsNullOrEmpty(currentInputValue))
                {
                    return targetDocument;
                }
            }
            else
            {
                // Without a delimiter the layout is fixed-width, so the value is cut or padded to
                // the field length.
                currentInputValue = ValidateCurrentInputValue(currentInputValue, element);
            }

            return targetDocument.Append(currentInputValue);
        }

        private string ValidateCurrentInputValue(string currentInputValue, ElementVO element)
        {
            // The element must be a FieldElementVO and the value non-null here, or the lines below
            // throw NullReferenceException.
            var currentCurrentFieldVO = element as FieldElementVO;
            int currentInputValueLength = currentInputValue.Length;
            if (currentCurrentFieldVO.LengthField > 0)
            {
                if (currentInputValueLength > currentCurrentFieldVO.LengthField)
                {
                    // Too-long values are truncated on the right; e.g. "ABCDEF" in a 4-wide field
                    // becomes "ABCD".
                    currentInputValue = currentInputValue.Remove(currentCurrentFieldVO.LengthField);
                }
                else if (currentInputValueLength < currentCurrentFieldVO.LengthField)
                {
                    if (!currentCurrentFieldVO.IsSequential)
                    {
                        // Alignments other than Left or Right leave the value short, so the line
                        // can be narrower than the layout.
                        switch (currentCurrentFieldVO.AlignmentType)
                        {
                            case AlignmentTypeEnum.Left:
                                currentInputValue = currentInputValue.PadRight(currentCurrentFieldVO.LengthField);
                                break;
                            case AlignmentTypeEnum.Right:
                                currentInputValue = currentInputValue.PadLeft(currentCurrentFieldVO.LengthField);
                                break;
                            default:
                                break;
                        }
                    }
                    else
                    {
                        // Sequential fields are always zero-filled on the left, whatever the
                        // alignment; e.g. "7" in a 5-wide field becomes "00007".
                        currentInputValue = currentInputValue.PadLeft(currentCurrentFieldVO.LengthField, '0');
                    }
                }
            }

            return currentInputValue;
        }

        /// <summary>
        /// Method that changes the element content by data type
        /// </summary>
        /// <param name="currentLinkMappingItem">(LinkMappingItemVO) Reference variable that contains a link mapping item</param>
        /// <param name="currentInputValue">(string) Reference variable that contains the current value</param>
        /// <param name="currentInputElement">(ValuedElementVO) Reference variable that contains a value inherited object that directly or indirectly</param>
        /// <param name="currentDataTypeItem">(DataTypeVO) Reference variable that contains a value inherited object that directly or indirectly</param>
        /// <returns>Returns the element value changed by the data type</returns>
        protected string ChangeContentByDataType(LinkMappingItemVO currentLinkMappingItem, string currentInputValue, ValuedElementVO valuedElement, List<DataTypeVO> dataTypes)
        {
            var currentDataType = valuedElement.DataType(dataTypes);
            if (currentDataType != null)
            {
                switch (currentDataType.TypeValue)
                {
                    case TypeValueEnum.Integer:
                            long currentInputConvertedValue;
                            // Only values that parse as long are zero-padded; e.g. "42" with
                            // LengthField 6 becomes "000042". A value of "-5" becomes "-00005",
                            // since padding goes after the sign.
                            if (valuedElement.LengthField > 0 && long.TryParse(currentInputValue, out currentInputConvertedValue))
                            {
                                string trimmedInputValue = currentInputValue.Trim();
                                if (trimmedInputValue.StartsWith("-"))
                                {
                                    currentInputValue = "-" + trimmedInputValue.Substring(1).PadLeft(valuedElement.LengthField - 1, '0');
                                }
                                else
                                {
                                    currentInputValue = currentInputValue.PadLeft(valuedElement.LengthField, '0');
                                }
                            }
                        break;
                    case TypeValueEnum.Decimal:
                        if (currentLinkMappingItem.IsToUseDecimalMapper)
                        {
                            if (currentDataType.DecimalFirstCount > 0 && currentDataType.DecimalSecondCount > 0)
                            {
                                // Total digits is integer part plus fraction part; e.g. 5 and 2
                                // give 7, or 8 when a decimal character is written.
                                int countOfCharacters = (currentDataType.DecimalFirstCount.Value + currentDataType.DecimalSecondCount.Value);
                                if (valuedElement.LengthField > 0)
                                {
                                    bool canIncludeInDocument = true;
                                    if (currentDataType.IsToUseDecimalCharacterInMapping)
                                    {
                                        countOfCharacters++;
                                    }
                                    // If the declared digits do not fit the field, the value is
                                    // left unchanged; otherwise the whole field width is used as
                                    // the target.
                                    if (countOfCharacters > valuedElement.LengthField)
                                    {
                                        canIncludeInDocument = false;
                                    }
                                    else
                                    {
                                        countOfCharacters = valuedElement.LengthField;
                                    }
                                    if (canIncludeInDocument)
                                    {
                                        currentInputValue = AdjustDecimalValue(currentInputValue, currentDataType, countOfCharacters);
                                    }
                                }
                                else
                                {
                                    if (currentDataType.IsToUseDecimalCharacterInMapping)
                                    {
                                        countOfCharacters++;
                                    }
                                    currentInputValue = AdjustDecimalValue(currentInputValue, currentDataType, countOfCharacters);
                                }
                            }
                        }
                        break;
                    default:
                        break;
                }
            }

            return currentInputValue;
        }

        private string AdjustDecimalValue(string currentInputValue, DataTypeVO currentDataTypeItem, int countOfCharacters)
        {
            // A last separator followed by one or two digits marks the fraction, which is kept
            // apart before the separators are removed.
            string fractionPart = "00";
            int fractionLength = 0;
            int separatorIndex = currentInputValue.LastIndexOfAny(new[] { ',', '.' });
            if (separatorIndex > -1 && currentInputValue.Length - separatorIndex - 1 <= 2)
            {
                fractionLength = currentInputValue.Length - separatorIndex - 1;
                fractionPart = currentInputValue.Substring(separatorIndex + 1).PadRight(2, '0');
            }

            // Removes both separators, so "12,345.67" becomes "1234567".
            if (currentInputValue.Contains(",") || currentInputValue.Contains("."))
            {
                currentInputValue = currentInputValue.Replace(",", "").Replace(".", "");
            }

            // Adds the decimal character (when configured) and the fraction, or "00", after the
            // integer digits; e.g. "123" with '.' becomes "123.00".
            string valueToTest = currentInputValue.Substring(0, currentInputValue.Length - fractionLength)
                               + (currentDataTypeItem.IsToUseDecimalCharacterInMapping ? currentDataTypeItem.NumericCharacter.ToString() : "") 
                               + fractionPart;

            // When the result would be wider than countOfCharacters, the separator-stripped input
            // is returned without the suffix or padding.
            if (valueToTest.Length <= countOfCharacters)
            {
                currentInputValue = valueToTest;
                if (currentInputValue.Length < countOfCharacters)
                {
                    // Left zero-fill up to the target width; e.g. "123.00" with width 8 becomes
                    // "00123.00".
                    currentInputValue = currentInputValue.PadLeft(countOfCharacters, '0');
                }
            }

            return currentInputValue;
        }

        /// <summary>
        /// Method that extracts the value from SequentialNumberVO and fill it in with zeros. This value is a sequential number and its store is
        /// volatile only
        /// </summary>
        /// <param name="valuedElement">(ValuedElementVO) Reference variable that contains a valued element</param>
        /// <returns>(string) Returns value currently</returns>
        protected string ExtractCurrentSequentialNumber(ValuedElementVO valuedElement)
        {
            string currentOutputValue = string.Empty;

            // Sequence state lives only on the element object, so the counting restarts after
            // ClearElements or when a new element instance is created.
            if (valuedElement.IsSequential)
            {
                if (!valuedElement.IsAlreadyStartedSequential)
                {
                    valuedElement.CurrentSequencialNumber = valuedElement.StartValue;
                    valuedElement.IsAlreadyStartedSequential = true;
                }
                else
                {
                    valuedElement.CurrentSequencialNumber += valuedElement.IncrementValue;
                }

                currentOutputValue = valuedElement.CurrentSequencialNumber.ToString();
                // Longer numbers are not truncated, so a value can overflow a fixed-width field.
                if (currentOutputValue.Length < valuedElement.LengthField)
                {
                    currentOutputValue = currentOutputValue.PadLeft(valuedElement.LengthField, '0');
                }
            }
            else if (valuedElement.IsStaticValue && !string.IsNullOrEmpty(valuedElement.StaticValue))
            {
                currentOutputValue = valuedElement.StaticValue;
            }

            return currentOutputValue;
        }

        #endregion

    }
}
