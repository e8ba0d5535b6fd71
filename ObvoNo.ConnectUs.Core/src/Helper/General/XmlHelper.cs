/*
 * Wraps one parsed XmlDocument for XPath lookups of nodes, attributes and text, and also offers
 * static transforms that strip namespaces, prefixes, attributes and comments from XML strings. The
 * constructor loads the document once, and the instance queries all go through GetNode,
 * SelectNodes or GetTagValue on it; most catch exceptions and return null, an empty string, false
 * or zero instead. The static side has two approaches: rebuilding the tree with XElement/XDocument
 * (RemoveAllNamespaces, RemoveAllAttributes) and a line-by-line text scanner
 * (RemoveOnlyNamespacesCurrentLine and its helpers) that cuts xmlns and xsi: text out of tags.
 * AttributeNamespacesRemover picks which of these to chain for each enum value. Dispose clears and
 * nulls the shared document, so instance queries belong before it.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Child.Xml.Layout;

namespace ObvoNo.ConnectUs.Core.Helper.General
{
    public class XmlHelper : IDisposable
    {
        /// <summary>
        /// Set only by the constructor and cleared by Dispose; every instance query reads this one
        /// document.
        /// </summary>
        private XmlDocument _xmlDocument;

        public XmlHelper(string documentXml)
        {
            _xmlDocument = new XmlDocument();
            // With no resolver, LoadXml does not fetch external DTDs or entities named in the
            // text; malformed text makes LoadXml throw out of the constructor.
            _xmlDocument.XmlResolver = null;
            _xmlDocument.LoadXml(documentXml);
        }

        /// <summary>
        /// Desaloca a memória utilizada pelo documento processado
        /// </summary>
        public void Dispose()
        {
            // The null-conditional call makes a second Dispose a no-op.
            _xmlDocument?.RemoveAll();
            _xmlDocument = null;
        }

        public static string RemoveAllNamespaces(string documentXml)
        {
            // The output is only the rebuilt root element, so nothing outside it is carried into
            // the returned string.
            return RemoveAllNamespaces(XElement.Parse(documentXml)).ToString();
        }

        private static XElement RemoveAllNamespaces(XElement xmlDocument)
        {
            // Rebuilds each element under its local name only; an element with children keeps only
            // its child elements, so text mixed among them is not copied, while a leaf copies its
            // text as Value. Example: <a:x xmlns:a="u"><a:y>1</a:y></a:x> becomes <x><y>1</y></x>.
            var filteredDocument = xmlDocument.HasElements
                ? new XElement(xmlDocument.Name.LocalName, xmlDocument.Elements().Select(RemoveAllNamespaces))
                : new XElement(xmlDocument.Name.LocalName) { Value = xmlDocument.Value };

            foreach (var attribute in xmlDocument.Attributes())
            {
                // Namespace declarations are skipped and every other attribute is copied over with
                // only its local name.
                if (attribute.IsNamespaceDeclaration == false)
                {
                    // SetAttributeValue by local name means two attributes that share a local name
                    // under different namespaces collapse into one, the later value winning.
                    filteredDocument.SetAttributeValue(attribute.Name.LocalName, attribute.Value);
                }
            }

            return filteredDocument;
        }

        public static string RemoveAllAttributes(string documentXml)
        {
            // Namespaces are stripped first so the parsed names are unqualified; example: <a
            // id="1"><b x="2"/></a> comes back as <a><b /></a>.
            documentXml = RemoveAllNamespaces(documentXml);

            var xmlDocument = XDocument.Parse(documentXml);

            RemoveAllAttributes(xmlDocument);

            return xmlDocument.ToString();
        }

        private static void RemoveAllAttributes(XDocument xDocument)
        {
            // Descendants of an XDocument include the root element, so the root's attributes are
            // removed too.
            foreach (var element in xDocument.Descendants())
            {
                element.RemoveAttributes();
            }
        }

        /// <summary>
        /// Text-based and recursive: finds the next "&lt;!--" from lastIndex and removes it through
        /// "--&gt;" inclusive, then restarts from the start of the string. Example:
        /// "a&lt;!--x--&gt;b" has "&lt;!--" at 1 and "--&gt;" at 6, size 6 - 1 + 3 = 8, leaving
        /// "ab". A comment without a closing "--&gt;" is left in place and ends the recursion.
        /// </summary>
        public static string RemoveComments(string document, int lastIndex = 0)
        {
            var index = document.IndexOf("<!--", lastIndex, StringComparison.Ordinal);
            if (index > -1)
            {
                var positionTagCdataOpen = document.IndexOf("<![CDATA[", StringComparison.Ordinal);
                var positionTagCdataClose = document.IndexOf("]]>", StringComparison.Ordinal);
                // The CDATA bounds are those of the first CDATA section in the whole text; a
                // "<!--" between them is kept and the search resumes from that "]]>". With no
                // CDATA both indexes are -1 and this test is false.
                if (index > positionTagCdataOpen && index < positionTagCdataClose)
                {
                    document = RemoveComments(document, positionTagCdataClose);
                }
                else
                {
                    var indexComments = document.IndexOf("-->", lastIndex, StringComparison.Ordinal);
                    if (indexComments > -1)
                    {
                        // The + 3 covers the length of "-->" so the closing marker is removed as
                        // well.
                        var sizeComment = indexComments - index + 3;
                        if (sizeComment >= 0)
                        {
                            document = document.Remove(index, sizeComment);
                            document = RemoveComments(document);
                        }
                    }
                }
            }

            return document;
        }

        /// <summary>
        /// AllAttributes scans out namespaces then drops every attribute; OnlyPrefix only strips
        /// prefixes; NamespacesPrefix removes declarations before prefixes, since the prefix regex
        /// would turn xmlns:p="u" into a plain p="u" attribute; AttributesPrefix strips prefixes
        /// first, then namespaces and attributes; any other value only scans out namespaces.
        /// </summary>
        public static string AttributeNamespacesRemover(IgnoreAttributesNamespacesEnum ignoreAttributesNamespaces, string document)
        {
            switch (ignoreAttributesNamespaces)
            {
                case IgnoreAttributesNamespacesEnum.AllAttributes:
                    return RemoveAttributesNamespacesOfDocument(document).ToString();
                case IgnoreAttributesNamespacesEnum.OnlyPrefix:
                    return RemovePrefixesFromXml(document);
                case IgnoreAttributesNamespacesEnum.NamespacesPrefix:
                    document = RemoveAttributesNamespacesOfDocument(document, false).ToString();
                    return RemovePrefixesFromXml(document);
                case IgnoreAttributesNamespacesEnum.AttributesPrefix:
                    document = RemovePrefixesFromXml(document);
                    return RemoveAttributesNamespacesOfDocument(document).ToString();
                default:
                    return RemoveAttributesNamespacesOfDocument(document, false).ToString();
            }
        }

        /// <summary>
        /// Feeds each line, with its leading whitespace trimmed, through the namespace scanner and
        /// rejoins them with line breaks, so indentation is lost. When isRemoveAllAttributes is
        /// set, the filtered text is then rebuilt without attributes.
        /// </summary>
        public static StringBuilder RemoveAttributesNamespacesOfDocument(string document
            , bool isRemoveAllAttributes = true)
        {
            var filteredDocument = new StringBuilder();
            var documentReader = new StringReader(document);
            string currentLine;

            while ((currentLine = documentReader.ReadLine()) != null)
            {
                var filteredLine = RemoveOnlyNamespacesCurrentLine(currentLine.TrimStart());
                filteredDocument.AppendLine(filteredLine);
            }

            if (isRemoveAllAttributes)
            {
                if (filteredDocument.Length > 0)
                {
                    // Empty input leaves the builder empty, in which case the original text is
                    // used for the attribute pass.
                    document = filteredDocument.ToString();
                }

                // A leading processing instruction such as the XML declaration is captured here
                // because the XElement-based attribute removal outputs only the root element and
                // would drop it.
                var strProcessingInstructions = string.Empty;
                var strXmlProcessingInstructions = document.TrimStart();

                if (strXmlProcessingInstructions.StartsWith("<?", StringComparison.Ordinal))
                {
                    var startProcessingInstruction = strXmlProcessingInstructions.IndexOf("<?", StringComparison.Ordinal);
                    var endProcessingInstruction = strXmlProcessingInstructions.IndexOf("?>", startProcessingInstruction, StringComparison.Ordinal);
                    // The length includes the two characters of "?>": for <?xml version="1.0"?>
                    // the start is 0 and "?>" sits at 19, giving 19 - 0 + 2 = 21 characters.
                    strProcessingInstructions = document
                        .Substring(startProcessingInstruction, endProcessingInstruction - startProcessingInstruction + 2);
                }

                document = RemoveAllAttributes(document);
                // The captured instruction is prepended with no line break before the root
                // element.
                filteredDocument = new StringBuilder(strProcessingInstructions).Append(document);
            }

            return filteredDocument;
        }

        /// <summary>
        /// Recursive scanner over one line, starting at lastIndex: it finds the next tag, cuts
        /// xmlns and xsi: text from it, picks a new lastIndex, and calls itself again while such
        /// text remains after that point. Lines that are null or empty come back unchanged.
        /// </summary>
        private static string RemoveOnlyNamespacesCurrentLine(string line, int lastIndex = 0)
        {
            if (!string.IsNullOrEmpty(line))
            {
                var indexOpeningCData = line.IndexOf("<![CDATA[", lastIndex, StringComparison.Ordinal);
                var indexClosingCData = line.IndexOf("]]>", lastIndex, StringComparison.Ordinal);
                var indexTag = line.IndexOf('<', lastIndex);

                // Since "<![CDATA[" itself starts with '<', this holds only when the next '<' is
                // the CDATA opening; scanning resumes just past "]]>" (3 characters), or stops for
                // the line with -1 when no "]]>" was found.
                if (indexOpeningCData > -1 && indexTag >= indexOpeningCData)
                {
                    lastIndex = indexClosingCData > -1 ? indexClosingCData + 3 : -1;
                }
                else if (indexTag > -1)
                {
                    var indexEndTag = line.IndexOf("/>", lastIndex, StringComparison.Ordinal);
                    var indexCloseTag = line.IndexOf('>', lastIndex);
                    // Takes whichever of "/>" and ">" comes first; for <a x="1"/> the "/>" at 8
                    // beats ">" at 9, so the slash stays out of the attribute text.
                    if (indexCloseTag < indexEndTag || indexEndTag == -1)
                        indexEndTag = indexCloseTag;

                    if (indexEndTag > -1)
                    {
                        var indexAttributesOrNamespaces = line.IndexOf(' ', lastIndex);
                        // The first space must fall between the '<' and the tag's end, meaning the
                        // tag carries attributes or declarations.
                        if (indexAttributesOrNamespaces > -1 && indexTag < indexAttributesOrNamespaces && indexEndTag > indexAttributesOrNamespaces)
                        {
                            // Example: for <a xmlns="u" id="1"> the space is at 2 and '>' at 19,
                            // so 17 characters are cut, trimmed to xmlns="u" id="1", filtered to
                            // id="1", and reinserted as <a id="1">.
                            var sizeContentToExtract = indexEndTag - indexAttributesOrNamespaces;
                            var indexInterrogationEndTag = line.IndexOf("?>", lastIndex, StringComparison.Ordinal);

                            if ((indexInterrogationEndTag != -1) && (indexInterrogationEndTag < indexEndTag))
                            {
                                // One character fewer keeps the '?' of a processing instruction's
                                // "?>" outside the cut text.
                                sizeContentToExtract--;
                            }

                            var contentToExtract = line.Substring(indexAttributesOrNamespaces, sizeContentToExtract).TrimStart();
                            var hasNamespace = line.IndexOf("xmlns", StringComparison.Ordinal);
                            if (hasNamespace == -1)
                            {
                                hasNamespace = line.IndexOf("xsi:", StringComparison.Ordinal);
                            }

                            line = line.Remove(indexAttributesOrNamespaces, sizeContentToExtract);
                            var strExtracted = VerifyAndRemoveNamespaces(contentToExtract).TrimEnd();
                            // The separating space is put back only when something remains, so <a
                            // xmlns="u"> becomes <a>.
                            var strToInsert = strExtracted.Length > 0 ? ' ' + strExtracted : strExtracted;
                            line = line.Insert(indexAttributesOrNamespaces, strToInsert);

                            // Only when the line had namespace text before and none is left
                            // anywhere on it are the spaces around the cut tidied.
                            if (hasNamespace > -1)
                            {
                                hasNamespace = line.IndexOf("xmlns", StringComparison.Ordinal);
                                if (hasNamespace == -1)
                                {
                                    hasNamespace = line.IndexOf("xsi:", StringComparison.Ordinal);
                                    if (hasNamespace == -1)
                                    {
                                        line = ProcessRemoveEmptySpaces(line, indexAttributesOrNamespaces + 1);
                                    }
                                }
                            }
                            // If nothing was removed, the scan moves on to the next '<'; otherwise
                            // it resumes just past the first '>' from lastIndex.
                            if (strExtracted == contentToExtract)
                            {
                                lastIndex = line.IndexOf('<', indexAttributesOrNamespaces + 1);
                            }
                            else
                            {
                                indexEndTag = line.IndexOf('>', lastIndex);
                                lastIndex = indexEndTag + 1;
                            }
                        }
                        else
                        {
                            // Reached when the first space from lastIndex lies outside the current
                            // tag or is absent; a line with neither "xmlns" nor "xsi:" is returned
                            // as it is.
                            var hasNamespace = line.IndexOf("xmlns", StringComparison.Ordinal);
                            if (hasNamespace == -1)
                            {
                                hasNamespace = line.IndexOf("xsi:", StringComparison.Ordinal);
                                if (hasNamespace == -1)
                                {
                                    return line;
                                }
                                // Only "xsi:" text is present, so the scan just moves past the
                                // current tag.
                                lastIndex = indexEndTag + 1;
                            }
                            else
                            {
                                var hasNamespaceXsi = line.IndexOf("xsi:", StringComparison.Ordinal);
                                // Starts from whichever of "xsi:" and "xmlns" appears first on the
                                // line.
                                if ((hasNamespaceXsi > -1) && (hasNamespaceXsi < hasNamespace))
                                {
                                    hasNamespace = hasNamespaceXsi;
                                }

                                indexAttributesOrNamespaces = line.IndexOf(' ', hasNamespace);
                                var indexClosingTag = line.IndexOf('>', hasNamespace);

                                if ((indexAttributesOrNamespaces > -1) || (indexClosingTag > -1))
                                {
                                    var indexTagOpeningOfNamespaceDeclaration = line.IndexOf('<', hasNamespace);

                                    // Compared as raw indexes, so the line is returned as it is
                                    // when a '<' comes before the next '>', and also when no '<'
                                    // follows at all (-1) while a '>' does.
                                    if (indexTagOpeningOfNamespaceDeclaration < indexClosingTag)
                                    {
                                        return line;
                                    }

                                    if (indexAttributesOrNamespaces == -1)
                                    {
                                        // With no space after the match, the declaration ends at
                                        // the '>' or at the '/' of a "/>".
                                        indexAttributesOrNamespaces = line[indexClosingTag - 1] == '/' ? indexClosingTag - 1 : indexClosingTag;
                                    }

                                    // The cut runs from the match to the nearer of the next space
                                    // and the tag's '>'.
                                    var sizeContentToExtract = (indexAttributesOrNamespaces < indexClosingTag ? indexAttributesOrNamespaces : indexClosingTag)
                                                               - hasNamespace;
                                    var indexNextAttribute = line.IndexOf(' ', indexAttributesOrNamespaces);

                                    // When the next space after the declaration lies beyond the
                                    // '>', the declaration is the tag's last item, so the cut
                                    // starts one character earlier to also take the space before
                                    // it.
                                    if (indexClosingTag < indexNextAttribute)
                                    {
                                        hasNamespace--;
                                        sizeContentToExtract++;
                                    }

                                    line = line.Remove(hasNamespace, sizeContentToExtract);

                                    if (indexAttributesOrNamespaces == -1)
                                    {
                                        if ((line.IndexOf("xmlns", StringComparison.Ordinal) == -1) && (line.IndexOf("xsi:", StringComparison.Ordinal) == -1))
                                        {
                                            line = ProcessRemoveEmptySpaces(line, hasNamespace);
                                        }
                                    }
                                    else
                                    {
                                        indexEndTag = line.IndexOf("/>", lastIndex, StringComparison.Ordinal);
                                        if (indexEndTag == -1)
                                        {
                                            indexEndTag = line.IndexOf('>', lastIndex);
                                        }

                                        if (indexEndTag > 0)
                                        {
                                            line = ProcessRemoveEmptySpaces(line, indexEndTag);
                                        }
                                    }
                                }

                                // Scanning resumes where the declaration was cut out.
                                lastIndex = hasNamespace;
                            }
                        }
                    }
                    else
                    {
                        // No '>' from lastIndex on this line, so scanning stops.
                        lastIndex = -1;
                    }
                }

                // Recurses only while "xmlns" or "xsi:" still appears after the new lastIndex.
                if (indexTag > -1 && lastIndex > -1)
                {
                    if ((line.IndexOf("xmlns", lastIndex, StringComparison.Ordinal) == -1) &&
                        (line.IndexOf("xsi:", lastIndex, StringComparison.Ordinal) == -1))
                    {
                        return line;
                    }

                    line = RemoveOnlyNamespacesCurrentLine(line, lastIndex);
                }
            }

            return line;
        }

        /// <summary>
        /// Counts the run of spaces ending just before indexToFind by walking backward, and removes
        /// that run only when the character at indexToFind + 1 is '&lt;' and the first non-space
        /// before the run is not a quote. When indexToFind is at or past the line's end nothing is
        /// counted.
        /// </summary>
        private static string ProcessRemoveEmptySpaces(string line, int indexToFind)
        {
            var sizeSpaces = 0;
            var characterFound = '\0';

            if (line.Length > indexToFind)
            {
                characterFound = line[indexToFind - 1];
            }

            while (characterFound == ' ')
            {
                sizeSpaces++;
                characterFound = line[indexToFind - 1 - sizeSpaces];
            }

            if (sizeSpaces > 0)
            {
                var characterNextFound = '\0';

                if (line.Length > indexToFind)
                {
                    characterNextFound = line[indexToFind + 1];
                }

                if (((characterNextFound == '<') && (characterFound != '"')) && (((indexToFind - sizeSpaces) > 0) && (line.Length > sizeSpaces)))
                {
                    line = line.Remove(indexToFind - sizeSpaces, sizeSpaces);
                }
            }

            return line;
        }

        /// <summary>
        /// indexOfNamespace is the second quote from lastNamespaceIndex, which closes the first
        /// quoted value. Text that begins with a declaration loses it through that quote and is
        /// checked again from its start; otherwise each "xmlns" and then each "xsi:" occurrence is
        /// removed. Example: id="1" xmlns:p="u" becomes id="1".
        /// </summary>
        private static string VerifyAndRemoveNamespaces(string contentToExtract, int lastNamespaceIndex = 0)
        {
            var indexOfNamespace = contentToExtract.IndexOf('"', lastNamespaceIndex);
            indexOfNamespace = contentToExtract.IndexOf('"', indexOfNamespace + 1);

            if ((contentToExtract.StartsWith("xmlns", StringComparison.Ordinal))
                || (contentToExtract.StartsWith("xsi:", StringComparison.Ordinal)))
            {
                if (indexOfNamespace > -1)
                {
                    contentToExtract = contentToExtract.Remove(lastNamespaceIndex, indexOfNamespace + 1).TrimStart();
                    contentToExtract = VerifyAndRemoveNamespaces(contentToExtract);
                }
                else if (contentToExtract.Trim().IndexOf(' ') == -1)
                {
                    // An unquoted declaration with no inner space is the whole text, so nothing is
                    // left.
                    contentToExtract = string.Empty;
                }
            }
            else if (indexOfNamespace > -1)
            {
                int namespaceIndexToFind;
                while ((namespaceIndexToFind = contentToExtract.IndexOf("xmlns", StringComparison.Ordinal)) > -1)
                {
                    contentToExtract = RemoveSpecifiedNamespace(contentToExtract, namespaceIndexToFind);
                }

                while ((namespaceIndexToFind = contentToExtract.IndexOf("xsi:", StringComparison.Ordinal)) > -1)
                {
                    contentToExtract = RemoveSpecifiedNamespace(contentToExtract, namespaceIndexToFind);
                }
            }

            return contentToExtract;
        }

        /// <summary>
        /// Removes from the character before the name (the separating space) through the closing
        /// quote of its value. Example: in id="1" xmlns:p="u" the name is at 7 and the closing
        /// quote at 17, so Remove(6, 12) leaves id="1".
        /// </summary>
        private static string RemoveSpecifiedNamespace(string contentToExtract, int indexToFind)
        {
            var indexOfNamespace = contentToExtract.IndexOf('"', indexToFind);
            indexOfNamespace = contentToExtract.IndexOf('"', indexOfNamespace + 1);
            contentToExtract = contentToExtract.Remove(indexToFind - 1, indexOfNamespace - indexToFind + 2).TrimStart();

            // Continues checking from the old quote position only if the shortened text still
            // reaches that far; otherwise any remaining "xmlns" is searched afresh.
            if (indexOfNamespace < contentToExtract.Length)
            {
                contentToExtract = VerifyAndRemoveNamespaces(contentToExtract, indexOfNamespace);
            }
            else
            {
                indexToFind = contentToExtract.IndexOf("xmlns", StringComparison.Ordinal);

                if (indexToFind > -1)
                {
                    contentToExtract = VerifyAndRemoveNamespaces(contentToExtract, indexToFind);
                }
            }

            return contentToExtract;
        }

        public static string RemovePrefixesFromXml(string xml)
        {
            // The colon check skips the regex for text that cannot contain a prefix.
            if (xml.Contains(':'))
            {
                // Strips the prefix from names right after "<" or "</" and from attribute names
                // followed by ="; example: <p:a p:x="1"></p:a> becomes <a x="1"></a>.
                return Regex.Replace(xml, @"((?<=</?)\w+:(?<elem>\w+)|\w+:(?<elem>\w+)(?==""))", "${elem}");
            }
            return xml;
        }

        public string GetAttributeValue(string attributeXPath)
        {
            string attributeValue = null;

            try
            {
                // Splits at the last '/': "/root/item/id" selects "/root/item" and reads its "id"
                // attribute, the last segment being used as a plain attribute name. Without any
                // '/' the result is null, as it is for a missing node, a missing attribute or an
                // invalid path.
                var lastIndex = attributeXPath.LastIndexOf('/');

                if (lastIndex > -1)
                {
                    var tagPath = attributeXPath.Substring(0, lastIndex);
                    var attributeName = attributeXPath.Substring(lastIndex + 1);
                    var xmlNode = GetNode(tagPath);

                    if (xmlNode != null)
                    {
                        attributeValue = GetAttribute(xmlNode, attributeName)?.Value;
                    }
                }
            }
            catch
            {
                //Do nothing...
            }

            return attributeValue;
        }

        /// <summary>
        /// Verifica se determinado atributo de uma tag existe
        /// </summary>
        /// <param name="attributeXPath">Caminho XPath contendo o atributo</param>
        /// <returns>Bool que indica a existência do atributo</returns>
        public bool AttributeExists(string attributeXPath)
        {
            try
            {
                // Uses the same split as the XPath overload of GetAttributeValue; a path with no
                // '/' or an invalid XPath gives false.
                var lastIndex = attributeXPath.LastIndexOf('/');

                if (lastIndex > -1)
                {
                    var tagPath = attributeXPath.Substring(0, lastIndex);
                    var attributeName = attributeXPath.Substring(lastIndex + 1);
                    var xmlNode = GetNode(tagPath);

                    if (xmlNode != null)
                    {
                        var attribute = GetAttribute(xmlNode, attributeName);

                        if (attribute != null)
                        {
                            return true;
                        }
                    }
                }
            }
            catch
            {
                //Do nothing...
            }

            return false;
        }

        /// <summary>
        /// Obtém o valor de determinado atributo de uma tag
        /// </summary>
        /// <param name="pathTag">Caminho para a tag que possui o atributo</param>
        /// <param name="attributeName">Nome do atributo</param>
        /// <returns>Valor do atributo</returns>
        public string GetAttributeValue(string pathTag, string attributeName)
        {
            // Unlike the single-path overload, this one returns an empty string rather than null
            // when nothing is found.
            var attributeValue = string.Empty;

            try
            {
                var xmlNode = GetNode(pathTag);
                if (xmlNode != null)
                {
                    var atributo = GetAttribute(xmlNode, attributeName);
                    if (atributo != null)
                    {
                        attributeValue = atributo.Value;
                    }
                }
            }
            catch
            {
                //Do nothing...
            }

            return attributeValue;
        }

        /// <summary>
        /// Obtém o valor XML de determinada tag. Contempla as tags filhas
        /// </summary>
        /// <param name="pathTag">Caminho para a tag</param>
        /// <returns>Valor XML com os dados da tag e todas suas tags filhas</returns>
        public XmlNode GetNode(string pathTag)
        {
            // Returns the first match in document order or null; this call has no catch, so an
            // invalid XPath throws here unless the caller catches it.
            return _xmlDocument.SelectSingleNode(pathTag);
        }

        private XmlAttribute GetAttribute(XmlNode xmlNode, string attributeName)
        {
            // Attributes is null for nodes that are not elements, such as text nodes, giving null
            // rather than an error.
            return xmlNode.Attributes?[attributeName];
        }

        /// <summary>
        /// Obtém o valor XML de determinada tag. Contempla as tags filhas
        /// </summary>
        /// <param name="pathTag">Caminho para a tag</param>
        /// <param name="groupTag">Tag para agrupar o conteúdo da tag especificada</param>
        /// <returns>Valor XML com os dados da tag e todas suas tags filhas</returns>
        public string GetTag(string pathTag, string groupTag)
        {
            var value = string.Empty;

            try
            {
                var xmlNode = GetNode(pathTag);
                if (xmlNode != null)
                {
                    // Example: groupTag "Items" with inner XML <i>1</i> yields
                    // <Items><i>1</i></Items>; an empty groupTag returns the inner XML alone.
                    if (groupTag != string.Empty)
                    {
                        value = $"<{groupTag}>{xmlNode.InnerXml}</{groupTag}>";
                    }
                    else
                    {
                        value = xmlNode.InnerXml;
                    }
                }
            }
            catch
            {
                //Do nothing
            }

            return value;
        }

        /// <summary>
        /// Verifica se determinada tag existe
        /// </summary>
        /// <param name="pathTag">Caminho para a tag</param>
        /// <returns>Flag indicando se a tag existe</returns>
        public bool GetTagExists(string pathTag)
        {
            try
            {
                return GetNode(pathTag) != null;
            }
            catch
            {
                //Do nothing...
            }

            return false;
        }

        /// <summary>
        /// Obtém o valor de determinada tag
        /// </summary>
        /// <param name="pathTag">Caminho para a tag</param>
        /// <returns>Valor da tag</returns>
        public string GetTagValue(string pathTag)
        {
            try
            {
                return GetNode(pathTag)?.InnerText;
            }
            catch
            {
                //Do nothing...
            }

            return null;
        }

        /// <summary>
        /// Obtém a estrutura XML dentro de uma tag existente
        /// </summary>
        /// <param name="pathTag">Caminho para a tag</param>
        /// <returns>Estrutura XML existente na tag</returns>
        public string GetTagValueXml(string pathTag)
        {
            try
            {
                return GetNode(pathTag)?.InnerXml;
            }
            catch
            {
                //Do nothing...
            }

            return null;
        }

        /// <summary>
        /// Obtém o nome de uma tag
        /// </summary>
        /// <param name="pathTag">Caminho para a tag</param>
        /// <returns>Nome da tag</returns>
        public string GetTagName(string pathTag)
        {
            try
            {
                return GetNode(pathTag)?.Name;
            }
            catch
            {
                //Do nothing...
            }

            return null;
        }

        /// <summary>
        /// Obtém a quantidade de nós existentes em determinada tag, considerando o caminho especificado
        /// </summary>
        /// <param name="pathTag">Caminho para a tag</param>
        /// <returns>Quantidade de nós</returns>
        public int GetNodeCount(string pathTag)
        {
            try
            {
                // Evaluated from the root element, unlike GetNodeList which selects from the
                // document, so a relative path such as "item" counts the root's item children; no
                // match or any failure gives 0.
                var nodesList = _xmlDocument.DocumentElement?.SelectNodes(pathTag);

                if (nodesList != null)
                {
                    return nodesList.Count;
                }
            }
            catch
            {
                //Do nothing...
            }

            return 0;
        }

        public XmlNodeList GetNodeList(string xpath)
        {
            try
            {
                // A null or empty path, like an invalid one, yields null instead of an empty list.
                if (string.IsNullOrEmpty(xpath) == false)
                {
                    return _xmlDocument.SelectNodes(xpath);
                }
            }
            catch
            {
                //Do nothing...
            }

            return null;
        }

        /// <summary>
        /// Método que retorna o valor de um campo convertido em int
        /// Caso o campo esteja vazio retorna 0
        /// </summary>
        /// <param name="pathTag">Campo a ser convertido</param>
        public int ConvertValueToInteger(string pathTag)
        {
            try
            {
                // A missing tag or empty text yields 0; text that int.Parse rejects, such as "12a"
                // or a number outside the int range, is rethrown wrapped with the tag path and the
                // inner exception.
                var value = GetTagValue(pathTag);

                if (!string.IsNullOrEmpty(value))
                {
                    return int.Parse(value);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(
                    $"Não foi possível converter a tag \"{pathTag}\" com o valor \"{0}\" para um valor inteiro. Mensagem: {ex}");
            }

            return default;
        }

        /// <summary>
        /// Retorna o XML formatado com indentação
        /// </summary>
        /// <param name="documentXml">documentXml de origem</param>
        public static string IndentXml(string documentXml)
        {
            // Reloads the text into a fresh document and writes it indented as UTF-8 into memory;
            // any failure to load returns the input unchanged.
            using (var ms = new MemoryStream())
            {
                using (var writer = new XmlTextWriter(ms, Encoding.UTF8))
                {
                    var xmlDoc = new XmlDocument();
                    xmlDoc.XmlResolver = null;
                    try
                    {
                        xmlDoc.LoadXml(documentXml);
                        writer.Formatting = Formatting.Indented;
                        xmlDoc.WriteContentTo(writer);
                        writer.Flush();
                        // Writing leaves the stream at its end, so it is rewound before reading
                        // the indented text back.
                        ms.Seek(0, SeekOrigin.Begin);
                        using (var sr = new StreamReader(ms))
                        {
                            return sr.ReadToEnd();
                        }
                    }
                    catch (Exception)
                    {
                        return documentXml;
                    }
                }
            }
        }
    }
}
