/*
 * Keeps a path string in the parser context up to date, resets the current values held by an
 * element tree, and checks occurrence counts. The path is the shared mutable state in
 * ParserContextVO.CurrentXPathElement, made of "/"-separated segments such as "G[1]/T[3]" where
 * the bracket holds an occurrence counter. GetIndex finds where a named segment starts, and the
 * update methods use that position to append, renumber or cut segments. The validation methods
 * report occurrence errors through ResultMessage, giving the path with the element's counter cut
 * off. ClearCurrentValuesProperties works on its own, walking the element tree recursively.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Global;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Text.Element;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Xml.Element;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Context;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Others;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Parent;

namespace ObvoNo.Map4Connect.Parser.Controller.Base
{
    public class GlobalParserFactory
    {
        /// <summary>
        /// Walks the tree depth first. A valued element always has its CurrentValues cleared, but
        /// its children are visited only when it is a TagElementVO with children or a
        /// CharacterIgnoreGroupElementVO. A WithChildrenElementVO has its own values cleared only
        /// when it is a GroupTagElementVO or LineElementVO, yet all of its children are always
        /// visited.
        /// </summary>
        protected void ClearCurrentValuesProperties(IEnumerable<ElementVO> elements)
        {
            foreach (ElementVO element in elements)
            {
                if (element is ValuedElementVO)
                {
                    ((ValuedElementVO)element).CurrentValues.Clear();

                    TagElementVO tagElement = element as TagElementVO;
                    if (tagElement != null && tagElement.Elements.Count > 0)
                    {
                        ClearCurrentValuesProperties(tagElement.Elements);
                        // A tag element whose children were just visited skips the ignore-group
                        // check below, so its children are not visited twice.
                        continue;
                    }

                    CharacterIgnoreGroupElementVO lineIgnoreElement = element as CharacterIgnoreGroupElementVO;
                    if (lineIgnoreElement != null)
                    {
                        ClearCurrentValuesProperties(lineIgnoreElement.Elements);
                    }
                }
                else if (element is WithChildrenElementVO)
                {
                    GroupTagElementVO groupTagElement = element as GroupTagElementVO;
                    if (groupTagElement != null)
                    {
                        groupTagElement.CurrentValues.Clear();
                    }
                    else
                    {
                        LineElementVO lineElement = element as LineElementVO;
                        if (lineElement != null)
                        {
                            lineElement.CurrentValues.Clear();
                        }
                    }

                    // This recursion runs whatever the subtype, so children of a with-children
                    // element are cleared even when its own values are not.
                    ClearCurrentValuesProperties(((WithChildrenElementVO)element).Elements);
                }
            }
        }

        /// <summary>
        /// Returns the start of the last segment named nameToSearch, or -1 when none matches.
        /// Matches are ordinal and ignore partial names, so "B" does not match "AB[1]". With
        /// searchOnlyName true, a bracketed segment is found only when it is not the first segment
        /// and is directly followed by a "/" (the "/B/" check).
        /// </summary>
        protected int GetIndex(ParserContextVO parserContext, string nameToSearch, bool searchOnlyName = false)
        {
            if (parserContext.CurrentXPathElement.EndsWith('/' + nameToSearch, StringComparison.Ordinal))
            {
                // The path ends with the name, so the start is the length minus the name. For
                // "A[1]/C" and "C" that is 6 - 1 = 5.
                return parserContext.CurrentXPathElement.Length - nameToSearch.Length;
            }

            int stem = parserContext.CurrentXPathElement.LastIndexOf('/' + nameToSearch + '/', StringComparison.Ordinal);
            if (stem != -1)
            {
                // Plus one skips the leading slash, so the result points at the name's first
                // character.
                return stem + 1;
            }

            if (!searchOnlyName)
            {
                // Finds a bracketed segment. LastIndexOf picks the deepest match: in
                // "G[1]/L[1]/G[2]", "G" gives 10, not 0.
                stem = parserContext.CurrentXPathElement.LastIndexOf('/' + nameToSearch + '[', StringComparison.Ordinal);
                if (stem != -1)
                {
                    return stem + 1;
                }

                if (parserContext.CurrentXPathElement.StartsWith(nameToSearch + '[', StringComparison.Ordinal))
                {
                    return 0;
                }
            }

            if (parserContext.CurrentXPathElement.StartsWith(nameToSearch + '/', StringComparison.Ordinal))
            {
                return 0;
            }

            if (parserContext.CurrentXPathElement.Equals(nameToSearch, StringComparison.Ordinal))
            {
                return 0;
            }

            // Every branch that finds a match has already returned, so stem is -1 here.
            return stem;
        }

        /// <summary>
        /// Sets the element's counter in the path to countOfOccurrences. It either renumbers the
        /// element's previous occurrence or appends a new segment below the container segment.
        /// </summary>
        protected void UpdateCurrentXPathElementWithOccurrences(ParserContextVO parserContext, ElementVO element,
            int countOfOccurrences, LineInitialValueVO lineInitialValue = null)
        {
            if (string.IsNullOrEmpty(parserContext.CurrentXPathElement))
            {
                // Compound assignment also works when the path is null, because string
                // concatenation treats null as empty.
                parserContext.CurrentXPathElement += element.Name + "[" + countOfOccurrences + "]";
                return;
            }

            string occurrenceSearched = "/" + element.Name + "[" + (countOfOccurrences - 1) + "]";
            string occurrenceToUpdate = "/" + element.Name + "[" + countOfOccurrences + "]";

            string innerOccurrenceSearched = element.Name + "[" + (countOfOccurrences - 1) + "]";
            string innerOccurrenceToUpdate = element.Name + "[" + countOfOccurrences + "]";

            int index;
            // Renumbering cuts the path at the old segment, dropping its descendants.
            // "A[1]/B[1]/C[3]" with B and count 2 gives "A[1]/B[2]".
            if (countOfOccurrences > 1 && parserContext.CurrentXPathElement.Contains(occurrenceSearched))
            {
                index = parserContext.CurrentXPathElement.LastIndexOf(occurrenceSearched, StringComparison.Ordinal);
                parserContext.CurrentXPathElement = parserContext.CurrentXPathElement.Remove(index);
                parserContext.CurrentXPathElement = parserContext.CurrentXPathElement.Insert(index, occurrenceToUpdate);
            }
            else if (countOfOccurrences > 1 && parserContext.CurrentXPathElement.StartsWith(innerOccurrenceSearched))
            {
                // The whole path is replaced, so any segments after the root element are dropped.
                parserContext.CurrentXPathElement = innerOccurrenceToUpdate;
            }
            else
            {
                // The container is the line named by lineInitialValue when given, otherwise the
                // last parent group tag.
                string containerElementNameToSearch = lineInitialValue == null ?
                    parserContext.LastParentGroupTagName : lineInitialValue.LineName;

                int startIndex = GetIndex(parserContext, containerElementNameToSearch);
                if (startIndex > -1)
                {
                    // This is the position just after the container's first "]". The ">
                    // startIndex" test below rejects a failed search, which yields 0. For
                    // "G[1]/X[1]" with container G, the result is 4, so the path is cut to "G[1]"
                    // and then becomes "G[1]/Y[1]" for Y.
                    int currentElementXPathIndex = parserContext.CurrentXPathElement.IndexOf("]", startIndex,
                        StringComparison.Ordinal) + 1;
                    if (currentElementXPathIndex > startIndex && currentElementXPathIndex < parserContext.CurrentXPathElement.Length)
                    {
                        parserContext.CurrentXPathElement = parserContext.CurrentXPathElement.Remove(currentElementXPathIndex);
                    }

                    parserContext.CurrentXPathElement += "/" + element.Name + "[" + countOfOccurrences + "]";
                }
                else
                {
                    // With no container in the path, the element becomes the new root.
                    parserContext.CurrentXPathElement = element.Name + "[" + countOfOccurrences + "]";
                }
            }
        }

        /// <summary>
        /// Cuts the path just after the named segment's occurrence bracket. If GetIndex returns -1,
        /// the sum is length - 1, so the range check below skips all changes. The path must also
        /// run at least two characters past the name.
        /// </summary>
        protected void UpdateCurrentXPathByElementName(ParserContextVO parserContext, string elementNameToSearch)
        {
            int elementNameToSearchIndex = GetIndex(parserContext, elementNameToSearch, false) +
                elementNameToSearch.Length;

            if (elementNameToSearchIndex >= elementNameToSearch.Length &&
                (elementNameToSearchIndex + 1) < parserContext.CurrentXPathElement.Length)
            {
                int endOccurrenceIndex = parserContext.CurrentXPathElement.IndexOf("]",
                    elementNameToSearchIndex + 1, StringComparison.Ordinal);
                int endNameIndex = parserContext.CurrentXPathElement.IndexOf("/", elementNameToSearchIndex,
                    StringComparison.Ordinal);

                // In "A[1]/B[2]/C[1]" with "B", the name ends at 6, "]" is at 8 and "/" is at 9,
                // so the path is cut to "A[1]/B[2]".
                if (endOccurrenceIndex > -1 && endNameIndex > -1 && endNameIndex > endOccurrenceIndex)
                {
                    endOccurrenceIndex = endOccurrenceIndex + 1;
                    parserContext.CurrentXPathElement =
                        parserContext.CurrentXPathElement.Remove(endOccurrenceIndex);
                }
                else if (endOccurrenceIndex > -1 && (endOccurrenceIndex + 1) < parserContext.CurrentXPathElement.Length)
                {
                    parserContext.CurrentXPathElement =
                        parserContext.CurrentXPathElement.Remove(endOccurrenceIndex + 1);
                }
                else if (endOccurrenceIndex == -1 && elementNameToSearchIndex < parserContext.CurrentXPathElement.Length)
                {
                    parserContext.CurrentXPathElement =
                        parserContext.CurrentXPathElement.Remove(elementNameToSearchIndex);
                }
            }
        }

        /// <summary>
        /// Cuts the path right after the named segment only when that segment has no bracket of its
        /// own. That holds when no "]" follows the name, or when the next "/" comes before the next
        /// "]".
        /// </summary>
        protected void UpdateCurrentXPathByElementNameWithoutOccurrence(ParserContextVO parserContext, 
            string elementNameToSearch)
        {
            int elementNameToSearchIndex = GetIndex(parserContext, elementNameToSearch, false) +
                                           elementNameToSearch.Length;

            if (elementNameToSearchIndex >= elementNameToSearch.Length &&
                (elementNameToSearchIndex + 1) < parserContext.CurrentXPathElement.Length)
            {
                int endOccurrenceIndex = parserContext.CurrentXPathElement.IndexOf("]",
                    elementNameToSearchIndex + 1, StringComparison.Ordinal);
                int endNameIndex = parserContext.CurrentXPathElement.IndexOf("/", elementNameToSearchIndex,
                    StringComparison.Ordinal);

                // In "A/B/C[1]" with "B", "/" is at 3 and "]" is at 7, so the path becomes "A/B".
                // A bracketed "B[2]" is left unchanged.
                if (endOccurrenceIndex == -1 || (endOccurrenceIndex > -1 && endNameIndex > -1 && endOccurrenceIndex > endNameIndex))
                {
                    parserContext.CurrentXPathElement =
                        parserContext.CurrentXPathElement.Remove(elementNameToSearchIndex);
                }
            }
        }

        protected StringBuilder LoadChoiceElementNamesToInform(ChoiceElementVO choiceElement)
        {
            // concatenar os nomes dos filhos (delimitados por ;) da opção Choice
            StringBuilder choiceNames = new StringBuilder();
            foreach (ElementVO innerElement in choiceElement.Elements)
            {
                // The separator is skipped while the builder is still empty. So a child with an
                // empty name adds no leading ";" for the child after it.
                if (string.IsNullOrEmpty(choiceNames.ToString()))
                {
                    choiceNames.Append(innerElement.Name);
                }
                else
                {
                    choiceNames.Append(";").Append(innerElement.Name);
                }
            }
            return choiceNames;
        }

        /// <summary>
        /// The exact type is compared, so subclasses of the tag or line types are not validated.
        /// All other element types are ignored.
        /// </summary>
        protected void ValidateNumberOfOccurrences(ParserContextVO parserContext, ElementVO element, int countOfOccurrences) 
        {
            if (element.GetType() == typeof(TagElementVO))
            {
                ValidateOccurrencesByTag(parserContext, element, countOfOccurrences);
            }
            else if (element.GetType() == typeof(LineElementVO))
            {
                ValidateOccurrencesByLine(parserContext, element, countOfOccurrences);
            }
        }

        private void ValidateOccurrencesByTag(ParserContextVO parserContext, ElementVO element, int countOfOccurrences) 
        {
            TagElementVO tagElement = (TagElementVO)element;
            // A count of zero never raises the minimum error, because only counts from 1 to min -
            // 1 are reported. With a minimum of 2, a count of 1 is reported and a count of 0 is
            // not. The maximum check runs for any count.
            if (countOfOccurrences < tagElement.MinimalOccurrence && countOfOccurrences > 0)
            {
                string xPathWithoutOcurrencies = GetXPathWithoutBrackets(parserContext, element);

                parserContext.ResultMessage.WriteErrorMessage(ValidationKindErrorEnum.Mandatory,
                        "O elemento Tag: '{0}', teve '{1}' ocorrência(s), e foi menor que a ocorrência mínima requerida: '{2}'",
                        xPathWithoutOcurrencies, countOfOccurrences, tagElement.MinimalOccurrence);
            }
            else if (countOfOccurrences > tagElement.MaximumOccurrence)
            {
                string xPathWithoutOcurrencies = GetXPathWithoutBrackets(parserContext, element);

                parserContext.ResultMessage.WriteErrorMessage(ValidationKindErrorEnum.Mandatory,
                        "O elemento Tag: '{0}', teve '{1}' ocorrência(s), e foi maior que a ocorrência máxima requerida: '{2}'",
                        xPathWithoutOcurrencies, countOfOccurrences, tagElement.MaximumOccurrence);
            }
        }

        private void ValidateOccurrencesByLine(ParserContextVO parserContext, ElementVO element, int countOfOccurrences) 
        {
            LineElementVO lineElement = (LineElementVO)element;
            // This uses the same rule as tags: a count of zero is not reported as below the
            // minimum.
            if (countOfOccurrences < lineElement.MinimalOccurrence && countOfOccurrences > 0)
            {
                string xPathWithoutOcurrencies = GetXPathWithoutBrackets(parserContext, element);

                parserContext.ResultMessage.WriteErrorMessage(ValidationKindErrorEnum.Mandatory,
                        "O elemento Linha: '{0}', teve '{1}' ocorrência(s), e foi menor que a ocorrência mínima requerida: '{2}'",
                        xPathWithoutOcurrencies, countOfOccurrences, lineElement.MinimalOccurrence);
            }
            else if (countOfOccurrences > lineElement.MaximumOccurrence)
            {
                string xPathWithoutOcurrencies = GetXPathWithoutBrackets(parserContext, element);

                parserContext.ResultMessage.WriteErrorMessage(ValidationKindErrorEnum.Mandatory,
                        "O elemento Linha: '{0}', teve '{1}' ocorrência(s), e foi maior que a ocorrência máxima requerida: '{2}'",
                        xPathWithoutOcurrencies, countOfOccurrences, lineElement.MaximumOccurrence);
            }
        }

        /// <summary>
        /// Cuts the path at the first "[" from the element's segment onward, dropping its counter
        /// and any deeper segments. "G[1]/T[3]" for T gives "G[1]/T", and brackets before the
        /// segment stay.
        /// </summary>
        private string GetXPathWithoutBrackets(ParserContextVO parserContext, ElementVO element) 
        {
            int startOfElementName = GetIndex(parserContext, element.Name);
            if (startOfElementName > -1)
            {
                int startOcurrencyIndex = parserContext.CurrentXPathElement.IndexOf("[", startOfElementName,
                    StringComparison.Ordinal);
                if (startOcurrencyIndex > -1)
                {
                    return parserContext.CurrentXPathElement.Remove(startOcurrencyIndex);
                }      
            }

            // Falls back to the full path when the segment or its bracket is not found.
            return parserContext.CurrentXPathElement;
        }
    }
}
