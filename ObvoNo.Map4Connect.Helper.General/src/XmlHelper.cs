/*
 * Provides two kinds of XML helpers. Static string transforms strip namespaces, prefixes,
 * attributes and comments, or indent a document. Instance methods run XPath queries against one
 * XmlDocument parsed in the constructor. The line-based namespace stripper walks each line by
 * character index, cuts xmlns and xsi: attributes through a chain of recursive helpers, and can
 * then reparse the result to drop every attribute. Most query methods swallow exceptions and
 * return null, an empty string, false or 0 instead. ExecuteXmlReader and its variant reload the
 * shared document, so later queries see the new content.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Xml.Layout;

namespace ObvoNo.Map4Connect.Helper.General
{
    public class XmlHelper
    {
        /// <summary>
        /// Parsed once in the constructor, then replaced by the ExecuteXmlReader methods and edited
        /// in place by UpdateTagValue and the tag-group wrapping.
        /// </summary>
        private XmlDocument _xmlDocument;

        public XmlHelper(string documentXml)
        {
            _xmlDocument = new XmlDocument();
            // Without a resolver, LoadXml does not fetch external DTDs or entities.
            _xmlDocument.XmlResolver = null;
            // Malformed input throws from here, because the constructor does not catch.
            _xmlDocument.LoadXml(documentXml);
        }   

        public static string RemoveAllNamespaces(string documentXml)
        {
            // Returns only the serialized root element, so any XML declaration in the input is not
            // in the output.
            return RemoveAllNamespaces(XElement.Parse(documentXml)).ToString();
        }

        /// <summary>
        /// Rebuilds the tree using local names only. A leaf keeps its concatenated text. An element
        /// with children keeps only its child elements, so text mixed between them and comments are
        /// lost.
        /// </summary>
        private static XElement RemoveAllNamespaces(XElement xmlDocument)
        {
            XElement tempElement;
            if (!xmlDocument.HasElements)
            {
                tempElement = new XElement(xmlDocument.Name.LocalName) { Value = xmlDocument.Value };
            }
            else
            {
                tempElement = new XElement(xmlDocument.Name.LocalName, xmlDocument.Elements().Select(RemoveAllNamespaces));
            }

            // Drops xmlns and xmlns:prefix declarations. Other attributes are copied with their
            // names unchanged.
            foreach (var attribute in xmlDocument.Attributes().Where(attribute => !attribute.IsNamespaceDeclaration))
            {
                tempElement.Add(attribute);
            }

            return tempElement;
        }

        public static string RemoveAllAttributes(string documentXml)
        {

            // Namespaces are stripped first, so the reparse below parses a single root element
            // with no prefixes left on element names.
            documentXml = RemoveAllNamespaces(documentXml);

            XDocument xDocument = XDocument.Parse(documentXml);

            RemoveAllAttributes(xDocument);

            return xDocument.ToString();
        }

        private static void RemoveAllAttributes(XDocument xDocument)
        {
            // Descendants on an XDocument includes the root element, so the root's attributes are
            // removed too. Removing attributes does not change the set of elements, so the
            // iteration is stable.
            foreach (XElement element in xDocument.Descendants())
            {
                element.RemoveAttributes();
            }
        }

        /// <summary>
        /// Recursively deletes "&lt;!--...--&gt;" blocks. For "a&lt;!--x--&gt;b", the comment
        /// starts at 1 and "--&gt;" at 6, so the length is 6 - 1 + 3 = 8 and the result is "ab".
        /// </summary>
        public static string RemoveComments(string document, int lastIndex = 0)
        {
            int index = document.IndexOf("<!--", lastIndex, StringComparison.Ordinal);

            if (index <= -1) return document;

            #region "Verificar se não é nó de texto"

            // These positions are for the first CDATA section in the whole document, whatever
            // lastIndex is.
            int indexStartWith = document.IndexOf("<![CDATA[", StringComparison.Ordinal);
            int indexEndWith = document.IndexOf("]]>", StringComparison.Ordinal);

            #endregion

            // With no CDATA both positions are -1, so the test is false and the comment is
            // removed.
            if (index > indexStartWith && index < indexEndWith)
            {
                // A comment marker inside that CDATA is kept, and the search resumes at the CDATA
                // end.
                document = RemoveComments(document, indexEndWith);
            }
            else
            {
                #region "Remover comentário"

                int indexFinal = document.IndexOf("-->", lastIndex, StringComparison.Ordinal);

                if (indexFinal > -1)
                {
                    // The extra 3 covers the "-->" characters themselves.
                    int tamNamespace = (indexFinal - index) + 3;

                    if (tamNamespace >= 0)
                    {
                        document = document.Remove(index, tamNamespace);

                        // Searches again from 0, because the removal shifted every later index.
                        document = RemoveComments(document);
                    }
                }

                #endregion
            }

            return document;
        }

        public static string AttributeNamespacesRemover(IgnoreAttributesNamespacesEnum ignoreAttributesNamespaces, string document)
        {
            // Values other than the two cases below return the document unchanged.
            switch (ignoreAttributesNamespaces)
            {
                case IgnoreAttributesNamespacesEnum.RemoveOnlyNamespaces:
                    
                    document = RemoveAttributesNamespacesOfDocument(document, false).ToString();

                    break;

                case IgnoreAttributesNamespacesEnum.RemoveNamespacesAndAllAttributes:

                    document = RemoveAttributesNamespacesOfDocument(document, true).ToString();

                    break;                
            }

            return document;
        }
        
        /// <summary>
        /// Trims leading whitespace from each line, strips xmlns and xsi: attributes line by line,
        /// and rejoins the lines with newlines. When isRemoveAllAttributes is true it also reparses
        /// the result and drops every attribute. The builder is null when the document has no lines
        /// and no attribute removal is asked for.
        /// </summary>
        public static StringBuilder RemoveAttributesNamespacesOfDocument(string document, bool isRemoveAllAttributes = true)
        {
            StringBuilder documentXmlNamespacesRemoved = null;
            StringReader documentReader = new StringReader(document);
            string line;

            while ((line = documentReader.ReadLine()) != null)
            {
                line = line.TrimStart();
                
                string lineNamespaceRemoved = RemoveOnlyNamespacesCurrentLine(line);
                                
                if (documentXmlNamespacesRemoved == null)
                {
                    documentXmlNamespacesRemoved = new StringBuilder();
                }

                documentXmlNamespacesRemoved.AppendLine(lineNamespaceRemoved);
            }


            if (isRemoveAllAttributes)
            {
                if (documentXmlNamespacesRemoved != null)
                {
                    document = documentXmlNamespacesRemoved.ToString();
                }
                
                // Reparsing drops the "<?...?>" declaration, so it is captured here and put back
                // in front of the result with no line break between.
                string xmlHeader = string.Empty;

                if (document.TrimStart().StartsWith("<?"))
                {
                    int indexStartWithHeaderXml = document.TrimStart().IndexOf("<?", StringComparison.Ordinal);
                    int indexEndWithHeaderXml = document.TrimStart().IndexOf("?>", indexStartWithHeaderXml, StringComparison.Ordinal);

                    // Indices come from the trimmed text but are applied to the untrimmed text.
                    // They line up when the first line begins with "<?", because every line was
                    // already left-trimmed.
                    xmlHeader = document.Substring(indexStartWithHeaderXml, (indexEndWithHeaderXml - indexStartWithHeaderXml) + 2);
                }

                document = RemoveAllAttributes(document);

                documentXmlNamespacesRemoved = new StringBuilder(xmlHeader).Append(document);
            }

            return documentXmlNamespacesRemoved;
        }

        /// <summary>
        /// Scans one line from lastIndex for the next tag, removes its xmlns and xsi: attributes,
        /// and then recurses while more remain after the new position. A CDATA section that starts
        /// before the next '&lt;' is skipped over whole, so '&lt;' characters inside it are
        /// ignored.
        /// </summary>
        private static string RemoveOnlyNamespacesCurrentLine(string line, int lastIndex = 0)
        {
            if (!string.IsNullOrEmpty(line))
            {
                #region "Verifica se é nó de texto"

                int indexStartWith = line.IndexOf("<![CDATA[", lastIndex, StringComparison.Ordinal);
                int indexEndWith = line.IndexOf("]]>", lastIndex, StringComparison.Ordinal);
                int index = line.IndexOf('<', lastIndex);

                #endregion

                if (indexStartWith > -1 && index >= indexStartWith)
                {
                    lastIndex = indexEndWith + 3; //Incrementa 3 que é a quantidade que o cdata finaliza, pule mesmo se houver '<' dentro do texto
                }
                else if (index > -1)
                {
                    int indexContentOfTag = line.IndexOf("/>", lastIndex, StringComparison.Ordinal);
                    int indexEndOfTag = line.IndexOf('>', lastIndex);

                    // Picks the nearer tag end. In "<a b=\"1\"/>" the "/>" comes before the final
                    // '>', so the '/' stays outside the extracted attribute text.
                    if (indexEndOfTag < indexContentOfTag || indexContentOfTag == -1)
                    {
                        //Adapta para trabalhar com a estrutura "<tag />"
                        indexContentOfTag = indexEndOfTag;
                    }
                    
                    if (indexContentOfTag > -1)
                    {
                        int indexStartWithNamespaces = line.IndexOf(' ', lastIndex);            

                        // The tag has attributes: there is a space after '<' and before the tag
                        // end.
                        if (indexStartWithNamespaces > -1 && index < indexStartWithNamespaces && indexContentOfTag > indexStartWithNamespaces)
                        {
                            // For example, in `<r xmlns="u" id="1">` the space is at 2 and the end
                            // at 19, so the length is 17. The extracted text `xmlns="u" id="1"`
                            // reduces to `id="1"`, and the line becomes `<r id="1">`.
                            int length = indexContentOfTag - indexStartWithNamespaces;
                            int indexEndOfHeaderXml = line.IndexOf("?>", lastIndex, StringComparison.Ordinal);

                            // A "?>" before the end means an XML declaration, and the '?' must
                            // stay outside the removed span.
                            if (indexEndOfHeaderXml > -1 && indexEndOfHeaderXml < indexContentOfTag)
                            {
                                //Adapta para trabalhar com a estrutura "<?xml version="1.0"?>"
                                length-=1;
                            }

                            string contentToExtract = line.Substring(indexStartWithNamespaces, length).TrimStart();
                            
                            // The whole line is searched, not just from lastIndex, to tell whether
                            // it held any namespace before the edit.
                            int indexNamespaceOrigin = line.IndexOf("xmlns", StringComparison.Ordinal);

                            if (indexNamespaceOrigin == -1)
                            {
                                indexNamespaceOrigin = line.IndexOf("xsi:", StringComparison.Ordinal);
                            }

                            line = line.Remove(indexStartWithNamespaces, length);

                            string tratado = VerifyAndRemoveNamespaces(contentToExtract);

                            // A space is put back before the remaining attributes. When nothing
                            // remains, nothing is inserted, leaving "<r>".
                            if (tratado.Length > 0)
                            {
                                line = line.Insert(indexStartWithNamespaces, " " + tratado.TrimEnd());
                            }
                            else
                            {
                                line = line.Insert(indexStartWithNamespaces, tratado.TrimEnd());
                            }

                            // Only when the edit removed the last namespace on the line are
                            // leftover spaces near the insertion point tidied.
                            if (indexNamespaceOrigin > -1)
                            {
                                indexNamespaceOrigin = line.IndexOf("xmlns", StringComparison.Ordinal);

                                if (indexNamespaceOrigin == -1)
                                {
                                    indexNamespaceOrigin = line.IndexOf("xsi:", StringComparison.Ordinal);

                                    if (indexNamespaceOrigin == -1)
                                    {
                                        line = ProcessRemoveEmptySpaces(line, (indexStartWithNamespaces + 1));
                                    }
                                }
                            }

                            // Nothing was stripped, so scanning jumps to the next '<' after this
                            // tag. That is -1 when there is none, which ends the recursion.
                            if (tratado == contentToExtract)
                            {
                                //Não encontrou namespace para remover, incrementa na última posição encontrada
                                lastIndex = line.IndexOf('<', (indexStartWithNamespaces + 1));
                            }
                            else
                            {
                                // After a change, scanning resumes just past the edited tag's '>'.
                                indexContentOfTag = line.IndexOf('>', lastIndex);
                                lastIndex = indexContentOfTag + 1;
                            }
                        }
                        else
                        {
                            // Fallback when the first space after lastIndex is not inside the
                            // current tag. The first xmlns or xsi: anywhere in the line is
                            // targeted instead.
                            int indexNamespace = line.IndexOf("xmlns", StringComparison.Ordinal);

                            if (indexNamespace == -1)
                            {
                                indexNamespace = line.IndexOf("xsi:", StringComparison.Ordinal);

                                if (indexNamespace == -1)
                                {
                                    return line;
                                }

                                // Only xsi: remains. The scan moves past the current tag and the
                                // check at the end decides whether to recurse.
                                lastIndex = indexContentOfTag + 1;
                            }
                            else
                            {
                                #region "tag: <EMPLOYS xmlns="http://schemas.xmlsoap.org/order/"/> pesquisado por xsi:"

                                // The earlier of xsi: and xmlns is removed first, so both forms in
                                // one tag are handled in order of position.
                                int indexNamespaceTemp = line.IndexOf("xsi:", StringComparison.Ordinal);

                                //remove namespace "xsi:" da tag url, ex: <EMPLOYS xsi:noNamespaceSchemaLocation= "pedidov5_csw.xsd" xmlns="http://schemas.xmlsoap.org/order/"/>
                                if (indexNamespaceTemp > -1 && indexNamespaceTemp < indexNamespace)
                                {
                                    indexNamespace = indexNamespaceTemp;
                                }

                                #endregion

                                // The attribute ends at the next space or at the next '>',
                                // whichever is nearer.
                                indexStartWithNamespaces = line.IndexOf(' ', indexNamespace);
                                int index2 = line.IndexOf('>', indexNamespace);

                                if (indexStartWithNamespaces > -1 || index2 > -1)
                                {
                                    int indexAbreTag = line.IndexOf('<', indexNamespace);

                                    // IndexOf returns -1 when no '<' follows, so the line is also
                                    // returned unchanged in that case, not only when a new tag
                                    // starts before that '>'.
                                    if (indexAbreTag < index2)
                                    {
                                        return line;
                                    }

                                    //verificar se o namespace não é o último da linha
                                    int indexToRemove = (indexStartWithNamespaces < index2 ? (indexStartWithNamespaces != -1 ? indexStartWithNamespaces : index2) : index2) - indexNamespace;
                                    int indexPosteriorToTag = indexStartWithNamespaces == -1 ? -1 : line.IndexOf(' ', indexStartWithNamespaces);

                                    // When the next space lies beyond the '>', the attribute is
                                    // the tag's last one. The span then widens one character to
                                    // the left to take the space before it.
                                    if (index2 < indexPosteriorToTag)
                                    {
                                        indexNamespace-=1;
                                        indexToRemove+=1;
                                    }

                                    line = line.Remove(indexNamespace, indexToRemove);

                                    if (indexStartWithNamespaces == -1)
                                    {
                                        if (line.IndexOf("xmlns", StringComparison.Ordinal) == -1 && line.IndexOf("xsi:", StringComparison.Ordinal) == -1)
                                        {
                                            line = ProcessRemoveEmptySpaces(line, indexNamespace);
                                        }
                                    }
                                    else
                                    {
                                        #region "Verificar os próximos namespaces da tag para depois remover"

                                        indexContentOfTag = line.IndexOf("/>", lastIndex, StringComparison.Ordinal);

                                        if (indexContentOfTag == -1)
                                        {
                                            indexContentOfTag = line.IndexOf('>', lastIndex);
                                        }

                                        if (indexContentOfTag > 0)
                                        {
                                            line = ProcessRemoveEmptySpaces(line, indexContentOfTag);
                                        }

                                        #endregion
                                    }
                                }
                                
                                // Scanning resumes where the removed attribute began, because
                                // later text shifted left.
                                lastIndex = indexNamespace;
                            }
                        }
                    }
                    else
                    {
                        // No '>' on this line, so the tag is unfinished and scanning stops.
                        lastIndex = -1;
                    }
                }

                if (index > -1 && lastIndex > -1)
                {
                    // Recursion continues only while an xmlns or xsi: remains at or after
                    // lastIndex.
                    if (line.IndexOf("xmlns", lastIndex, StringComparison.Ordinal) == -1 &&
                        line.IndexOf("xsi:", lastIndex, StringComparison.Ordinal) == -1)
                    {
                        return line;
                    }
                    line = RemoveOnlyNamespacesCurrentLine(line, lastIndex);
                }                
            }

            return line;
        }

        /// <summary>
        /// Counts the run of spaces just before indexToFind, walking backwards. It deletes the run
        /// only when the character after indexToFind is '&lt;' and the character before the run is
        /// not a double quote. For "&lt;a  &gt;&lt;b&gt;" with indexToFind 4, it finds two spaces
        /// and line[5] is '&lt;', so the result is "&lt;a&gt;&lt;b&gt;".
        /// </summary>
        private static string ProcessRemoveEmptySpaces(string line, int indexToFind)
        {
            int totalEmptyFound = 0;
            string characterFound = string.Empty;

            if (line.Length > indexToFind)
            {
                characterFound = line.Substring(indexToFind - 1, 1);
            }
            
            while (characterFound == " ")
            {
                totalEmptyFound++;

                characterFound = line.Substring((indexToFind - 1) - totalEmptyFound, 1);
            }

            if (totalEmptyFound > 0)
            {
                string characterLate = string.Empty;

                if (line.Length > indexToFind)
                {
                    characterLate = line.Substring((indexToFind + 1), 1);
                }

                if (characterLate == "<" && characterFound != "\"" && (indexToFind - totalEmptyFound) > 0 && line.Length > totalEmptyFound)
                {
                    line = line.Remove((indexToFind - totalEmptyFound), totalEmptyFound);
                }
            }

            return line;
        }
        
        /// <summary>
        /// end is the closing quote of the first double-quoted value at or after
        /// lastNamespaceIndex. It is -1 when fewer than two double quotes follow, so single-quoted
        /// values are not recognised.
        /// </summary>
        private static string VerifyAndRemoveNamespaces(string contentToExtract, int lastNamespaceIndex = 0)
        {
            int end = contentToExtract.IndexOf('"', lastNamespaceIndex);

            end = contentToExtract.IndexOf('"', end + 1);

            // Text that starts with a namespace attribute has it cut through its closing quote,
            // and the rest is checked again recursively. An unquoted lone token becomes empty.
            if (contentToExtract.StartsWith("xmlns") || contentToExtract.StartsWith("xsi:"))
            {   
                if (end > -1)
                {
                    contentToExtract = contentToExtract.Remove(lastNamespaceIndex, end + 1).TrimStart();
                    contentToExtract = VerifyAndRemoveNamespaces(contentToExtract);
                }
                else if (contentToExtract.TrimStart().TrimEnd().IndexOf(' ') == -1)
                {
                    contentToExtract = string.Empty;
                }
            }
            else if (end > -1)
            {
                bool loop = true;
                // Each pass removes one xmlns occurrence. The loop ends only when IndexOf finds
                // none, and the xsi: loop below does the same.
                while (loop)
                {
                    int indexOrigin = contentToExtract.IndexOf("xmlns", StringComparison.Ordinal);
                    if (indexOrigin > -1)
                    {
                        contentToExtract = RemoveSpecifiedNamespace(contentToExtract, indexOrigin);
                    }
                    else
                    {
                        loop = false;
                    }
                }
                
                loop = true;
                while (loop)
                {
                    int indexSource = contentToExtract.IndexOf("xsi:", StringComparison.Ordinal);
                    if (indexSource > -1)
                    {
                        contentToExtract = RemoveSpecifiedNamespace(contentToExtract, indexSource);
                    }
                    else
                    {
                        loop = false;
                    }
                }
            }

            return contentToExtract;
        }

        /// <summary>
        /// Removes the attribute at indexToFind together with the one character before it, normally
        /// the separating space. For `id="1" xmlns:p="u"`, indexToFind is 7 and the closing quote
        /// is at 17, so Remove(6, 12) leaves `id="1"`.
        /// </summary>
        private static string RemoveSpecifiedNamespace(string contentToExtract, int indexToFind)
        {
            int indexTagEnd = contentToExtract.IndexOf('"', indexToFind);

            indexTagEnd = contentToExtract.IndexOf('"', indexTagEnd + 1);
            
            contentToExtract = contentToExtract.Remove(indexToFind - 1, (indexTagEnd - indexToFind) + 2).TrimStart();

            // The check uses the pre-removal quote position against the shortened text. Recursion
            // from that position happens only if the remaining text is still longer.
            if (indexTagEnd < contentToExtract.Length)
            {
                contentToExtract = VerifyAndRemoveNamespaces(contentToExtract, indexTagEnd);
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

        /// <summary>
        /// Remove tudo antes de ":" e ">", e antes de ":" e "="
        /// </summary>
        public static string RemovePrefixesFromXml(string xml)
        {
            // The first alternative strips the prefix after "<" or "</". The second strips it from
            // a name followed by `="`, so `<ns:a x:b="1">` becomes `<a b="1">` and `xmlns:ns="u"`
            // becomes `ns="u"`. Input without ':' is returned as is.
            return !xml.Contains(':') ? xml : Regex.Replace(xml, @"((?<=</?)\w+:(?<elem>\w+)|\w+:(?<elem>\w+)(?==""))", "${elem}");
        }

        public string GetAttributeValue(string attributeXPath)
        {
            string result = null;
            try
            {
                int lastIndexOfBar = attributeXPath.LastIndexOf('/');

                // The path is split at its last '/'. For "/root/item/id", node "/root/item" is
                // selected and its attribute "id" is read. A path with no '/' yields null.
                if (lastIndexOfBar <= -1) return null;

                //endereço da tag que pertence ao atributo;
                string attributeTagXPath = attributeXPath.Substring(0, lastIndexOfBar);

                //Texto do atributo
                string attributeText = attributeXPath.Substring(lastIndexOfBar + 1);

                var xmlNode = GetNode(attributeTagXPath);

                if (xmlNode == null) return null;

                var attribute = GetAttribute(xmlNode, attributeText);

                if (attribute != null)
                {
                    result = attribute.Value;
                }
            }
            catch
            {
            }
            // Null covers four cases: no '/', a missing node, a missing attribute and an XPath
            // error.
            return result;
        }

        public bool AttributeExists(string attributeXPath)
        {
            try
            {
                int lastIndexOfBar = attributeXPath.LastIndexOf('/');

                // Uses the same split as GetAttributeValue, but answers false on a miss or an
                // error.
                if (lastIndexOfBar <= -1) return false;

                //endereço da tag que pertence ao atributo;
                string attributeTagXPath = attributeXPath.Substring(0, lastIndexOfBar);

                //Texto do atributo
                string attributeText = attributeXPath.Substring(lastIndexOfBar + 1);

                var xmlNode = GetNode(attributeTagXPath);

                if (xmlNode != null && GetAttribute(xmlNode, attributeText) != null)
                {
                    return true;
                }
            }
            catch
            {
            }

            return false;
        }

        public string GetAttributeValue(string pathTag, string attributeName)
        {
            // Unlike the single-path overload, a miss or an error gives an empty string here, not
            // null.
            string result = string.Empty;
            try
            {
                XmlNode node = GetNode(pathTag);
                if (node != null)
                {
                    XmlAttribute attribute = GetAttribute(node, attributeName);
                    if (attribute != null)
                    {
                        result = attribute.Value;
                    }
                }
            }
            catch
            {
            }

            return result;
        }

        public  XmlNode GetNode(string pathTag)
        {
            // Evaluated against the document node, so relative paths start at the document and not
            // at the root element. An invalid expression throws here, and the public callers catch
            // it.
            return _xmlDocument.SelectSingleNode(pathTag);
        }

        private XmlAttribute GetAttribute(XmlNode xmlNode, string attributeName)
        {
            // Attributes is null for non-element nodes such as text, and the null-conditional
            // operator turns that into a null result.
            return xmlNode.Attributes?[attributeName];
        }

        public string GetTag(string pathTag, string groupTag)
        {
            string result = string.Empty;
            try
            {
                XmlNode node = GetNode(pathTag);

                if (node != null && groupTag != "")
                {
                    // For inner XML "<a>1</a>" and groupTag "g", this gives "<g><a>1</a></g>".
                    result = string.Format("<{0}>{1}</{0}>", groupTag, node.InnerXml);
                }
                else if (node != null && groupTag == "")
                {
                    result = node.InnerXml;
                }
            }
            catch
            {
            }

            return result;
        }

        public bool GetTagExists(string pathTag)
        {
            try
            {
                var node = GetNode(pathTag);

                if (node != null)
                {
                    return true;
                }
            }
            catch
            {
            }

            return false;
        }

        public string GetTagValue(string pathTag)
        {
            try
            {
                var node = GetNode(pathTag);

                if (node != null)
                {
                    // InnerText concatenates the text of all descendants and drops the markup.
                    return node.InnerText;
                }
            }
            catch
            {
            }

            return null;
        }

        public string GetTagValueXml(string pathTag)
        {
            try
            {
                var node = GetNode(pathTag);

                if (node != null)
                {
                    return node.InnerXml;
                }
            }
            catch
            {
            }

            return null;
        }

        public string GetTagName(string pathTag)
        {
            try
            {
                var node = GetNode(pathTag);

                if (node != null)
                {
                    // Name is the qualified name, so any prefix is included.
                    return node.Name;
                }
            }
            catch
            {
            }

            return null;
        }

        public int GetNodeCount(string pathTag)
        {
            try
            {
                if (_xmlDocument.DocumentElement != null)
                {
                    // Unlike GetNode, this runs relative to the root element, so "item" counts the
                    // root's item children. An absolute path behaves the same either way.
                    var xmlNodeList = _xmlDocument.DocumentElement.SelectNodes(pathTag);

                    if (xmlNodeList != null) return xmlNodeList.Count;
                }
            }
            catch
            {
            }
            return 0;
        }

        public XmlNodeList ExecuteXmlReader(string validXML,string tagRepeat,string tagGroup)
        {
            XmlNodeList xmlNodeList = null;
            
            try
            {
                if (!string.IsNullOrEmpty(validXML))
                {                    
                    // Replaces the shared document, so every later query on this instance reads
                    // validXML.
                    _xmlDocument.LoadXml(validXML);
                    xmlNodeList = _xmlDocument.SelectNodes(tagRepeat);
                }

                if (!string.IsNullOrEmpty(tagGroup))
                { 
                    // With empty validXML the list stays null. A non-empty tagGroup then makes
                    // this loop throw, and the catch returns null.
                    foreach (XmlNode xn in xmlNodeList)
                    {
                        // Editing InnerXml changes the loaded document itself, not a copy of the
                        // matched text.
                        xn.InnerXml = string.Format("<{0}>{1}</{0}>", tagGroup, xn.InnerXml);
                    }
                }
            }
            catch
            {
            }

            return xmlNodeList;
        }

        public XmlNodeList ExecuteXmlReaderNonTagGroup(string validXML, string tagRepeat, string tagGroup)
        {
            XmlNodeList xmlNodeList = null;

            try
            {
                if (!string.IsNullOrEmpty(validXML))
                {
                    _xmlDocument.LoadXml(validXML);
                    xmlNodeList = _xmlDocument.SelectNodes(tagRepeat);
                }

                if (!string.IsNullOrEmpty(tagGroup))
                {
                    // Only the first node is examined. If it has content it alone is wrapped. If
                    // it is empty, the whole result becomes null.
                    foreach (XmlNode xn in xmlNodeList)
                    {
                        if (!xn.InnerXml.Equals(string.Empty))
                        {
                            xn.InnerXml = string.Format("<{0}>{1}</{0}>", tagGroup, xn.InnerXml);
                            break;
                        }

                        xmlNodeList = null;
                        break;
                    }
                }
            }
            catch
            {}
            return xmlNodeList;
        }

        public XmlNodeList GetNodeList(string xpath)
        {
            XmlNodeList xmlNodeList = null;
            
            try
            {
                // Null or empty xpath yields null without querying, and an invalid expression also
                // yields null.
                if (!string.IsNullOrEmpty(xpath))
                {
                    xmlNodeList = _xmlDocument.SelectNodes(xpath);
                }
            }
            catch
            {}
            return xmlNodeList;
        }

        public int ConvertValueToInteger(string pathTag)
        { 
            int returnValue = 0;
            string xpath = null;
            
            try
            {
                xpath = GetTagValue(pathTag);
                if(!string.IsNullOrEmpty(xpath))
                {
                    // A missing tag or empty text gives 0. Non-numeric text is parsed with the
                    // current culture and fails into the wrapped exception below.
                    returnValue = int.Parse(xpath);
                }
            }
            catch (Exception ex)
            {
                // The original exception is put into the message text, not attached as an inner
                // exception.
                throw new Exception(string.Format("Não foi possível converter a tag \"{0}\" com o valor \"{1}\" para um valor inteiro. Mensagem: {2}", pathTag, xpath, ex));
            }
            
            return returnValue;
        }

        public string UpdateTagValue(string tagName, string newValue)
        {
            try
            {
                // The path is relative to the root element. The new value is parsed as markup, so
                // text containing '<' or '&' must already be escaped. A parse failure is
                // swallowed.
                XmlNode xmlNode = _xmlDocument.DocumentElement?.SelectSingleNode(tagName);

                if (xmlNode != null)
                {
                    xmlNode.InnerXml = newValue;
                }
            }
            catch{}
            // Returns the whole document's markup, whether or not the update applied.
            return _xmlDocument.InnerXml;
        }

        public static string IndentXml(string documentXml)
        {
            MemoryStream memoryStream = new MemoryStream();

            XmlTextWriter textWriter = new XmlTextWriter(memoryStream, Encoding.UTF8);

            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.XmlResolver = null;

            try
            {
                xmlDocument.LoadXml(documentXml);

                // The indented output is written into memory and then read back as a string from
                // the start of the stream.
                textWriter.Formatting = Formatting.Indented;
                xmlDocument.WriteContentTo(textWriter);
                textWriter.Flush();
                memoryStream.Seek(0, SeekOrigin.Begin);

                StreamReader streamReader = new StreamReader(memoryStream);
                return streamReader.ReadToEnd();
            }
            catch (Exception)
            {
                // Input that does not parse is returned unchanged instead of throwing.
                return documentXml;
            }
        }
    }
}
