/*
 * Parses a text document against an XML layout and returns a ParserContextVO that carries a result
 * status, error messages and the values it found. ExecuteParser hands XmlLayoutVO layouts with
 * UseXMLSchema off to XmlParserFactory. For all other layouts it builds a fresh context, checks
 * the license, empty input and the character limit, and ParserXmlLayout then picks one of two
 * paths. If a schema path is set, the raw document goes to XmlSchemaValidator and only its errors
 * are recorded. Otherwise ProcessByElements cleans the text, checks the declaration, loads an
 * XmlDocument, validates it, extracts values under indexed paths such as "Order[1]/Item[2]" and
 * then rewires the element parent links. The steps report through the single _parserContext field,
 * which ResetConfigurations replaces at the start of each run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using ObvoNo.Map4Connect.Helper.General;
using ObvoNo.Map4Connect.Interface.Interface;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Context;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Global;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Xml.Element;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Xml.Layout;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Others;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Parent;
using ObvoNo.Map4Connect.Parser.Controller.Base;
using ObvoNo.Map4Connect.Parser.Controller.XmlParser;
using ObvoNo.Map4Connect.Util.Logger;
using ObvoNo.Map4Connect.Logger.Service;

namespace ObvoNo.Map4Connect.Parser.Service
{
    /// <summary>
    /// Parser factory for Layout type Xml.
    /// </summary>
    public class XmlSchemaParserFactory : GlobalParserFactory, IParser, IDisposable
    {
        #region Private Atributes

        /// <summary>
        /// ParserContext definition
        /// </summary>
        private ParserContextVO _parserContext;

        /// <summary>
        /// Data types passed to the layout's Validate and to the delegated XmlParserFactory. They
        /// are kept across runs and replaced by the constructor (only when non-null), by
        /// SetDataTypes, or set to null by Dispose.
        /// </summary>
        private List<DataTypeVO> _dataTypes;

        /// <summary>
        /// Built once in the constructor, used by every run, and shared with the delegated
        /// XmlParserFactory.
        /// </summary>
        private readonly LogManager _logManager;

        /// <summary>
        /// A single validator instance, reused by every run that takes the schema path.
        /// </summary>
        private readonly XmlSchemaValidator _xmlSchemaValidator;

        #endregion

        #region Construtor

        public XmlSchemaParserFactory(List<DataTypeVO> dataTypes)
        {
            // Creates the first context with status UnknownError and stores dataTypes unless it is
            // null. Each run later calls the same helper without arguments, which keeps the stored
            // list.
            ResetConfigurations(dataTypes); 

            _xmlSchemaValidator = new XmlSchemaValidator();
            // The log factory comes from InstanceFactory with the names "LogDefault" and
            // "LogError" and a logger.xml path resolved next to the current assembly. The
            // LogManager is then built from it.
            var logger = InstanceFactory.Instance.GetInstance<LogFactory>("LogDefault", "LogError",
                FileHelper.GetCurrentAssemblyDirectory("logger.xml"));
            _logManager = InstanceFactory.Instance.GetInstance<LogManager>(logger);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Executes the Parser process.
        /// </summary>
        /// <param name="currentLayout">Define the Layout to be used in the Parse process.</param>
        /// <param name="document">Define the document to be processed by the Parser process.</param>
        /// <returns>The Parser process result.</returns>
        public ParserContextVO ExecuteParser(LayoutVO currentLayout, string document)
        {
            // This delegation runs before the try block and before ResetConfigurations. Exceptions
            // from XmlParserFactory therefore propagate to the caller, and the license check below
            // is not applied here.
            if (currentLayout is XmlLayoutVO && !((XmlLayoutVO)currentLayout).UseXMLSchema)
            {
                var xmlParser = new XmlParserFactory(_dataTypes, _logManager);
                return xmlParser.ExecuteParser(currentLayout, document);
            }
            try
            {
                // Each call replaces the context, so a context returned earlier is not written
                // again. The status starts as UnknownError, and callers get that status on any
                // branch that never sets it, such as an empty document, an exceeded limit or a
                // failed declaration check.
                ResetConfigurations();

                // When unlicensed, the caller receives null instead of a context.
                if (!LicenseController.Instance.VerifyIsLicensed())
                {
                    return null;
                }

                var xmlLayout = currentLayout as XmlLayoutVO;
                if (xmlLayout != null)
                {
                    // A null document makes Trim throw. The catch below then records the exception
                    // message instead of this one.
                    if (VerifyDocumentIsEmpty(document, xmlLayout))
                    {
                        _parserContext.ResultMessage.WriteErrorMessage(validationKindError: ValidationKindErrorEnum.ContentError, message: "O documento enviado para processamento está vazio e não será processado");
                    }
                    else if (IsValidateLimitOfCaracters(xmlLayout))
                    {
                        // True means the document is shorter than the limit. With a limit of 1000,
                        // a 999-character document is parsed, while one of exactly 1000 characters
                        // gets the error below.
                        if (DocumentHasMoreLimitOfCaracters(document, xmlLayout))
                        {
                            ParserXmlLayout(document, xmlLayout);
                        }
                        else
                        {
                            _parserContext.ResultMessage.WriteErrorMessage(validationKindError: ValidationKindErrorEnum.ContentError, 
                                                                           message: "O documento possui: '{0}' caracters e é maior que: '{1}', configurado para o Layout '{2}' com guid: '{3}' e nome '{4}'", 
                                                                           parameters: new object[] { document.Length, xmlLayout.LimitOfCaracters, "Xml", xmlLayout.LayoutGuid, xmlLayout.Name });
                            // The status stays UnknownError here; only a message and a log entry
                            // are written.
                            _logManager.LogLayoutDocumentExcededLimitOfCaracters(currentLayout, "Xml", document);
                        }
                    }
                    else
                    {
                        ParserXmlLayout(document, xmlLayout);
                    }
                }
                else
                {
                    // Any layout that is not an XmlLayoutVO ends up here, because the delegation
                    // check above applies only to XmlLayoutVO.
                    _parserContext.ProcessParserResult = ProcessParserResultEnum.UnknownError;
                    _parserContext.ResultMessage.WriteErrorMessage(validationKindError: ValidationKindErrorEnum.LayoutNoType,
                        message: "O layout não é do tipo Xml e não será processado");
                    _logManager.LogLayoutNoTypeParser(currentLayout, "Xml");
                }
            }
            catch (Exception e)
            {
                // The status is not changed here. It keeps whatever value was set before the
                // exception, which is UnknownError unless a step had already set it.
                _parserContext.ResultMessage.WriteErrorMessage(validationKindError: ValidationKindErrorEnum.ContentError, 
                    message: "Ocorreu um erro durante o processamento do parser xml. Mensagem: '{0}'", 
                    parameters: new object[] { e.Message });
                _logManager.LogExceptionParser(currentLayout, "Xml", e);
            }

            return _parserContext;
        }

        /// <summary>
        /// Runs only for XML layouts that have passed the empty and limit checks, and wraps the
        /// chosen path in start and end log entries.
        /// </summary>
        private void ParserXmlLayout(string document, XmlLayoutVO xmlLayout)
        {
            _logManager.LogInitializingParser(xmlLayout, "Xml", document);
            // Called before a path is chosen, so it applies to both the schema path and the
            // element path.
            ClearCurrentValuesProperties(xmlLayout.Elements);

            // The schema path never runs ExtractValues or AdjustParents, so no values are
            // extracted on that route.
            if (IsXmlSchemaValidatorProcess(xmlLayout))
            {
                // The schema path is given the document as received, not the cleaned text.
                ProcessByXmlSchemaValidator(xmlLayout, document);
            }
            else
            {
                ProcessByElements(xmlLayout, document);
            }

            _logManager.LogEndingParser(xmlLayout, "Xml");
        }

        /// <param name="xmlLayout">The Xml Layout.</param>
        /// <param name="document">The Xml Document.</param>
        private void ProcessByElements(XmlLayoutVO xmlLayout, string document)
        {
            // The returned string is ignored. The cleaned text reaches the later steps through
            // _parserContext.ReceivedDocument, while OriginalDocument keeps the input as received.
            LoadAndManipulateInputDocument(xmlLayout, document);

            // On failure only the declaration message is written and the status stays
            // UnknownError.
            if (ValidateDeclarationXml(xmlLayout))
            {
                var xmlDocument = InicializeXmlDocument(xmlLayout);

                // LoadXml failed on the cleaned text; this is the only branch on this path that
                // sets UnknownError explicitly.
                if (xmlDocument == null)
                {
                    _parserContext.ResultMessage.WriteErrorMessage(validationKindError: ValidationKindErrorEnum.ContentError, message: "Documento inválido");
                    _parserContext.ProcessParserResult = ProcessParserResultEnum.UnknownError;
                    return;
                }

                // Validate receives the stored data types and the loaded document, and returns an
                // array of message strings.
                var errors = xmlLayout.Validate(_dataTypes, xmlDocument);

                _parserContext.ProcessParserResult = errors.Length == 0 ? ProcessParserResultEnum.Success : ProcessParserResultEnum.Error;

                for (var i = 0; i < errors.Length; i++)
                {
                    _parserContext.ResultMessage.WriteErrorMessage(validationKindError: ValidationKindErrorEnum.ContentError, message: errors[i]);
                }
                // Extraction runs even when validation reported errors. It starts at the document
                // node, so the root element name becomes the first path segment.
                ExtractValues(xmlDocument, xmlLayout.Elements);

                // Must run after extraction, because ExtractValues still needs the element tree it
                // was given. Parents are adjusted before their children.
                AdjustParents(xmlLayout.Elements);
            }
        }

        /// <summary>
        /// Walks the element tree depth first. Each element gets its parent link re-pointed before
        /// its own children are visited.
        /// </summary>
        private void AdjustParents(List<ElementVO> elements)
        {
            for (var i = 0; i < elements.Count; i++)
            {
                var element = elements[i];
                // For a Tag A containing UnboundedGroup G that contains Tag B, B's parent becomes
                // A, while A keeps its own non-group parent.
                element.ParentWithChildrenElement = GetParent(element);
                var children = (element as WithChildrenElementVO)?.Elements ?? (element as TagElementVO)?.Elements;
                if (children != null && children.Count > 0)
                {
                    AdjustParents(children);
                }
            }
        }

        private ElementVO GetParent(ElementVO element)
        {
            // Only these two group kinds are skipped; a plain Group still counts as a parent.
            var elementTypeEnum = new[] { ElementTypeEnum.UnboundedGroup, ElementTypeEnum.OptionalUnboundedGroup };
            var parent = element?.ParentWithChildrenElement;
            while (parent != null)
            {
                // Steps over one unbounded group. The loop repeats while the new parent is again
                // an unbounded group, so chains of such groups are all skipped.
                if (elementTypeEnum.Contains(parent.ElementType))
                {
                    parent = parent.ParentWithChildrenElement;
                }
                // A null parent is mapped to Container, which is not in the set, so the method
                // returns null once the walk has left the tree.
                if (!elementTypeEnum.Contains(parent?.ElementType ?? ElementTypeEnum.Container))
                {
                    return parent;
                }
            }
            // Reached only when the element had no parent to begin with.
            return parent;
        }

        /// <summary>
        /// Valida a declaração do Xml
        /// </summary>
        /// <param name="xmlLayout">Layout Xml, que contém a regra de validação da declaração do Xml</param>
        /// <returns>Retorna se a declaração do Xml está de acordo com a regra informada</returns>
        private bool ValidateDeclarationXml(XmlLayoutVO xmlLayout)
        {
            // Starts as false, so an unrecognised declaration type rejects the document after
            // writing its message.
            var result = false;
            switch (xmlLayout.DeclarationXmlType)
            {
                case DeclarationXmlTypeEnum.IsRequired:
                    result = ExecuteParserXmlIsRequiredDeclarationXml();
                    break;
                case DeclarationXmlTypeEnum.WithoutAndNotRequired:
                    result = ExecuteParserXmlWithoutDeclarationXml();
                    break;
                case DeclarationXmlTypeEnum.NotVerifyOfIsPresent:
                    result = true;
                    break;
                default:
                    _parserContext.ResultMessage.WriteErrorMessage(validationKindError: ValidationKindErrorEnum.ContentError, message: "O tipo de declaração informado não é válido");
                    break;
            }
            return result;
        }

        /// <summary>
        /// Verifica se o documento recebido é válido (o documento inicia com a tag "&lt;?xml")
        /// </summary>
        /// <returns>Retorna se o documento é válido ou não</returns>
        private bool ExecuteParserXmlIsRequiredDeclarationXml()
        {
            // Leading whitespace is ignored here, so a document that starts with spaces and then
            // "<?xml" still passes.
            if (_parserContext.ReceivedDocument.TrimStart().StartsWith("<?xml", StringComparison.Ordinal))
            {
                return true;
            }

            _parserContext.ResultMessage.WriteErrorMessage(validationKindError: ValidationKindErrorEnum.ContentError, message: "O layout está configurado para possuir declaração Xml");
            return false;
        }

        /// <summary>
        /// Verifica se o documento recebido é válido (o documento não inicia com a tag "&lt;?xml")
        /// </summary>
        /// <returns>Retorna se o documento é válido ou não</returns>
        private bool ExecuteParserXmlWithoutDeclarationXml()
        {
            // No trimming is done here, so text that starts with whitespace followed by "<?xml"
            // counts as having no declaration.
            if (!_parserContext.ReceivedDocument.StartsWith("<?xml", StringComparison.Ordinal))
            {
                return true;
            }

            _parserContext.ResultMessage.WriteErrorMessage(validationKindError: ValidationKindErrorEnum.ContentError, message: "O layout está configurado para não possuir declaração Xml");
            return false;
        }

        private XmlDocument InicializeXmlDocument(XmlLayoutVO xmlLayout)
        {
            try
            {
                var xmlDocument = new XmlDocument();
                // With no resolver, external DTDs and entities referenced by the document are not
                // fetched while loading.
                xmlDocument.XmlResolver = null;
                // Loads the cleaned text, not the original document.
                xmlDocument.LoadXml(_parserContext.ReceivedDocument);
                _logManager.LogValidDocumentContentParser(xmlLayout);
                return xmlDocument;
            }
            catch
            {
                // Every exception from LoadXml is absorbed. The caller learns of the failure only
                // through the null return.
                _logManager.LogInvalidDocumentContentParser(xmlLayout);
            }

            return null;
        }

        /// <summary>
        /// Fills OriginalDocument and ReceivedDocument on the context. ReceivedDocument is what the
        /// declaration check and LoadXml read.
        /// </summary>
        private string LoadAndManipulateInputDocument(XmlLayoutVO xmlLayout, string document)
        {
            _parserContext.OriginalDocument = document;
            document = XmlHelper.RemoveComments(document);
            // Entities are converted both before and after attribute namespace removal. This
            // second pass runs on the text that the remover returns.
            document = ConvertLtAndGtCharacters(document);
            // Stored on the context before use, so the setting of this run is kept with its
            // result.
            _parserContext.IgnoreAttributesNamespaces = xmlLayout.IgnoreAttributesNamespaces;
            document = XmlHelper.AttributeNamespacesRemover(_parserContext.IgnoreAttributesNamespaces, document);
            document = ConvertLtAndGtCharacters(document);

            _parserContext.ReceivedDocument = document;

            return document;
        }
        /// <summary>
        /// Substitui os caracteres especiais considerados como escape por seus equivalentes originais.
        /// </summary>
        /// <param name="document">Documento que será convertido.</param>
        /// <param name="verifierOpenTag">Indica a tag que será verificada '&lt;' e '&gt;' </param>
        /// <param name="lastIndex">Index de controle</param>
        /// <returns>Documento convertido.</returns>
        private string ConvertLtAndGtCharacters(string document, bool verifierOpenTag = true, int lastIndex = 0)
        {
            // Searches for "&lt;" on the first pass and "&gt;" on the second. Except at position
            // 0, the search starts one character past lastIndex.
            var index = document.IndexOf(verifierOpenTag ? "&lt;" : "&gt;", lastIndex == 0 ? 0 : lastIndex + 1, StringComparison.Ordinal);

            while (index > -1)
            {
                // The CDATA search starts at lastIndex. Once the scan has moved past the last
                // CDATA start, the method returns with the replacements made so far and skips the
                // "&gt;" pass.
                var indexCdata = document.IndexOf("<![CDATA[", lastIndex, StringComparison.Ordinal);

                if (indexCdata > -1)
                {
                    // Trace for "&lt;a&gt;<![CDATA[x&lt;y]]>". The first "&lt;" lies before the
                    // CDATA and becomes "<". The inner "&lt;" is kept, because "]]>" exists. The
                    // "&gt;" pass then gives "<a><![CDATA[x&lt;y]]>".
                    if (index < indexCdata)
                    {
                        // "&lt;" and "&gt;" are both four characters long, which is why a fixed
                        // length of 4 is removed before inserting the single character.
                        document = document.Remove(index, 4);
                        document = document.Insert(index, verifierOpenTag ? "<" : ">");
                    }
                    else if (document.IndexOf("]]>", lastIndex, StringComparison.Ordinal) == -1)
                    {
                        // Reached when the entity is at or after the first CDATA start found. It
                        // is replaced only if no "]]>" appears from lastIndex on. Otherwise it is
                        // kept, and this also keeps entities that follow an already closed
                        // section.
                        document = document.Remove(index, 4);
                        document = document.Insert(index, verifierOpenTag ? "<" : ">");
                    }
                }
                else
                {
                    // When the document has no CDATA section at all, no entity is replaced and the
                    // "&gt;" pass is not run either, so the document is returned unchanged.
                    return document;
                }

                // The replacement shortens the text by three characters at index, so positions
                // after it shift; the next search starts just past the inserted character.
                lastIndex = index;
                // The next entity is searched from just past this one.
                index = document.IndexOf(verifierOpenTag ? "&lt;" : "&gt;", lastIndex == 0 ? 0 : lastIndex + 1, StringComparison.Ordinal);
            }

            if (verifierOpenTag)
            {
                // After the "&lt;" pass runs out of matches, a second pass starting from index 0
                // handles "&gt;".
                document = ConvertLtAndGtCharacters(document, false);
            }

            return document;
        }

        /// <summary>
        /// Extrai os valores do documento, mapeando com o caminho conforme a definição do layout xml.
        /// </summary>
        /// <param name="node">Nó filho que contem os dados a ser extraídos.</param>
        /// <param name="parentPath">Caminho do elemento pai.</param>
        private void ExtractValues(XmlNode node, List<ElementVO> elements, string parentPath = "")
        {
            // Walks the layout elements against one XML node. Each match writes to both
            // ExtratedValues and the element's CurrentValues.
            for (int i = 0; i < elements.Count; i++)
            {
                var current = elements[i];
                var children = (current as WithChildrenElementVO)?.Elements ?? (current as TagElementVO)?.Elements;
                var removeType = GetRemoveType(current);

                // Attributes are read from the current node itself; no child node is selected for
                // them.
                if (current.ElementType == ElementTypeEnum.Attribute)
                {
                    // An XmlDocument node and other non-element nodes have no Attributes
                    // collection. At the top level such attributes are skipped.
                    if (node.Attributes != null)
                    {
                        var attribute = node.Attributes[current.Name];
                        if (attribute != null)
                        {
                            var value = GetValue(removeType, attribute.Value);
                            // Attribute paths carry no [n] index, for example "Order[1]/id".
                            var fullPath = string.IsNullOrEmpty(parentPath) ? current.Name : $"{parentPath}/{current.Name}";
                            _parserContext.ExtratedValues.Add(fullPath, value);
                            current.CurrentValues.Add(new ElementXPathValueVO()
                            {
                                FullXPath = current.FullXPath,
                                XPath = fullPath,
                                Value = value
                            });
                        }
                    }
                }
                else if (current.ElementType == ElementTypeEnum.Group || current.ElementType == ElementTypeEnum.UnboundedGroup || current.ElementType == ElementTypeEnum.OptionalUnboundedGroup)
                {
                    // Groups never consume an XML node; children are matched against the same
                    // node. Only a plain Group adds a segment, so at the top level the path is
                    // "/G".
                    var path = current.ElementType == ElementTypeEnum.Group ? $"{parentPath}/{current.Name}" : parentPath;
                    ExtractValues(node, children, path);
                }
                else
                {
                    var groupTagCurrent = current as GroupTagElementVO;
                    if (groupTagCurrent != null)
                    {
                        // Reset before counting, so the count reflects only this node's matches.
                        groupTagCurrent.NumberOfOccurrences = 0;
                    }
                    // The element name is used as a relative XPath expression, evaluated from the
                    // current node.
                    var nodeList = node.SelectNodes(current.Name);
                    // Indexes start at 1 so that paths look like XPath positions.
                    int index = 1;
                    if (children == null || children.Count == 0)
                    {
                        foreach (XmlNode item in nodeList)
                        {
                            var fullPath = string.IsNullOrEmpty(parentPath) ? $"{current.Name}[{index}]" : $"{parentPath}/{current.Name}[{index}]";
                            // When a path already exists, index is not incremented. Every later
                            // node of the same name under this parent then maps to that path and
                            // is skipped too.
                            if (!_parserContext.ExtratedValues.ContainsKey(fullPath))
                            {
                                // A leaf's value is its InnerXml, trimmed according to the
                                // element's setting.
                                var value = GetValue(removeType, item.InnerXml);
                                _parserContext.ExtratedValues.Add(fullPath, value);
                                current.CurrentValues.Add(new ElementXPathValueVO()
                                {
                                    FullXPath = current.FullXPath,
                                    XPath = fullPath,
                                    Value = value
                                });
                                index++;
                            }
                        }
                    }
                    else
                    {
                        foreach (XmlNode item in nodeList)
                        {
                            var fullPath = string.IsNullOrEmpty(parentPath) ? $"{current.Name}[{index}]" : $"{parentPath}/{current.Name}[{index}]";
                            if (!_parserContext.ExtratedValues.ContainsKey(fullPath))
                            {
                                // Containers store their raw InnerXml, untrimmed, and only when
                                // the path is new.
                                _parserContext.ExtratedValues.Add(fullPath, item.InnerXml);
                            }
                            // Unlike the leaf branch, CurrentValues is appended even when the path
                            // already existed.
                            current.CurrentValues.Add(new ElementXPathValueVO()
                            {
                                FullXPath = current.FullXPath,
                                XPath = fullPath,
                                Value = item.InnerXml
                            });
                            // Recurses with the matched node as context and the indexed path as
                            // prefix. The children of the second Item under Order[1] are therefore
                            // found under "Order[1]/Item[2]".
                            ExtractValues(item, children, fullPath);
                            index++;
                            if (groupTagCurrent != null)
                            {
                                // NumberOfOccurrences counts the nodes handled so far; index
                                // already points at the next one, so after two nodes it holds 2.
                                groupTagCurrent.NumberOfOccurrences = index - 1;
                            }
                        }
                    }
                }
            }
        }

        private string GetValue(RemoveWhiteSpaceTypeEnum removeType, string value)
        {
            // Null and empty values are returned as they are.
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }
            // None, and any other value, leaves the text unchanged.
            switch (removeType)
            {
                case RemoveWhiteSpaceTypeEnum.All:
                    value = value?.Trim();
                    break;
                case RemoveWhiteSpaceTypeEnum.Start:
                    value = value?.TrimStart();
                    break;
                case RemoveWhiteSpaceTypeEnum.End:
                    value = value?.TrimEnd();
                    break;
            }
            return value;
        }

        private RemoveWhiteSpaceTypeEnum GetRemoveType(ElementVO current)
        {
            // Only attributes and tags carry a trimming setting; every other element type uses
            // None.
            var removeType = RemoveWhiteSpaceTypeEnum.None;
            switch (current.ElementType)
            {
                case ElementTypeEnum.Attribute:
                    removeType = (current as AttributeElementVO).RemoveWhiteSpaceType;
                    break;
                case ElementTypeEnum.Tag:
                    removeType = (current as TagElementVO).RemoveWhiteSpaceType;
                    break;
            }
            return removeType;
        }

        /// <summary>
        /// Verifica se o documento está vazio, quando o layout possui elementos
        /// </summary>
        /// <param name="document">Documento a ser verificado</param>
        /// <param name="xmlLayout">Layout Xml que será utilizado para verificação</param>
        /// <returns>True, se o documento está vazio e False, se o documento não está vazio</returns>
        private bool VerifyDocumentIsEmpty(string document, XmlLayoutVO xmlLayout)
        {
            // Whitespace-only text counts as empty only when the layout defines elements. For a
            // layout with no elements, the document goes on to parsing.
            return string.IsNullOrEmpty(document.Trim()) && (xmlLayout.Elements.Count > 0);
        }

        /// <summary>
        /// Verifica se o Layout Xml possui a validação da quantidade de caracteres
        /// </summary>
        /// <param name="xmlLayout">Layout que será utilizado para verificação</param>
        /// <returns>True se o Layout possui a validação, False se não possui</returns>
        private bool IsValidateLimitOfCaracters(XmlLayoutVO xmlLayout)
        {
            // A limit of zero or below turns the length check off.
            return (xmlLayout.LimitOfCaracters > 0);
        }

        /// <summary>
        /// Verifica se o documento possui mais caracteres que o limite de caracteres do Layout Xml
        /// </summary>
        /// <param name="document">Documento a ser verificado</param>
        /// <param name="xmlLayout">Layout que será utilizado para a verificação</param>
        /// <returns>True caso o documento possui mais caracteres que o limite de caracteres do Layout ou False caso não possui</returns>
        private bool DocumentHasMoreLimitOfCaracters(string document, XmlLayoutVO xmlLayout)
        {
            // The comparison is strict, so a document whose length equals the limit is rejected.
            return (document.Length < xmlLayout.LimitOfCaracters);
        }

        private bool IsXmlSchemaValidatorProcess(XmlLayoutVO xmlLayout)
        {
            // Any non-empty path selects the schema route, whatever the rest of the layout
            // defines.
            return (!string.IsNullOrEmpty(xmlLayout.XmlShemaValidatorPath));
        }

        private void ProcessByXmlSchemaValidator(XmlLayoutVO xmlLayout, string document)
        {
            _logManager.LogSchemaXmlParser(xmlLayout, xmlLayout.XmlShemaValidatorPath);
            // Receives the document exactly as passed in, together with the layout's EncodingName.
            var errors = _xmlSchemaValidator.ValidateXml(xmlLayout.XmlShemaValidatorPath, document, xmlLayout.EncodingName);
            // The status is Success only when the validator returned no messages.
            _parserContext.ProcessParserResult = errors.Count == 0 ? ProcessParserResultEnum.Success : ProcessParserResultEnum.Error;
            if (errors.Count > 0)
            {
                foreach (var error in errors)
                {
                    _parserContext.ResultMessage.WriteErrorMessage(validationKindError: ValidationKindErrorEnum.ContentError, message: error);
                }
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Called without arguments on each run, so the stored data types are kept while the
        /// context is rebuilt.
        /// </summary>
        private void ResetConfigurations(List<DataTypeVO> dataTypes = null)
        {
            _parserContext = null;
            // UnknownError is the default until a step sets Success or Error.
            _parserContext = new ParserContextVO
            {
                ProcessParserResult = ProcessParserResultEnum.UnknownError
            };
            
            if (dataTypes != null)
            {
                _dataTypes = dataTypes;
            }
        }

        #endregion

        /// <summary>
        /// Unlike ResetConfigurations, this accepts null, and the next run then passes null data
        /// types on.
        /// </summary>
        public void SetDataTypes(List<DataTypeVO> dataTypes)
        {
            _dataTypes = dataTypes;
        }

        public void Dispose()
        {
            // After Dispose, a later ExecuteParser still builds a new context, but it passes null
            // data types on unless SetDataTypes is called first.
            _dataTypes = null;
            _parserContext = null;
        }  
    }
}
