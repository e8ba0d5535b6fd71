/*
 * Matches a tree of layout elements against a text document and extracts and validates field
 * values, with all state kept in a shared parser context. ExecuteTextProcess sorts the elements by
 * Sequence and dispatches each one by ElementType. The line, choice, group-without-order and
 * character-ignore-group handlers recurse into their children, and a matched line calls
 * ExecuteTextProcess again for its own children. Handlers share the remaining text of the current
 * line (CurrentDocument), the pending Lines keyed by number, CurrentLineNumber, the XPath being
 * built and the current parent element, and cut field values from the front of CurrentDocument.
 * The first call must supply a context, because recursive calls pass null and reuse the stored
 * one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ObvoNo.Map4Connect.Interface.Class;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Global;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Text.Element;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Text.Layout;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Context;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Others;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Parent;
using ObvoNo.Map4Connect.Helper.General;
using ObvoNo.Map4Connect.Parser.Controller.Base;

namespace ObvoNo.Map4Connect.Parser.Controller.TextParser
{
    /// <summary>
    /// Keeps the parser context, the validator helper and the data types between calls. The context
    /// is adopted by the first call that passes one, and it stays until ClearObjects or Dispose
    /// removes it, so one instance works on one context at a time.
    /// </summary>
    public class TextParserExecutor : GlobalParserFactory, IDisposable
    {
        #region Atributes

        /// <summary>
        /// Parser Context
        /// </summary>
        private ParserContextVO _parserContext;

        /// <summary>
        /// Valided Values
        /// </summary>
        private ValuedTagsValidatorHelper _valuedTagsValidatorHelper;

        /// <summary>
        /// Data Types
        /// </summary>
        private List<DataTypeVO> _dataTypes;

        #endregion Atributes

        #region Constructors

        /// <summary>
        /// Execute some Disposable actions on specific classes
        /// </summary>
        public void Dispose()
        {
            // The executor disposes the context it adopted, so it owns that context. Afterwards
            // all three fields are null, and a later SetDataTypes call would dereference the null
            // helper.
            _parserContext?.Dispose();

            _dataTypes = null;
            _valuedTagsValidatorHelper = null;
        }

        /// <summary>
        /// Constructor of the class
        /// </summary>
        /// <param name="dataTypes"></param>
        public TextParserExecutor(List<DataTypeVO> dataTypes)
        {
            // The helper gets no data types here. They reach it later through SetDataTypes, or
            // through SetRequiredParameters when the first context is adopted.
            _valuedTagsValidatorHelper = InstanceFactory.Instance.GetInstance<ValuedTagsValidatorHelper>();
            _dataTypes = dataTypes;
        }

        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// Clear the attributes
        /// </summary>
        public void ClearObjects()
        {
            // Drops the context without disposing it. The next ExecuteTextProcess call that passes
            // a context adopts that one. A call without a context returns at once and processes
            // nothing.
            _parserContext = null;
        }

        /// <summary>
        /// Set the dataTypes 
        /// </summary>
        /// <param name="dataTypes"></param>
        public void SetDataTypes(List<DataTypeVO> dataTypes)
        {
            _dataTypes = dataTypes;
            // Keeps the helper's data types in step with the field. The helper must not be null
            // here, which holds until Dispose runs.
            _valuedTagsValidatorHelper.SetDataTypes(_dataTypes);
        }

        /// <summary>
        /// Execute the text parsers process
        /// </summary>
        /// <param name="textLayout"></param>
        /// <param name="elements"></param>
        /// <param name="parserContext"></param>
        public void ExecuteTextProcess(LineElementVO notParserLine, TextLayoutVO textLayout, IEnumerable<ElementVO> elements, ParserContextVO parserContext = null, LineInitialValueVO lineInitialValue = null)
        {
            // Adopts the context on the first call and returns the elements sorted by Sequence as
            // a list, so the filter and loop below run over a fixed snapshot.
            elements = LoadTransformationPropertiesAndElements(parserContext, elements);

            bool isNotParserLineNotNull = notParserLine != null;
            if (isNotParserLineNotNull)
            {
                // When the caller passes a line whose content is not parsed, its Field children
                // are dropped, so no field values are cut or validated for it.
                elements = elements.Where(x => x.ElementType != ElementTypeEnum.FieldElement);
            }


            // With no stored context and none passed in, the method returns silently and writes no
            // error.
            if (_parserContext == null)
            {
                return;
            }

            foreach (ElementVO element in elements)
            {
                // A notParserLine from the caller applies to every element. Otherwise each element
                // is checked on its own: a LineElementVO with NotRealizeParser true becomes the
                // not-parsed line for its own processing, and every other element gets null.
                // Nothing carries over from one element to the next.
                notParserLine = isNotParserLineNotNull ? notParserLine : (element as LineElementVO)?.NotRealizeParser == true ? element as LineElementVO : null;
                // The true/false results of the handlers are ignored at this level. They matter
                // only when a choice, group or ignore group counts how many of its children
                // matched.
                switch (element.ElementType)
                {
                    case ElementTypeEnum.CharacterIgnoreGroupElement:
                        ProcessCharacterIgnoreGroupElement(notParserLine, textLayout, element, lineInitialValue);
                        break;
                    case ElementTypeEnum.ChoiceElement:
                        ProcessChoiceElement(notParserLine, textLayout, element, lineInitialValue);
                        break;
                    case ElementTypeEnum.FieldElement:
                        // The field and repeater handlers take neither the not-parsed line nor the
                        // initial value. They work only on the current CurrentDocument.
                        ProcessFieldElement(textLayout, element);
                        break;
                    case ElementTypeEnum.GroupWithoutOrderElement:
                        ProcessGroupWithoutOrderElement(notParserLine, textLayout, element, lineInitialValue);
                        break;
                    case ElementTypeEnum.LineElement:
                        ProcessGeneralLine(notParserLine, textLayout, element, lineInitialValue);
                        break;
                    case ElementTypeEnum.RepeaterGroupElement:
                        ProcessRepeaterGroupElement(textLayout, element);
                        break;
                    default:
                        // An unknown element type writes an error and the loop continues with the
                        // next element.
                        _parserContext.ResultMessage.WriteErrorMessage(ValidationKindErrorEnum.GeneralCustomer, "O tipo de elemento informado não existe");
                        break;
                }
            }
        }

        #endregion Public Methods

        #region Private Methods

        #region Common Methods

        /// <summary>
        /// Load All Transformation Properties And Run the Clear All Process
        /// </summary>
        /// <param name="parserContext"></param>
        /// <param name="elements"></param>
        private IEnumerable<ElementVO> LoadTransformationPropertiesAndElements(ParserContextVO parserContext, IEnumerable<ElementVO> elements)
        {
            // Only the first non-null context is stored. A different context passed while one is
            // stored is ignored until ClearObjects or Dispose clears the field.
            if (_parserContext == null && parserContext != null)
            {
                _parserContext = parserContext;
                _valuedTagsValidatorHelper.SetRequiredParameters(_parserContext.ResultMessage, _dataTypes);
            }
            
            // OrderBy is a stable sort, so elements with the same Sequence keep their input order.
            // ToList makes later Where and foreach calls independent of the caller's sequence.
            elements = elements.OrderBy(element => element.Sequence).ToList();
            return elements;
        }

        #endregion Common Methods

        #region Character Ignore Group Element Methods

        /// <summary>
        /// Execute the function to process a 'Character Ignore Group' type element
        /// </summary>
        /// <param name="characterIgnoreGroupElement"></param>
        /// <returns></returns>
        private bool ProcessCharacterIgnoreGroupElement(LineElementVO notParserLine, TextLayoutVO textLayout, ElementVO element, LineInitialValueVO lineInitialValue)
        {
            // The cast throws InvalidCastException if ElementType says CharacterIgnoreGroupElement
            // but the object is of another type. The same holds for the casts in the other
            // handlers.
            var characterIgnoreGroupElement = (CharacterIgnoreGroupElementVO)element;
            // The parent link and the zeroed count are set before the empty check, so an empty
            // group still reports its parent and a count of zero.
            characterIgnoreGroupElement.ParentWithChildrenElement = _parserContext.CurrentWithChildrenElement;
            characterIgnoreGroupElement.CountOfFoundValue = 0;

            if (characterIgnoreGroupElement.Elements.Count == 0)
            {
                return false;
            }

            // While this is set, GetNumbersCharactersToIgnore returns the group's count, so line
            // matching and VerifyNumbersCharactersToIgnore skip that many leading characters of
            // each line.
            _parserContext.CharacterIgnoreGroupElement = characterIgnoreGroupElement;
            
            foreach (var childElement in characterIgnoreGroupElement.Elements)
            {
                if (ProcessChildCharacterIgnoreGroupElement(notParserLine, textLayout, childElement, lineInitialValue))
                {
                    characterIgnoreGroupElement.CountOfFoundValue++;
                }
            }
            // Cleared after all children are done, so elements processed after this group read
            // lines from their first character again.
            _parserContext.CharacterIgnoreGroupElement = null;

            // True when at least one child matched. The count is also left on the element.
            return characterIgnoreGroupElement.CountOfFoundValue > 0;
        }

        /// <summary>
        /// Execute the functions when the parent is a 'Character Ignore Group' type element and the child is a 'Choice' and 'Group' type element
        /// </summary>
        /// <param name="textLayout"></param>
        /// <param name="element"></param>
        /// <returns></returns>
        private bool ProcessChildCharacterIgnoreGroupElement(LineElementVO notParserLine, TextLayoutVO textLayout, ElementVO element, LineInitialValueVO lineInitialValue)
        {
            // Stores the enclosing initial value in the context, because ProcessSingleLine passes
            // _parserContext.LineInitialValue, not this parameter, to the children of a matched
            // line.
            _parserContext.LineInitialValue = lineInitialValue;
            // Same rule as in ExecuteTextProcess: an inherited not-parsed line wins, otherwise a
            // line child with NotRealizeParser becomes one for itself.
            notParserLine = notParserLine ?? ((element as LineElementVO)?.NotRealizeParser == true ? element as LineElementVO : null);

            switch (element.ElementType)
            {
                case ElementTypeEnum.ChoiceElement:
                    return ProcessChoiceElement(notParserLine, textLayout, element, lineInitialValue);
                case ElementTypeEnum.LineElement:
                    // Passing false lets a line child that has an InitialValue be found anywhere
                    // in the remaining Lines, not only at CurrentLineNumber.
                    return ProcessGeneralLine(notParserLine, textLayout, element, lineInitialValue, false);
                case ElementTypeEnum.GroupWithoutOrderElement:
                    return ProcessGroupWithoutOrderElement(notParserLine , textLayout, element, lineInitialValue);
                default:
                    // Any other child kind is reported as an error and counts as not found.
                    _parserContext.ResultMessage.WriteErrorMessage(ValidationKindErrorEnum.GeneralCustomer, "O elemento do tipo Grupo sem Ordem, só pode conter elementos do tipo Campo e Linha");
                    return false;
            }
        }

        #endregion Character Ignore Group Element Methods

        #region Choice Element Methods

        /// <summary>
        /// Execute the functions when the element is a 'Choice' type element
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        private bool ProcessChoiceElement(LineElementVO notParserLine, TextLayoutVO textLayout, ElementVO element, LineInitialValueVO lineInitialValue)
        {
            // A choice expects exactly one of its children to match. All children are still tried,
            // so that ValidateChoiceFoundedElements can report when more than one matched.
            var choiceElement = (ChoiceElementVO)element;
            choiceElement.CountOfFoundValue = 0;

            if (choiceElement.Elements.Count == 0)
            {
                return false;
            }

            choiceElement.ParentWithChildrenElement = _parserContext.CurrentWithChildrenElement;
            // A new LineInitialValueVO is made here so SetChoiceProperties can set LineName on it.
            // This object is then handed to every child.
            if (lineInitialValue == null)
            {
                lineInitialValue = new LineInitialValueVO();
            }
 
            foreach (var childElement in choiceElement.Elements)
            {
                // Reset before each child because the previous child's processing moves
                // CurrentWithChildrenElement and the XPath. Each alternative therefore starts from
                // the choice's own XPath and parent.
                SetChoiceProperties(choiceElement, lineInitialValue);

                if (ProcessChildChoiceElement(notParserLine, textLayout, childElement, lineInitialValue))
                {
                    choiceElement.CountOfFoundValue++;
                }
            }

            // Validation runs after all alternatives were tried. The parent is restored afterwards
            // so elements after the choice attach to the right parent.
            ValidateChoiceFoundedElements(choiceElement, lineInitialValue);
            _parserContext.CurrentWithChildrenElement = choiceElement.ParentWithChildrenElement;

            return choiceElement.CountOfFoundValue > 0;
        }

        /// <summary>
        /// Set the properties when process a 'Choice' type element
        /// </summary>
        /// <param name="choiceElement"></param>
        private void SetChoiceProperties(ChoiceElementVO choiceElement, LineInitialValueVO lineInitialValue)
        {
            // Sets the anchor name and LineName to the choice before the XPath update, so the
            // update sees the choice as its own anchor on the second and later children.
            _parserContext.LastParentGroupTagName = choiceElement.Name;
            UpdateCurrentXPathElementWithoutOccurrences(choiceElement, lineInitialValue);
            lineInitialValue.LineName = choiceElement.Name;
            _parserContext.CurrentWithChildrenElement = choiceElement;
        }

        /// <summary>
        /// Update the current Xpath element without occurrences
        /// </summary>
        /// <param name="choiceElement"></param>
        /// <param name="lineInitialValue"></param>
        private void UpdateCurrentXPathElementWithoutOccurrences(ChoiceElementVO choiceElement, LineInitialValueVO lineInitialValue = null)
        {
            // Empty path case: the name is appended without a leading slash, so "" becomes
            // "Choice".
            if (string.IsNullOrEmpty(_parserContext.CurrentXPathElement))
            {
                _parserContext.CurrentXPathElement += choiceElement.Name;
                return;
            }

            // A choice with no parent restarts the path at its own name and drops whatever was
            // built before.
            if (choiceElement.ParentWithChildrenElement == null)
            {
                _parserContext.CurrentXPathElement = choiceElement.Name;
                return;
            }

            // The anchor to cut back to is the LineName of the passed initial value if there is
            // one, else the last parent group tag name stored in the context.
            var lastParentGroupTagName = lineInitialValue == null ? _parserContext.LastParentGroupTagName : lineInitialValue.LineName;
            if (_parserContext.CurrentXPathElement.Contains(lastParentGroupTagName))
            {
                // When the anchor is the choice itself (true after SetChoiceProperties set
                // LineName to the choice name), the path is trimmed with the variant without an
                // occurrence index. Otherwise the inherited UpdateCurrentXPathByElementName trims
                // it.
                if (lastParentGroupTagName == choiceElement.Name && lineInitialValue != null && lineInitialValue.LineName == lastParentGroupTagName)
                {
                    UpdateCurrentXPathByElementNameWithoutOccurrence(_parserContext, lastParentGroupTagName);
                }
                else
                {
                    UpdateCurrentXPathByElementName(_parserContext, lastParentGroupTagName);
                }
            }

            // Adds "/Name" only if the path doesn't already end with it. The repeated calls for
            // each alternative therefore leave "Root[1]/Choice" unchanged and don't add "/Choice"
            // again.
            string xPath = "/" + choiceElement.Name;
            if (!_parserContext.CurrentXPathElement.EndsWith(xPath))
            {
                _parserContext.CurrentXPathElement += xPath;
            }
        }

        /// <summary>
        /// Execute the functions when the parent is a 'Choice' type element and the child is a 'Group' and 'Line' type element
        /// </summary>
        /// <param name="textLayout"></param>
        /// <param name="element"></param>
        /// <returns></returns>
        private bool ProcessChildChoiceElement(LineElementVO notParserLine, TextLayoutVO textLayout, ElementVO element, LineInitialValueVO lineInitialValue)
        {
            // A choice accepts group-without-order, line and character-ignore-group children. A
            // line child is processed in order, so it must sit at CurrentLineNumber.
            switch (element.ElementType)
            {
                case ElementTypeEnum.GroupWithoutOrderElement:
                    return ProcessGroupWithoutOrderElement(notParserLine, textLayout, element, lineInitialValue);
                case ElementTypeEnum.LineElement:
                    return ProcessGeneralLine(notParserLine, textLayout, element, lineInitialValue, true);
                case ElementTypeEnum.CharacterIgnoreGroupElement:
                    return ProcessCharacterIgnoreGroupElement(notParserLine, textLayout, element, lineInitialValue);
                default:
                    // Any other child kind writes an error and returns false, so it never counts
                    // as the chosen alternative.
                    _parserContext.ResultMessage.WriteErrorMessage(ValidationKindErrorEnum.GeneralCustomer, "O elemento do tipo Escolha, só pode conter elementos do tipo Grupo Sem Ordem e Linha");
                    return false;
            }
        }

        /// <summary>
        /// Validate if was found values and put Error Messages
        /// </summary>
        /// <param name="choiceElement"></param>
        private void ValidateChoiceFoundedElements(ChoiceElementVO choiceElement, LineInitialValueVO lineInitialValue)
        {
            // A required choice with children where no alternative matched gets an error listing
            // all alternative names. An optional choice with no match is silent.
            if (choiceElement.Elements.Count > 0 && choiceElement.CountOfFoundValue == 0 && choiceElement.IsRequired)
            {
                StringBuilder allElementNames = LoadChoiceElementNamesToInform(choiceElement);
                // The path is reset first so the message names the choice, not the last child
                // processed.
                RemoveOldChoiceXPath(choiceElement, lineInitialValue);
                _parserContext.ResultMessage.WriteErrorMessage(ValidationKindErrorEnum.GeneralCustomer,
                    "O elemento Choice: '{0}' é requerido, deve ser informado algum destes elementos: '{1}'",
                    _parserContext.CurrentXPathElement, allElementNames);
            }

            // More than one match is an error whether or not the choice is required. For example,
            // two matched alternatives out of three report a count of 2.
            if (choiceElement.CountOfFoundValue > 1)
            {
                StringBuilder allElementNames = LoadChoiceElementNamesToInform(choiceElement);
                RemoveOldChoiceXPath(choiceElement, lineInitialValue);
                _parserContext.ResultMessage.WriteErrorMessage(ValidationKindErrorEnum.GeneralCustomer,
                    "No elemento Choice: '{0}', foram informados '{1}' elementos. Deve ser informado apenas um destes: '{2}'",
                    _parserContext.CurrentXPathElement, choiceElement.CountOfFoundValue, allElementNames.ToString());
            }    
        }

        /// <summary>
        /// Remove the not necessary XPath after process the Choice Element
        /// </summary>
        /// <param name="choiceElement"></param>
        /// <param name="lineInitialValue"></param>
        private void RemoveOldChoiceXPath(ChoiceElementVO choiceElement, LineInitialValueVO lineInitialValue)
        {
            // GetIndex is inherited from GlobalParserFactory. When it finds the choice name and
            // the path is longer than that name, Remove(index + Name.Length) keeps the text up to
            // index plus the name's length and drops the rest.
            int index = GetIndex(_parserContext, choiceElement.Name, true);
            if (index > -1 && _parserContext.CurrentXPathElement.Length > choiceElement.Name.Length)
            {
                if (index + choiceElement.Name.Length < _parserContext.CurrentXPathElement.Length)
                {
                    _parserContext.CurrentXPathElement =
                        _parserContext.CurrentXPathElement.Remove(index + choiceElement.Name.Length);
                }
            }
            else
            {
                // When the name isn't found, or the path is no longer than the name, and no
                // initial value was passed, the path restarts at the name. With an initial value,
                // the name is appended directly with no slash.
                if (lineInitialValue == null)
                {
                    _parserContext.CurrentXPathElement = string.Empty;
                }

                _parserContext.CurrentXPathElement +=  choiceElement.Name;
            }
        }

        #endregion Choice Element Methods

        #region Field Element Methods

        /// <summary>
        /// Execute the functions when the element is a 'Field' type element
        /// </summary>
        /// <param name="element"></param>
        private void ProcessFieldElement(TextLayoutVO textLayout, ElementVO element)
        {
            // Sets the parent link and the XPath before reading the value, so "required" errors
            // from the value readers name this field's path.
            var fieldElement = (FieldElementVO)element;
            fieldElement.ParentWithChildrenElement = _parserContext.CurrentWithChildrenElement;
            UpdateCurrentFieldXPathElement(fieldElement.Name);
            string fieldValue = null;

            // Layout types other than Delimited and Positional leave fieldValue null, so such a
            // field is neither recorded nor validated.
            switch (textLayout.LayoutType)
            {
                case LayoutTypeEnum.Delimited:
                    fieldValue = GetDelimitedFieldValue(textLayout.Delimiter, fieldElement.IsRequired);
                    break;
                case LayoutTypeEnum.Positional:
                    fieldValue = GetPositionalFieldValue(fieldElement);
                    break;
            }

            // Null means no value could be taken. The readers have already written any error for
            // that case, so nothing more is done here.
            if (fieldValue != null)
            {
                // An empty optional field is skipped entirely. An empty required field is still
                // recorded and validated, so the validator can report it.
                if (!string.IsNullOrEmpty(fieldValue) || fieldElement.IsRequired)
                {
                    AddFieldValueInExtractedValues(fieldElement, fieldValue);

                    // Values that are all spaces, as positional padding produces, are validated
                    // only when the parent isn't a repeater group or the repeater is required. For
                    // example, "     " in an optional repeater is recorded but not checked.
                    if (!string.IsNullOrEmpty(fieldValue.Replace(" ", "")))
                    {
                        ValidateFieldValue(fieldElement, fieldValue);
                    }
                    else if (fieldElement.ParentWithChildrenElement != null && fieldElement.ParentWithChildrenElement.ElementType == ElementTypeEnum.RepeaterGroupElement)
                    {
                        if (fieldElement.ParentWithChildrenElement.IsRequired)
                        {
                            ValidateFieldValue(fieldElement, fieldValue);
                        }
                    }
                    else
                    {
                        ValidateFieldValue(fieldElement, fieldValue);
                    }
                }
            }
        }

        /// <summary>
        /// Add the field value in extracted values
        /// </summary>
        /// <param name="fieldElement"></param>
        /// <param name="fieldValue"></param>
        private void AddFieldValueInExtractedValues(FieldElementVO fieldElement, string fieldValue)
        {
            // Each call adds an entry to the field's CurrentValues. The ContainsKey check keeps
            // the first value stored under an XPath in ExtratedValues and avoids a duplicate-key
            // Add.
            fieldElement.CurrentValues.Add(new ElementXPathValueVO
            {
                FullXPath = fieldElement.FullXPath,
                XPath = _parserContext.CurrentXPathElement,
                Value = fieldValue
            });

            if (!_parserContext.ExtratedValues.ContainsKey(_parserContext.CurrentXPathElement))
            {
                _parserContext.ExtratedValues.Add(_parserContext.CurrentXPathElement, fieldValue);
            }
        }

        /// <summary>
        /// Update the CurrentXPathElement when process a Field Element
        /// </summary>
        /// <param name="fieldName"></param>
        private void UpdateCurrentFieldXPathElement(string fieldName)
        {
            // Cuts the path back to the last parent group and then appends the field name, so
            // sibling fields replace one another instead of nesting. Example:
            // "Root/Line[2]/FieldA" becomes "Root/Line[2]/FieldB".
            _parserContext.CurrentXPathElement = RemoveRestOfCurrentXPath();
            _parserContext.CurrentXPathElement += "/" + fieldName;
        }

        /// <summary>
        /// Remove rest of current XPath
        /// </summary>
        private string RemoveRestOfCurrentXPath()
        {
            // The position comes from the inherited GetIndex for the last parent group name. The
            // trimming below depends on whether an occurrence bracket follows that position.
            int lastGroupTagNameIndex = GetIndex(_parserContext, _parserContext.LastParentGroupTagName, false);

            if (lastGroupTagNameIndex > -1)
            {
                // Finds the first ']' at or after the group name and points just past it. For
                // "Root/Line[2]/FieldA" with the index at 5, ']' is at 11, so the path is cut at
                // 12 to "Root/Line[2]".
                int lastIndexOfOccurrence = _parserContext.CurrentXPathElement.IndexOf("]", lastGroupTagNameIndex, StringComparison.Ordinal) + 1;

                if (lastIndexOfOccurrence > 0)
                {
                    // When the ']' is the last character, nothing follows it. The method then
                    // falls through and returns the path unchanged.
                    if (lastIndexOfOccurrence < _parserContext.CurrentXPathElement.Length)
                    {
                        return _parserContext.CurrentXPathElement.Remove(lastIndexOfOccurrence);
                    }
                }
                else if (lastGroupTagNameIndex < _parserContext.CurrentXPathElement.Length)
                {
                    // With no bracket after the name, the cut starts at the name itself, and a '/'
                    // just before it is dropped too. For "Root/Choice/FieldA" with the index at 5,
                    // this gives "Root".
                    if (_parserContext.CurrentXPathElement[lastGroupTagNameIndex - 1] == '/')
                    {
                        lastGroupTagNameIndex--;
                    }

                    return _parserContext.CurrentXPathElement.Remove(lastGroupTagNameIndex);
                }
            }

            return _parserContext.CurrentXPathElement;
        }

        /// <summary>
        /// Validate the field value
        /// </summary>
        /// <param name="valuedElement"></param>
        /// <param name="valueToValidate"></param>
        private void ValidateFieldValue(ValuedElementVO valuedElement, string valueToValidate)
        {
            // Exactly one check runs. Sequential takes precedence over static value, and only
            // elements that are neither are converted against their data type.
            if (valuedElement.IsSequential)
            {
                _valuedTagsValidatorHelper.VerifySequencialValue(valuedElement, valueToValidate, _parserContext.CurrentXPathElement);
            }
            else if (valuedElement.IsStaticValue)
            {
                _valuedTagsValidatorHelper.VerifyStaticValue(valuedElement, valueToValidate, _parserContext.CurrentXPathElement);
            }
            else
            {
                //Verify is exists a datatype to validate
                _valuedTagsValidatorHelper.TryToConvertValue(valuedElement, valueToValidate, _parserContext.CurrentXPathElement, _parserContext.ResultMessage, "");
            }
        }

        #endregion Field Element Methods

        #region Group Without Order Element Methods

        /// <summary>
        /// Execute the function to process a 'Group Without Order' type element
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        private bool ProcessGroupWithoutOrderElement(LineElementVO notParserLine, TextLayoutVO textLayout, ElementVO element, LineInitialValueVO lineInitialValue)
        {
            // Children of a group without order may match in any order. Each one is tried once,
            // and the group counts how many matched.
            var groupWithoutOrderElement = (GroupWithoutOrderElementVO)element;
            groupWithoutOrderElement.ParentWithChildrenElement = _parserContext.CurrentWithChildrenElement;
            groupWithoutOrderElement.CountOfFoundValue = 0;

            if (groupWithoutOrderElement.Elements.Count == 0)
            {
                return false;
            }

            foreach (var childElement in groupWithoutOrderElement.Elements)
            {
                if (ProcessChildGroupWithoutOrderElement(notParserLine, textLayout, childElement, lineInitialValue))
                {
                    groupWithoutOrderElement.CountOfFoundValue++;
                }
            }

            // Reports a required group in which no child matched. The method returns true only
            // when at least one child matched, so a parent counts the group as found only then.
            VerifyGroupWithoutOrderIsRequired(_parserContext, groupWithoutOrderElement, lineInitialValue);

            return groupWithoutOrderElement.CountOfFoundValue > 0;
        }

        /// <summary>
        /// Execute the functions when the parent is a 'Group without Order' type element and the child is a 'Line' type element
        /// </summary>
        /// <param name="textLayout"></param>
        /// <param name="element"></param>
        /// <returns></returns>
        private bool ProcessChildGroupWithoutOrderElement(LineElementVO notParserLine, TextLayoutVO textLayout, ElementVO element, LineInitialValueVO lineInitialValue)
        {
            // Same handoff as in the character-ignore-group path: the enclosing initial value
            // reaches the children of a matched line through the context.
            _parserContext.LineInitialValue = lineInitialValue;

            switch (element.ElementType)
            {
                case ElementTypeEnum.LineElement:
                    // Passing false lets each line child with an InitialValue be searched for
                    // among all remaining lines, which is what makes the group order-free.
                    return ProcessGeneralLine(notParserLine, textLayout, element, lineInitialValue, false);
                case ElementTypeEnum.CharacterIgnoreGroupElement:
                    return ProcessCharacterIgnoreGroupElement(notParserLine, textLayout, element, lineInitialValue);
            }

            // Any other child kind writes an error and does not count as found.
            _parserContext.ResultMessage.WriteErrorMessage(ValidationKindErrorEnum.GeneralCustomer, "O elemento do tipo Grupo sem Ordem, só pode conter elementos do tipo Campo e Linha");
            return false;

        }

        /// <summary>
        /// Verify if the group without oder is required and put the error messages
        /// </summary>
        /// <param name="parserContext"></param>
        /// <param name="groupWithoutOrderElement"></param>
        /// <param name="lineInitialValue"></param>
        private void VerifyGroupWithoutOrderIsRequired(ParserContextVO parserContext, GroupWithoutOrderElementVO groupWithoutOrderElement, LineInitialValueVO lineInitialValue = null)
        {
            // An optional group, or one with at least one match, produces no message. For a
            // required, empty group, the XPath in the message depends on the path state and the
            // initial value.
            if (groupWithoutOrderElement.CountOfFoundValue == 0 && groupWithoutOrderElement.IsRequired)
            {
                // With an empty path, the group name is only set as the path. This branch writes
                // no message.
                if (string.IsNullOrEmpty(parserContext.CurrentXPathElement))
                {
                    parserContext.CurrentXPathElement += groupWithoutOrderElement.Name;
                }
                else if (lineInitialValue != null)
                {
                    // When the current path holds the enclosing line name, the path is trimmed
                    // back to that line and the group name is appended, so the message shows the
                    // group's full position. Otherwise only the bare group name is reported.
                    if (parserContext.CurrentXPathElement.Contains(lineInitialValue.LineName))
                    {
                        UpdateCurrentXPathByElementName(parserContext, lineInitialValue.LineName);
                        string xPath = "/" + groupWithoutOrderElement.Name;

                        if (!parserContext.CurrentXPathElement.EndsWith(xPath))
                        {
                            parserContext.CurrentXPathElement += xPath;
                        }

                        parserContext.ResultMessage.WriteErrorMessage(ValidationKindErrorEnum.GeneralCustomer, 
                            "O elemento Grupo sem Ordem: '{0}' é requerido, com isso pelo menos algum campo deve ser informado",
                            parserContext.CurrentXPathElement);
                    }
                    else
                    {
                        parserContext.ResultMessage.WriteErrorMessage(ValidationKindErrorEnum.GeneralCustomer,
                            "O elemento Grupo sem Ordem: '{0}' é requerido, com isso pelo menos algum campo deve ser informado",
                            groupWithoutOrderElement.Name);
                    }
                }
                else
                {
                    parserContext.ResultMessage.WriteErrorMessage(ValidationKindErrorEnum.GeneralCustomer,
                        "O elemento Grupo sem Ordem: '{0}' é requerido, com isso pelo menos algum campo deve ser informado",
                        groupWithoutOrderElement.Name);
                }
            }
        }

        #endregion Group Without Order Element Methods

        #region Line Element Methods

        /// <summary>
        /// Execute the functions when the element is a 'Line' type element
        /// </summary>
        /// <param name="textLayout"></param>
        /// <param name="element"></param>
        /// <returns></returns>
        private bool ProcessGeneralLine(LineElementVO notParserLine, TextLayoutVO textLayout, ElementVO element, LineInitialValueVO lineInitialValue, bool isProcessInOrder = true)
        {
            // A non-empty enclosing initial value means this line is nested inside a line
            // identified by a leading value. That path may advance to the next line and rolls back
            // when the line is not found.
            if (lineInitialValue != null && !string.IsNullOrEmpty(lineInitialValue.InitialValue))
            {
                return ProcessLineWhenParentIsLineElement(notParserLine, textLayout, element, lineInitialValue, isProcessInOrder);
            }
            
            var currentLineElement = _parserContext.CurrentWithChildrenElement as LineElementVO;
            // Inside a parent line that has no InitialValue, the line number moves on at most
            // once. The flag records on the parent whether this call advanced it, and
            // ProcessLineElement reads that flag later.
            if (currentLineElement != null && string.IsNullOrEmpty(currentLineElement.InitialValue))
            {
                if (_parserContext.NotAlreadyNextCurrentNodeNumber)
                {
                    _parserContext.CurrentLineNumber++;
                    currentLineElement.NotSetNotNextCurrentNodeNumber = true;
                }
                else
                {
                    currentLineElement.NotSetNotNextCurrentNodeNumber = false;
                }
            }

            return ProcessLineElement(notParserLine, textLayout, element, lineInitialValue, isProcessInOrder);
        }

        /// <summary>
        /// Verify if the parent is a line element and execute the other functions
        /// </summary>
        /// <param name="textLayout"></param>
        /// <param name="element"></param>
        private bool ProcessLineWhenParentIsLineElement(LineElementVO notParserLine, TextLayoutVO textLayout, ElementVO element, LineInitialValueVO lineInitialValue, bool isProcessInOrder = true)
        {
            // With one line per record, text of the previous line that no field consumed is stored
            // as an error line when length validation is on. For delimited layouts the delimiter
            // is added in front first. The leftover text is then discarded.
            if (!string.IsNullOrEmpty(_parserContext.CurrentDocument) && textLayout.WithBreakLines)
            {
                if (_parserContext.LastLineIsToValidateLength)
                {
                    if (textLayout.LayoutType == LayoutTypeEnum.Delimited)
                    {
                        _parserContext.CurrentDocument = $"{textLayout.Delimiter}{_parserContext.CurrentDocument}";
                    }

                    _parserContext.ErrorLines.Add(_parserContext.CurrentLineNumber, _parserContext.CurrentDocument);
                }

                _parserContext.CurrentDocument = string.Empty;
            }

            // The line number is saved so a failed match leaves the position as it was.
            var beforeCurrentLineNumber = _parserContext.CurrentLineNumber;
            var oldCurrentDocument = string.Empty;

            // If the current line number was already consumed and removed from Lines, it moves to
            // the next number before matching.
            if (!_parserContext.Lines.ContainsKey(_parserContext.CurrentLineNumber))
            {
                _parserContext.CurrentLineNumber++;
            }
            var lineWasRead = ProcessLineElement(notParserLine, textLayout, element, lineInitialValue, isProcessInOrder);

            if (!lineWasRead)
            {
                // Restores the line number on failure. With break lines, CurrentDocument is set to
                // oldCurrentDocument, which holds an empty string.
                _parserContext.CurrentLineNumber = beforeCurrentLineNumber;

                if (textLayout.WithBreakLines)
                {
                    _parserContext.CurrentDocument = oldCurrentDocument;
                }
            }
            return lineWasRead;
        }

        /// <summary>
        /// Process a line element
        /// </summary>
        /// <param name="textLayout"></param>
        /// <param name="element"></param>
        private bool ProcessLineElement(LineElementVO notParserElement , TextLayoutVO textLayout, ElementVO element, LineInitialValueVO lineInitialValue, bool isProcessInOrder = true)
        {
            // Runs once for each occurrence of the line. Each pass increments NumberOfOccurrences
            // and may read another physical line, until VerifyIsExecuteAgain or a failure stops
            // it.
            var lineElement = (element as LineElementVO);
            lineElement.ParentWithChildrenElement = _parserContext.CurrentWithChildrenElement;
            // The previous count is kept so it can be restored for a second batch item. Otherwise
            // the count from this run stays on the element.
            var lastNumberOfOccurrences = lineElement.NumberOfOccurrences;
            lineElement.NumberOfOccurrences = 0;

            // isExecuteAgain is the result of processing one occurrence and then of the repeat
            // check. lineIsNotFind stays true only when an unordered search found no matching
            // line. wasFound is the method's result.
            bool isExecuteAgain = true;
            bool lineIsNotFind = true;
            bool wasFound = true;

            while (isExecuteAgain)
            {
                // Increments the occurrence number and rebuilds the XPath with it, so the first
                // pass uses index 1 and the second uses index 2.
                SetLineProperties(element, lineElement, lineInitialValue);

                _parserContext.NotAlreadyNextCurrentNodeNumber = true;
                // Processing goes on only if a line exists at the current number, or if the search
                // is unordered and may look at any line.
                if (_parserContext.Lines.ContainsKey(_parserContext.CurrentLineNumber) || !isProcessInOrder)
                {
                    // An unordered line with an InitialValue searches all remaining lines. Every
                    // other case processes the text at the current position and counts the line as
                    // found.
                    if (!string.IsNullOrEmpty(lineElement.InitialValue) && !isProcessInOrder)
                    {
                        isExecuteAgain = ProcessLineWithouOrder(notParserElement, textLayout, lineElement, lineInitialValue, ref lineIsNotFind);
                    }
                    else
                    {
                        lineIsNotFind = false;
                        isExecuteAgain = ProcessLineWithOrder(notParserElement, textLayout, lineElement);
                    }
                }
                else if (lineElement.IsRequired)
                {
                    wasFound = WriteLineIsRequired();
                    break;
                }
                
                // An unordered search that found no line with this InitialValue is an error only
                // for a required line.
                if (lineIsNotFind && lineElement.IsRequired)
                {
                    //Execute the method to add Error Message
                    wasFound = WriteLineIsRequired();
                    break;
                }
                
                // A required line whose first occurrence failed to process is reported as missing.
                // A failure on a later occurrence only ends the loop.
                if (!isExecuteAgain && lineElement.IsRequired && lineElement.NumberOfOccurrences == 1)
                {
                    //Execute the method to add Error Message
                    wasFound = WriteLineIsRequired();
                    break;
                }

                // Ends a search with no match, returning false without an error.
                if (lineIsNotFind)
                {
                    wasFound = false;
                    break;
                }

                // With break lines, when another pass will run but the next line number isn't in
                // Lines, the number moves on and the flag is cleared. This stops the next nested
                // line from moving it again.
                if (isExecuteAgain && _parserContext.Lines.ContainsKey(_parserContext.CurrentLineNumber) == false && textLayout.WithBreakLines)
                {
                    _parserContext.NotAlreadyNextCurrentNodeNumber = false;
                    _parserContext.CurrentLineNumber++;
                }
                else if(lineElement.NotSetNotNextCurrentNodeNumber == false)
                {
                    // The flag is set again only if this line did not itself advance the number as
                    // a parent.
                    _parserContext.NotAlreadyNextCurrentNodeNumber = true;
                }

                //Verify if need to execute again
                if (isExecuteAgain)
                {
                    //Verify if exists another line with initial value and set isExecuteAgain
                    isExecuteAgain = VerifyIsExecuteAgain(textLayout, lineElement, lineInitialValue, isProcessInOrder);
                }
                else
                {
                    // A false result from processing ends the loop and reports false, even after
                    // earlier occurrences succeeded.
                    wasFound = false;
                    break;
                }
            }

            //Execute a function to verify if the numberOfOccurrences of lineElement is out of range of min and max occuerrences
            ValidateNumberOfOccurrences(_parserContext, lineElement, lineElement.NumberOfOccurrences);

            // Restores the parent that was current when the line started, so siblings that follow
            // attach to the right parent.
            _parserContext.CurrentWithChildrenElement = lineElement.ParentWithChildrenElement;
            
            if (_parserContext.IsSecondBatchItem)
            {
                lineElement.NumberOfOccurrences = lastNumberOfOccurrences;
            }
           
            return wasFound;
        }

        /// <summary>
        /// Set the line properties
        /// </summary>
        /// <param name="lineElement"></param>
        /// <param name="element"></param>
        private void SetLineProperties(ElementVO element, LineElementVO lineElement, LineInitialValueVO lineInitialValue)
        {
            // Runs at the start of every pass, so NumberOfOccurrences also counts the pass that
            // fails.
            lineElement.NumberOfOccurrences++;
            _parserContext.LastParentGroupTagName = lineElement.Name;

            // Length validation of the leftover text is turned off for positional group repetition
            // lines, since their children are read several times from the same text.
            _parserContext.LastLineIsToValidateLength = lineElement.IsPositionalGroupRepetition == false && lineElement.IsToValidateLengthCharacters;
            _parserContext.LastLineIsToValidateFieldLesserLength = lineElement.IsToValidateFieldLesserLength;

            UpdateCurrentXPathElementWithOccurrences(_parserContext, element, lineElement.NumberOfOccurrences, lineInitialValue);
            _parserContext.CurrentWithChildrenElement = lineElement;
        }

        /// <summary>
        /// Process a line without order
        /// </summary>
        /// <param name="textLayout"></param>
        /// <param name="lineElement"></param>
        /// <param name="initialLine"></param>
        /// <returns></returns>
        private bool ProcessLineWithouOrder(LineElementVO notParserElement , TextLayoutVO textLayout, LineElementVO lineElement, LineInitialValueVO lineInitialValue, ref bool isContainsError)
        {
            // With break lines, the remaining Lines are scanned in enumeration order for one whose
            // leading value equals this element's InitialValue. Without break lines, only the
            // remaining CurrentDocument is checked. Lines shorter than the ignored prefix are
            // errors only inside a required character-ignore group.
            int lineNumberWithError = 0;

            if (textLayout.WithBreakLines)
            {
                foreach (var line in _parserContext.Lines)
                {
                    var numbersCharactersToIgnore = GetNumbersCharactersToIgnore();
                    if (line.Value.Length >= numbersCharactersToIgnore)
                    {
                        // Reaching a line that starts with the enclosing line's initial value ends
                        // the search with false. The search therefore doesn't pass the next record
                        // of the parent.
                        if (lineInitialValue != null && lineInitialValue.InitialValue != null && line.Value.Remove(0, numbersCharactersToIgnore).StartsWith(lineInitialValue.InitialValue))
                        {
                            return false;
                        }
                        if (GetCurrentInitialValueFromLine(textLayout, lineElement, line.Value) == lineElement.InitialValue)
                        {
                            // Clearing the ref flag (lineIsNotFind in the caller) marks the line
                            // as found. The method returns at once, so the dictionary is not
                            // enumerated again after ProcessSingleLine changes it.
                            isContainsError = false;
                            SetCurrentDocumentAndLineNumber(line);
                            return ProcessSingleLine(textLayout, lineElement, notParserElement);
                        }
                    }
                    else
                    {
                        var elementIgnoreGroup = _parserContext.CharacterIgnoreGroupElement;
                        if (elementIgnoreGroup != null && _parserContext.CharacterIgnoreGroupElement.IsRequired)
                        {
                            _parserContext.ResultMessage.WriteErrorMessage(ValidationKindErrorEnum.GeneralCustomer,
                            "O grupo ignorador de caracteres: '{0}', possui: '{1}' caracteres a serem ignorados e o tamanho total da linha: '{2}' possui: '{3}' caracteres",
                            elementIgnoreGroup.Name, elementIgnoreGroup.NumbersCharactersToIgnore,
                            line.Key, line.Value.Length);

                            // The short line is recorded as an error line. The loop breaks, and
                            // the line is removed from Lines only after the loop, because removing
                            // it during enumeration would make the foreach throw.
                            _parserContext.ErrorLines.Add(line.Key, line.Value);
                            lineNumberWithError = line.Key;
                            break;
                        }
                    }
                }
            }
            else
            {
                var numbersCharactersToIgnore = GetNumbersCharactersToIgnore();
                if (_parserContext.CurrentDocument.Length >= numbersCharactersToIgnore)
                {
                    if (lineInitialValue != null && lineInitialValue.InitialValue != null && _parserContext.CurrentDocument.Remove(0, numbersCharactersToIgnore).StartsWith(lineInitialValue.InitialValue))
                    {
                        return false;
                    }
                    if (GetCurrentInitialValueFromLine(textLayout, lineElement, _parserContext.CurrentDocument) == lineElement.InitialValue)
                    {
                        isContainsError = false;
                        return ProcessSingleLine(textLayout, lineElement, notParserElement);
                    }
                }
                else
                {
                    var elementIgnoreGroup = _parserContext.CharacterIgnoreGroupElement;
                    if (elementIgnoreGroup != null && elementIgnoreGroup.IsRequired)
                    {
                        _parserContext.ResultMessage.WriteErrorMessage(ValidationKindErrorEnum.GeneralCustomer,
                            "O grupo ignorador de caracteres: '{0}', possui: '{1}' caracteres a serem ignorados e o tamanho total da linha: '{2}' possui: '{3}' caracteres",
                            elementIgnoreGroup.Name, elementIgnoreGroup.NumbersCharactersToIgnore,
                            1, _parserContext.CurrentDocument.Length);

                        _parserContext.ErrorLines.Add(1, _parserContext.CurrentDocument);
                    }
                }
                
            }

            if (lineNumberWithError > 0)
            {
                _parserContext.Lines.Remove(lineNumberWithError);
            }

            return false;
        }

        /// <summary>
        /// Process a line with order
        /// </summary>
        /// <param name="textLayout"></param>
        /// <param name="lineElement"></param>
        /// <returns></returns>
        private bool ProcessLineWithOrder(LineElementVO notParserLine, TextLayoutVO textLayout, LineElementVO lineElement)
        {
            // With break lines, the current line's text is loaded from Lines. Otherwise processing
            // continues on the remaining text of the single document.
            if (textLayout.WithBreakLines)
            {
                _parserContext.CurrentDocument = _parserContext.Lines[_parserContext.CurrentLineNumber];
            }

            return ProcessSingleLine(textLayout, lineElement, notParserLine);
        }

        /// <summary>
        /// Set the current Document and CurrentLineNumber
        /// </summary>
        /// <param name="line"></param>
        private void SetCurrentDocumentAndLineNumber(KeyValuePair<int, string> line)
        {
            // Moves the position to the line found by the unordered search, so the later removal
            // from Lines and the error keys use that line's number.
            _parserContext.CurrentLineNumber = line.Key;
            _parserContext.CurrentDocument = line.Value;
        }

        /// <summary>
        /// Process a single line and execute some functions to verify the result of the process
        /// </summary>
        /// <param name="textLayout"></param>
        /// <param name="lineElement"></param>
        /// <returns></returns>
        private bool ProcessSingleLine(TextLayoutVO textLayout, LineElementVO lineElement, LineElementVO notParserElement)
        {
            // The unstripped text is kept both to restore it on failure and to store the whole
            // line as the line element's value.
            string oldCurrentDocument = _parserContext.CurrentDocument;

            // The prefix is stripped first, then the initializer, finisher and initial value. With
            // 3 ignored characters and initializer "#", "001#H|x" becomes "#H|x", then "H|x".
            string numberCharactersValue = VerifyNumbersCharactersToIgnore();

            bool isExecuteAgain = ValidateInitializerLine(textLayout);
            
            //Validate the finish line
            isExecuteAgain = ValidateFinisherLine(textLayout, isExecuteAgain);

            if (isExecuteAgain)
            {
                switch (textLayout.LayoutType)
                {
                    case LayoutTypeEnum.Delimited:
                        isExecuteAgain = ValidateDelimitedInitialValue(notParserElement, textLayout, lineElement);
                        break;
                    case LayoutTypeEnum.Positional:
                        isExecuteAgain = ValidatePositionalInitialValue(notParserElement, textLayout, lineElement);
                        break;
                }
                
                if (isExecuteAgain)
                {
                    // With break lines, the whole original line is recorded under the line's
                    // XPath. As with fields, ExtratedValues keeps only the first value stored for
                    // a path.
                    if (textLayout.WithBreakLines)
                    {
                        lineElement.CurrentValues.Add(new ElementXPathValueVO
                        {
                            FullXPath = lineElement.FullXPath,
                            XPath = _parserContext.CurrentXPathElement,
                            Value = oldCurrentDocument
                        });

                        if (!_parserContext.ExtratedValues.ContainsKey(_parserContext.CurrentXPathElement))
                        {
                            _parserContext.ExtratedValues.Add(_parserContext.CurrentXPathElement, oldCurrentDocument);
                        }
                    }

                    //Validate if exists none characters to ignore and validate these numbers
                    ValidateCharacterIgnoreGroupElement(textLayout, lineElement, numberCharactersValue);

                    //Process the childs
                    var currentLineNumber = _parserContext.CurrentLineNumber;
                    // The children are read once from the remaining text. Their LineInitialValue
                    // is the one just set by the initial-value check, or null for a line without
                    // an InitialValue.
                    if (lineElement.IsPositionalGroupRepetition == false)
                    {
                        ExecuteTextProcess(notParserElement, textLayout, lineElement.Elements, null, _parserContext.LineInitialValue);
                    }
                    else
                    {
                        // A positional group repetition reads its children up to MaximumOccurrence
                        // times and skips the passes once the remaining text is blank. With a
                        // maximum of 3 and two records of text, the third pass does nothing.
                        for (int cnt = 0; cnt < lineElement.MaximumOccurrence; cnt++)
                        {
                            if (!string.IsNullOrEmpty(_parserContext.CurrentDocument.Replace(" ", "")))
                            {
                                ExecuteTextProcess(notParserElement, textLayout, lineElement.Elements, null, _parserContext.LineInitialValue);
                            }
                        }
                    }
                    
                    //Execute some funtions to validate some extracts lines and set the lines to actual processed lines
                    isExecuteAgain = ExecuteValidationsOfLine(textLayout, lineElement, currentLineNumber);
                }
                else
                {
                    // When the initial value doesn't match, the text is restored and each direct
                    // line child is tried against the other lines. Each child is made optional for
                    // the call, so no "required" errors are written, and starts from an empty
                    // document. The path and the flag are restored after each child.
                    _parserContext.CurrentDocument = oldCurrentDocument;

                    var lastLineInitialValue = _parserContext.LineInitialValue;
                    var lastCurrentXpathElement = _parserContext.CurrentXPathElement;

                    foreach (var childElement in lineElement.Elements)
                    {
                        if (childElement.ElementType == ElementTypeEnum.LineElement)
                        {
                            var lastLineIsRequired = childElement.IsRequired;
                            childElement.IsRequired = false;
                            _parserContext.CurrentDocument = string.Empty;
                            ProcessGeneralLine(notParserElement, textLayout, childElement, lastLineInitialValue);
                            _parserContext.CurrentXPathElement = lastCurrentXpathElement;
                            childElement.IsRequired = lastLineIsRequired;
                        }
                    }

                }

            }
            else
            {
                // A failed initializer or finisher leaves the line text as it was before the
                // attempt.
                _parserContext.CurrentDocument = oldCurrentDocument;
            }

            // Cleared on every exit, so the initial value of this line doesn't reach lines
            // processed after it.
            _parserContext.LineInitialValue = null;
            return isExecuteAgain;
        }

        /// <summary>
        /// Verify if it will be necessary to verify numbers characters to ignore
        /// </summary>
        /// <returns></returns>
        private string VerifyNumbersCharactersToIgnore()
        {
            // Strips the ignored prefix only when the line is strictly longer than it and returns
            // the stripped text. With 3 ignored characters, "001ABC" returns "001" and leaves
            // "ABC". A line of exactly 3 characters is left as it is, and "" is returned.
            var elementIgnoreGroup = _parserContext.CharacterIgnoreGroupElement;
            if (elementIgnoreGroup != null && elementIgnoreGroup.NumbersCharactersToIgnore > 0 && _parserContext.CurrentDocument.Length > elementIgnoreGroup.NumbersCharactersToIgnore)
            {
                var characterToIgnore = _parserContext.CurrentDocument.Substring(0, elementIgnoreGroup.NumbersCharactersToIgnore);
                var currentDocument = _parserContext.CurrentDocument.Remove(0, elementIgnoreGroup.NumbersCharactersToIgnore);

                _parserContext.CurrentDocument = currentDocument;

                return characterToIgnore;
            }

            return string.Empty;
        }

        /// <summary>
        /// Without an initializer, every line passes. With one, such as "&gt;&gt;", the line must
        /// start with it and "&gt;&gt;A|B" becomes "A|B". Otherwise an error is written and false
        /// returned.
        /// </summary>
        private bool ValidateInitializerLine(TextLayoutVO textLayout)
        {
            if (!string.IsNullOrEmpty(textLayout.InitializerLine))
            {
                if (_parserContext.CurrentDocument.StartsWith(textLayout.InitializerLine))
                {
                    _parserContext.CurrentDocument = _parserContext.CurrentDocument.Remove(0, textLayout.InitializerLine.Length);
                    return true;
                }
                 
                _parserContext.ResultMessage.WriteErrorMessage(ValidationKindErrorEnum.GeneralCustomer,
                    "Valor do inicializador de linha, da linha: '{0}' inválido. Valor esperado: '{1}'", _parserContext.CurrentXPathElement, textLayout.InitializerLine);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Runs only if the initializer check passed. The finisher is stripped only when the line
        /// is longer than it, so "A|B;" becomes "A|B" but a line that is just ";" keeps it.
        /// </summary>
        private bool ValidateFinisherLine(TextLayoutVO textLayout, bool isExecuteAgain)
        {
            if (isExecuteAgain && !string.IsNullOrEmpty(textLayout.FinisherLine))
            {
                if (_parserContext.CurrentDocument.EndsWith(textLayout.FinisherLine))
                {
                    if (_parserContext.CurrentDocument.Length > textLayout.FinisherLine.Length)
                    {
                        _parserContext.CurrentDocument = _parserContext.CurrentDocument.Remove(_parserContext.CurrentDocument.Length - textLayout.FinisherLine.Length);
                    }
                }
                else
                {
                    _parserContext.ResultMessage.WriteErrorMessage(ValidationKindErrorEnum.GeneralCustomer,
                        "Valor do finalizador de linha, da linha: '{0}' inválido. Valor esperado: '{1}'", _parserContext.CurrentXPathElement, textLayout.FinisherLine);
                    isExecuteAgain = false;
                }
            }

            return isExecuteAgain;
        }

        /// <summary>
        /// Validate the initial value of delimited text
        /// </summary>
        /// <param name="lineElement"></param>
        /// <returns></returns>
        private bool ValidateDelimitedInitialValue(LineElementVO notParserElement, TextLayoutVO textLayout, LineElementVO lineElement)
        {
            // Sets the context's initial value to this line's name and value, for the children to
            // use. If the first token already matches, it is consumed. For example, with '|',
            // "H|123|X" leaves "123|X".
            if (!string.IsNullOrEmpty(lineElement.InitialValue))
            {
                _parserContext.LineInitialValue = new LineInitialValueVO { LineName = lineElement.Name, InitialValue = lineElement.InitialValue };

                bool isValueEquals;
                if (_parserContext.CurrentDocument.Split(textLayout.Delimiter)[0] == lineElement.InitialValue)
                {
                    isValueEquals = ComparerDelimitedInitialValue(notParserElement, textLayout, lineElement);
                }
                else
                {
                    // On a mismatch with break lines, the raw line is reloaded from Lines, without
                    // its ignored prefix and initializer removed, and compared once more.
                    if (textLayout.WithBreakLines)
                    {
                        _parserContext.CurrentDocument = _parserContext.Lines[_parserContext.CurrentLineNumber];
                    }

                    isValueEquals = ComparerDelimitedInitialValue(notParserElement, textLayout, lineElement);
                }

                if (isValueEquals)
                {
                    if (textLayout.WithBreakLines)
                    {
                        // A matched line is removed from Lines, so later searches can't pick it
                        // again.
                        _parserContext.Lines.Remove(_parserContext.CurrentLineNumber);
                    }
                }
                else
                {
                    return false;
                }
            }
            else
            {
                // A line without an InitialValue clears the context's initial value, so its
                // children go through the plain line path.
                _parserContext.LineInitialValue = null;
            }

            return true;
        }

        /// <summary>
        /// Validate positional initial value
        /// </summary>
        /// <param name="textLayout"></param>
        /// <param name="lineElement"></param>
        /// <returns></returns>
        private bool ValidatePositionalInitialValue(LineElementVO notParserElement, TextLayoutVO textLayout, LineElementVO lineElement)
        {
            // Works like the delimited check with a fixed-length prefix. With InitialValue "01",
            // "01ABC" leaves "ABC". A not-parsed line empties the text instead, so none of its
            // fields are read.
            if (!string.IsNullOrEmpty(lineElement.InitialValue))
            {
                var isValueEquals = true;
                _parserContext.LineInitialValue = new LineInitialValueVO { LineName = lineElement.Name, InitialValue = lineElement.InitialValue };

                // A line shorter than the initial value writes a "not found" error and fails.
                if (_parserContext.CurrentDocument.Length >= lineElement.InitialValue.Length)
                {
                    if (_parserContext.CurrentDocument.Substring(0, lineElement.InitialValue.Length) == lineElement.InitialValue)
                    {
                        var isNotParserElement = notParserElement != null && notParserElement.NotRealizeParser;
                        _parserContext.CurrentDocument = isNotParserElement ? string.Empty : _parserContext.CurrentDocument.Remove(0, lineElement.InitialValue.Length);
                    }
                    else
                    {
                        // On a mismatch with break lines, the raw line is reloaded and its prefix
                        // compared again.
                        if (textLayout.WithBreakLines)
                        {
                            _parserContext.CurrentDocument = _parserContext.Lines[_parserContext.CurrentLineNumber];
                        }

                        if (_parserContext.CurrentDocument.Substring(0, lineElement.InitialValue.Length) == lineElement.InitialValue)
                        {
                            var isNotParserElement = notParserElement != null && notParserElement.NotRealizeParser;
                            _parserContext.CurrentDocument = isNotParserElement ? string.Empty : _parserContext.CurrentDocument.Remove(0, lineElement.InitialValue.Length);
                        }
                        else
                        {
                            isValueEquals = false;
                        }  
                    }
                }
                else
                {
                    isValueEquals = false;
                    _parserContext.ResultMessage.WriteErrorMessage(ValidationKindErrorEnum.GeneralCustomer,
                    "Valor inicial da linha: '{0}' não encontrado. Valor esperado: '{1}'", _parserContext.CurrentXPathElement, lineElement.InitialValue);
                }
            
                if (isValueEquals)
                {
                    if (textLayout.WithBreakLines)
                    {
                        _parserContext.Lines.Remove(_parserContext.CurrentLineNumber);
                    }
                }
                else
                {
                    return false;
                }
            }
            else
            {
                _parserContext.LineInitialValue = null;
            }

            return true;
        }

        /// <summary>
        /// Compare delimited initial value
        /// </summary>
        /// <param name="textLayout"></param>
        /// <param name="lineElement"></param>
        /// <returns></returns>
        private bool ComparerDelimitedInitialValue(LineElementVO notParserElement, TextLayoutVO textLayout, LineElementVO lineElement)
        {
            // Always consumes the first token. Passing isRequired true writes a "required" error
            // when no text is left. The result is true only when a token was read and it equals
            // the InitialValue.
            string fieldValue = GetDelimitedFieldValue(textLayout.Delimiter, true, notParserElement);
            if (fieldValue != null)
            {
                if (fieldValue != lineElement.InitialValue)
                {
                    return false;
                }
            }
            else
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Validate the character value to ignore group
        /// </summary>
        /// <param name="lineElement"></param>
        /// <param name="characterValueToValidate"></param>
        private void ValidateCharacterIgnoreGroupElement(TextLayoutVO textLayout, LineElementVO lineElement, string characterValueToValidate)
        {
            // Works only inside a character-ignore group. If the stripped prefix fails validation,
            // the line is rebuilt and recorded as a group error line, and processing goes on.
            var characterIgnoreGroupElement = _parserContext.CharacterIgnoreGroupElement;
            if (characterIgnoreGroupElement != null && !ValidateCharacterIgnoreGroupValue(characterValueToValidate, characterIgnoreGroupElement))
            {  
                CreateCompleteLineValue(textLayout, lineElement, characterValueToValidate);
            }
        }

        /// <summary>
        /// Validate the character iGnore group value
        /// </summary>
        /// <param name="characterValueToValidate"></param>
        /// <param name="characterIgnoreGroupElement"></param>
        /// <returns></returns>
        private bool ValidateCharacterIgnoreGroupValue(string characterValueToValidate, CharacterIgnoreGroupElementVO characterIgnoreGroupElement)
        {
            // Same precedence as ValidateFieldValue: sequential, then static, then data type
            // conversion. The first two checks use the group name as the path in their messages.
            bool isValueSuccessfullyConverted;
            if (characterIgnoreGroupElement.IsSequential)
            {
                isValueSuccessfullyConverted = _valuedTagsValidatorHelper.VerifySequencialValue(characterIgnoreGroupElement, characterValueToValidate, characterIgnoreGroupElement.Name);
            }
            else if (characterIgnoreGroupElement.IsStaticValue)
            {
                isValueSuccessfullyConverted = _valuedTagsValidatorHelper.VerifyStaticValue(characterIgnoreGroupElement, characterValueToValidate, characterIgnoreGroupElement.Name);
            }
            else
            {
                isValueSuccessfullyConverted = _valuedTagsValidatorHelper.TryToConvertValue(characterIgnoreGroupElement,
                    characterValueToValidate, _parserContext.CurrentXPathElement, _parserContext.ResultMessage, characterIgnoreGroupElement.Name);
            }

            return isValueSuccessfullyConverted;
        }

        /// <summary>
        /// Create the complete line value with the character to ignore value
        /// </summary>
        /// <param name="textLayout"></param>
        /// <param name="lineElement"></param>
        /// <param name="characterValueToValidate"></param>
        private void CreateCompleteLineValue(TextLayoutVO textLayout, LineElementVO lineElement, string characterValueToValidate)
        {
            // Rebuilds the line without its initializer and finisher. With prefix "001",
            // InitialValue "H", delimiter '|' and remaining text "123|X", the stored line is
            // "001H|123|X". It is keyed by the current line number.
            var newDocument = characterValueToValidate;

            newDocument += lineElement.InitialValue;

            if (textLayout.LayoutType == LayoutTypeEnum.Delimited)
            {
                newDocument += textLayout.Delimiter;
            }

            newDocument += _parserContext.CurrentDocument;

            _parserContext.CharacterGroupErrorLines.Add(_parserContext.CurrentLineNumber, newDocument);
        }

        /// <summary>
        /// Execute some validations of the current line
        /// </summary>
        /// <param name="textLayout"></param>
        /// <param name="lineElement"></param>
        /// <returns></returns>
        private bool ExecuteValidationsOfLine(TextLayoutVO textLayout, LineElementVO lineElement, int currentLineNumber)
        {
            // With break lines, text that no child consumed is stored as an error line when length
            // validation is on, and then cleared. A line without an InitialValue is then removed
            // from Lines. Lines with one were already removed by the initial-value check.
            if (textLayout.WithBreakLines)
            {
                if (!string.IsNullOrEmpty(_parserContext.CurrentDocument))
                {
                    if (_parserContext.LastLineIsToValidateLength)
                    {
                        _parserContext.ErrorLines.Add(currentLineNumber, _parserContext.CurrentDocument);
                    }

                    _parserContext.CurrentDocument = string.Empty;
                }

                if (!string.IsNullOrEmpty(_parserContext.CurrentDocument) && _parserContext.Lines.ContainsKey(currentLineNumber))
                {
                    _parserContext.Lines.Remove(currentLineNumber);
                }

                if (string.IsNullOrEmpty(_parserContext.CurrentDocument) && string.IsNullOrEmpty(lineElement.InitialValue))
                {
                    _parserContext.Lines.Remove(currentLineNumber);
                }
            }
            else if (textLayout.LayoutType == LayoutTypeEnum.Positional)
            {
                // A positional document without break lines drops the current line entry once its
                // text is fully consumed.
                if (string.IsNullOrEmpty(_parserContext.CurrentDocument))
                {
                    _parserContext.Lines.Remove(currentLineNumber);
                }
            }
            else if (string.IsNullOrEmpty(_parserContext.CurrentDocument))
            {
                return false;
            }

            // A line allowing fewer than one occurrence never repeats.
            if (lineElement.MaximumOccurrence < 1)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Execute some necessary functions to write error and verify the XPATH for write correct error message
        /// </summary>
        /// <returns></returns>
        private bool WriteLineIsRequired()
        {
            // The message names the line without its occurrence index. The method always returns
            // false, so callers can assign the result to wasFound.
            UpdateXPathWithoutBrackets();

            _parserContext.ResultMessage.WriteErrorMessage(ValidationKindErrorEnum.GeneralCustomer,
                        "A linha: '{0}' é requerida", _parserContext.CurrentXPathElement);

            return false;
        }

        /// <summary>
        /// Update the current XPath without brackets
        /// </summary>
        private void UpdateXPathWithoutBrackets()
        {
            // Only the last bracket is removed, with everything after it. "A[1]/B[2]" becomes
            // "A[1]/B", and a path with no '[' stays the same.
            var index = _parserContext.CurrentXPathElement.LastIndexOf("[", StringComparison.Ordinal);

            if (index > -1)
            {
                _parserContext.CurrentXPathElement = _parserContext.CurrentXPathElement.Remove(index);
            }
        }

        #endregion Line Element Methods

        #region Repeater group element

        /// <summary>
        /// Verify if need to execute again a line when not the first time of execution
        /// </summary>
        /// <param name="textLayout"></param>
        /// <param name="lineElement"></param>
        /// <param name="lineInitialValue"></param>
        /// <returns></returns>
        private bool VerifyIsExecuteAgain(TextLayoutVO textLayout, LineElementVO lineElement, LineInitialValueVO lineInitialValue, bool isProcessInOrder = true)
        {
            // Decides whether the line reads another occurrence. There must be a line at the
            // current number or an unordered search, and Lines must not be empty. Otherwise the
            // answer is false.
            bool isExecuteAgain = true;

            if (_parserContext.Lines.ContainsKey(_parserContext.CurrentLineNumber) || !isProcessInOrder)
            {
                if (_parserContext.Lines.Count > 0)
                {
                    bool isChanged = true;
                    if (!string.IsNullOrEmpty(lineElement.InitialValue))
                    {
                        if (textLayout.WithBreakLines)
                        {
                            // Scans the remaining lines. A line carrying the enclosing initial
                            // value ends the repetition. The first line with this element's value
                            // continues it only if it is the current line or the search is
                            // unordered, and then its text becomes CurrentDocument.
                            foreach (var line in _parserContext.Lines)
                            {
                                var currentLineInitialValue = GetCurrentInitialValueFromLine(textLayout, lineElement, line.Value);
                                if (lineInitialValue != null && lineInitialValue.InitialValue == currentLineInitialValue)
                                {
                                    isExecuteAgain = false;
                                    break;
                                }
                            
                                if (currentLineInitialValue == lineElement.InitialValue)
                                {
                                    isChanged = false;

                                    if (isProcessInOrder == false || line.Key == _parserContext.CurrentLineNumber)
                                    {
                                        _parserContext.CurrentDocument = line.Value;
                                        break;
                                    }
                                    else
                                    {
                                        isExecuteAgain = false;
                                        break;
                                    }
                                }
                            }
                        }
                        else if (_parserContext.CharacterIgnoreGroupElement == null)
                        {
                            if (_parserContext.CurrentDocument.StartsWith(lineElement.InitialValue) == false)
                            {
                                isExecuteAgain = false;
                            }   
                        }
                        else if (_parserContext.CurrentDocument.Remove(0, _parserContext.CharacterIgnoreGroupElement.NumbersCharactersToIgnore).StartsWith(lineElement.InitialValue) == false)
                        {
                            isExecuteAgain = false;
                        }    
                    }
                    // When no line with the initial value was found (or the line has none),
                    // break-line layouts repeat only for a line without an InitialValue whose
                    // MaximumOccurrence is above 1. The count is checked later by
                    // ValidateNumberOfOccurrences.
                    if (isChanged && textLayout.WithBreakLines)
                    {
                        if (string.IsNullOrEmpty(lineElement.InitialValue) && lineElement.MaximumOccurrence > 1)
                        {
                            isExecuteAgain = true;
                        }
                        else
                        {
                            isExecuteAgain = false;
                        }
                    } 
                }
                else isExecuteAgain = false;
            }
            else isExecuteAgain = false;

            return isExecuteAgain;
        }

        /// <summary>
        /// Get the current initial value from line
        /// </summary>
        /// <param name="textLayout"></param>
        /// <param name="lineElement"></param>
        /// <param name="lineValue"></param>
        /// <returns></returns>
        private string GetCurrentInitialValueFromLine(TextLayoutVO textLayout, LineElementVO lineElement, string currentValue)
        {
            // Returns the leading value of a raw line, or "" when the line is too short. For
            // delimited layouts, the initializer and ignored prefix are skipped and the text is
            // read up to the first delimiter. With initializer ">" and 2 ignored characters,
            // "00>H|abc" gives "H".
            string currentInitialValue = string.Empty;
            var numbersCharactersToIgnore = GetNumbersCharactersToIgnore();

            switch (textLayout.LayoutType)
            {
                case LayoutTypeEnum.Delimited:
                    var initialValueDelimitedPosition = (textLayout.InitializerLine?.Length ?? 0) + numbersCharactersToIgnore;
                    if (initialValueDelimitedPosition < currentValue.Length)
                    {
                        currentInitialValue = currentValue.Remove(0, initialValueDelimitedPosition).Split(textLayout.Delimiter)[0];
                    }
                    break;
                case LayoutTypeEnum.Positional:
                    // Positional layouts skip only the ignored prefix, not the initializer, and
                    // take InitialValue.Length characters. With 2 ignored characters and "01",
                    // "AB01xyz" gives "01". A line that ends exactly after the value returns the
                    // whole rest.
                    var initialValuePosition = numbersCharactersToIgnore + lineElement.InitialValue.Length;
                    if (initialValuePosition < currentValue.Length)
                    {
                        currentInitialValue = currentValue.Remove(0, numbersCharactersToIgnore).Remove(lineElement.InitialValue.Length);
                    }
                    else if (initialValuePosition == currentValue.Length)
                    {
                        currentInitialValue = currentValue.Remove(0, numbersCharactersToIgnore);
                    }
                    break;
            }

            return currentInitialValue;
        }

        /// <summary>
        /// Process repeater group element
        /// </summary>
        /// <param name="textLayout"></param>
        /// <param name="element"></param>
        /// <returns></returns>
        private bool ProcessRepeaterGroupElement(TextLayoutVO textLayout, ElementVO element)
        {
            // The repeater becomes the current parent so its fields link to it. Every exit,
            // including the empty case, restores the previous parent.
            var repeaterGroupElement = (RepeaterGroupElementVO)element;
            repeaterGroupElement.ParentWithChildrenElement = _parserContext.CurrentWithChildrenElement;
            _parserContext.CurrentWithChildrenElement = repeaterGroupElement;
            repeaterGroupElement.CountOfFoundValue = 0;

            if (repeaterGroupElement.Elements.Count == 0)
            {
                _parserContext.CurrentWithChildrenElement = repeaterGroupElement.ParentWithChildrenElement;
                return false;
            }

            // Runs MaximumOccurrence times. Each pass anchors the XPath at the parent's name and
            // adds this group with index+1, so the passes give Group[1], Group[2] and so on. The
            // group name then becomes the anchor, so the fields go under that occurrence.
            for (int index = 0; index < repeaterGroupElement.MaximumOccurrence; index++)
            {
                _parserContext.LastParentGroupTagName = repeaterGroupElement.ParentWithChildrenElement.Name;
                UpdateCurrentXPathElementWithOccurrences(_parserContext, element, index + 1, null);
                _parserContext.LastParentGroupTagName = repeaterGroupElement.Name;

                foreach (var childElement in repeaterGroupElement.Elements)
                {
                    // Only field children are read. Other kinds are skipped without an error.
                    if (childElement is FieldElementVO)
                    {
                        ProcessFieldElement(textLayout, childElement);
                    }
                }
            }

            _parserContext.CurrentWithChildrenElement = repeaterGroupElement.ParentWithChildrenElement;
            _parserContext.LastParentGroupTagName = repeaterGroupElement.ParentWithChildrenElement.Name;
            // A repeater with children always reports true, whether or not its fields found text.
            return true;
        }

        #endregion Repeater group element        

        #region Verifications Functions

        /// <summary>
        /// Gets the value likely to be a field value if the document has a delimiter character 
        /// </summary>
        /// <param name="delimiter">Delimiter character</param>
        /// <param name="isRequired"></param>
        /// <returns></returns>
        private string GetDelimitedFieldValue(char delimiter, bool isRequired, LineElementVO notParserElement = null)
        {
            // Takes the text before the first delimiter and removes it together with the
            // delimiter: "A|B" gives "A" and leaves "B". With no delimiter, the whole rest is
            // taken. An empty remainder gives null, plus an error only when required. So "A|"
            // gives "A", and the next field then gets null, not "".
            string fieldValue = null;

            var index = _parserContext.CurrentDocument.IndexOf(delimiter);

            if (index > -1)
            {
                fieldValue = _parserContext.CurrentDocument.Substring(0, index);
                var isNotParserElement = notParserElement != null && notParserElement.NotRealizeParser;
                // For a not-parsed line, the whole rest is dropped after the first token, so no
                // further fields are read from it.
                _parserContext.CurrentDocument = isNotParserElement ? string.Empty : _parserContext.CurrentDocument.Remove(0, index + 1);
            }
            else if (!string.IsNullOrEmpty(_parserContext.CurrentDocument))
            {
                fieldValue = _parserContext.CurrentDocument;
                _parserContext.CurrentDocument = string.Empty;
            }
            else if (isRequired)
            {
                _parserContext.ResultMessage.WriteErrorMessage(ValidationKindErrorEnum.GeneralCustomer, 
                    "O campo: '{0}' não foi informado e é requerido", _parserContext.CurrentXPathElement);
                return null;
            }

            return fieldValue;
        }

        /// <summary>
        /// Get and remove the field value from document
        /// </summary>
        /// <param name="fieldElement"></param>
        /// <returns></returns>
        private string GetPositionalFieldValue(FieldElementVO fieldElement)
        {
            string fieldValue = null;
            // Text longer than the field is cut to LengthField characters. Text of exactly that
            // length is taken whole, and the document is then emptied.
            if (_parserContext.CurrentDocument.Length > fieldElement.LengthField)
            {
                fieldValue = _parserContext.CurrentDocument.Substring(0, fieldElement.LengthField);
                _parserContext.CurrentDocument = _parserContext.CurrentDocument.Remove(0, fieldElement.LengthField);
            }
            else
            {
                if (_parserContext.CurrentDocument.Length == fieldElement.LengthField)
                {
                    fieldValue = _parserContext.CurrentDocument.Substring(0, fieldElement.LengthField);
                }
                else if (_parserContext.LastLineIsToValidateFieldLesserLength)
                {
                    if (_parserContext.CurrentDocument.Length > 0)
                    {
                        _parserContext.ResultMessage.WriteErrorMessage(ValidationKindErrorEnum.GeneralCustomer,
                        "O comprimento do campo: '{0}', é de: '{1}' e é menor do que o requerido: '{2}'", _parserContext.CurrentXPathElement,
                        _parserContext.CurrentDocument.Length, fieldElement.LengthField);
                        AddFieldValueInExtractedValues(fieldElement, _parserContext.CurrentDocument);
                    }
                    else
                    {
                        _parserContext.ResultMessage.WriteErrorMessage(ValidationKindErrorEnum.GeneralCustomer,
                        "O campo: '{0}' não foi informado e é requerido", _parserContext.CurrentXPathElement);
                    }
                }
                else
                {
                    // Otherwise short text is padded with spaces: with LengthField 5, "AB" becomes
                    // "AB   ". Such padding makes the blank-value rule in ProcessFieldElement
                    // apply.
                    fieldValue = _parserContext.CurrentDocument.PadRight(fieldElement.LengthField, ' ');
                }

                _parserContext.CurrentDocument = string.Empty;
            }

            return fieldValue;
        }

        /// <summary>
        /// Get the number of characters to ignore
        /// </summary>
        /// <returns></returns>
        private int GetNumbersCharactersToIgnore()
        {
            // Zero outside a character-ignore group, so all offset calculations then start at the
            // first character.
            var numbersCharactersToIgnore = 0;
            if (_parserContext.CharacterIgnoreGroupElement != null)
            {
                numbersCharactersToIgnore = _parserContext.CharacterIgnoreGroupElement.NumbersCharactersToIgnore;
            }

            return numbersCharactersToIgnore;
        }

        #endregion Verifications Functions

        #endregion Private Methods
    }
}
