using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using ObvoNo.Map4Connect.Helper.General;
using ObvoNo.Map4Connect.Interface.Class;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Global;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Xml.Element;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Xml.Layout;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Context;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Others;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Parent;
using ObvoNo.Map4Connect.Logger.Service;
using ObvoNo.Map4Connect.Parser.Controller.Base;
using ObvoNo.Map4Connect.Parser.Controller.XmlParser;
using ObvoNo.Map4Connect.Util.Logger;

namespace ObvoNo.Map4Connect.Parser.Service
{
    /// <summary>
    /// Parses an XML document against an XmlLayoutVO by consuming text from the front of
    /// CurrentDocument, while an XmlHelper built from the same text answers XPath lookups when the
    /// text parses as XML. All run state lives in instance fields that are reset per call, so one
    /// instance serves one call at a time.
    /// </summary>
    public class XmlParserFactory : GlobalParserFactory, ObvoNo.Map4Connect.Interface.Interface.IParser, IDisposable
    {
        #region Atributos

        /// <summary>
        /// Contexto do parser
        /// </summary>
        private ParserContextVO _parserContext;

        /// <summary>
        /// Nome do layout sendo processado
        /// </summary>
        private const string LayoutTypeName = "Xml";

        /// <summary>
        /// Responsável pela validação de documento Xml inválidos
        /// </summary>
        private XmlHelper _xmlHelper;

        /// <summary>
        /// Atributo responsável pelo log de LogDefault/ExceptionLogDefault
        /// </summary>
        private readonly LogManager _logManager;

        /// <summary>
        /// Responsável pela validação de tags com valor e seu tipo como static e sequence
        /// </summary>
        private ValuedTagsValidatorHelper _valuedTagsValidatorHelper;

        /// <summary>
        /// Responsável pela validação caso as listas de dados Min/Max e Exp. Regular tenha sido informados 
        /// e o valor atual esteja fazendo o De/Para
        /// </summary>
        private List<DataTypeVO> _dataTypes;

        /// <summary>
        /// Responsável pela validação do Document com XmlSchemaValidator
        /// </summary>
        private XmlSchemaValidator _xmlSchemaValidator;

        /// <summary>
        /// Copied from the layout on every run. It enables the "not in the correct sequence" errors
        /// for group tags.
        /// </summary>
        private bool _makeErrorBySequence;

        #endregion

        #region Construtor

        /// <summary>
        /// Construtor da classe
        /// </summary>
        public XmlParserFactory(List<DataTypeVO> dataTypes)
        {
            // Must be created before ResetConfigurations, which binds the helper to the new
            // context.
            _valuedTagsValidatorHelper = InstanceFactory.Instance.GetInstance<ValuedTagsValidatorHelper>();
            _xmlSchemaValidator = new XmlSchemaValidator();
            ResetConfigurations(dataTypes);

            //Configura LogManager
            var logFactory = InstanceFactory.Instance.GetInstance<LogFactory>("LogDefault", "LogError", FileHelper.GetCurrentAssemblyDirectory("logger.xml"));

            // The log configuration is read from logger.xml in the assembly directory.
            _logManager = InstanceFactory.Instance.GetInstance<LogManager>(logFactory);
        }

        /// <summary>
        /// Custom construtor 2 params
        /// 
        /// Usado quando executar este parser através de outro parser
        /// e desta forma pode manipular os logs por aplicação
        /// </summary>
        public XmlParserFactory(List<DataTypeVO> dataTypes, LogManager logManager)
        {
            _valuedTagsValidatorHelper = InstanceFactory.Instance.GetInstance<ValuedTagsValidatorHelper>();
            _xmlSchemaValidator = new XmlSchemaValidator();

            ResetConfigurations(dataTypes);
            // The caller's LogManager is used so that logs from a nested parser go to the caller's
            // log.
            _logManager = logManager;
        }

        /// <summary>
        /// Dispose objetos criados internamente no parser
        /// </summary>
        public void Dispose()
        {
            // Releases the references only. The instance is not usable after this.
            _parserContext = null;
            _xmlHelper = null;
            _valuedTagsValidatorHelper = null;
            _xmlSchemaValidator = null;
        }

        #endregion

        #region Métodos
        //executa o parser do layout recebido
        public ParserContextVO ExecuteParser(LayoutVO currentLayout, string document)
        {
            try
            {
                // An unlicensed run returns null instead of a context, so callers must handle
                // null.
                if (!LicenseController.Instance.VerifyIsLicensed())
                {
                    return null;
                }
                // Every run starts from a fresh context, so results from an earlier call on this
                // instance are not mixed in.
                ResetConfigurations();
                var xmlLayout = currentLayout as XmlLayoutVO;

                if (xmlLayout != null)
                {
                    // Read before any parsing, since out-of-order handling depends on it.
                    _makeErrorBySequence = xmlLayout.MakeErrorBySequence;

                    //Verifica se o documento possui conteúdo caso tenha elementos configurados para serem processados
                    if (VerifyDocumentIsEmpty(document, xmlLayout))
                    {
                        _parserContext.ResultMessage.WriteErrorMessage(ValidationKindErrorEnum.Layout, "O documento enviado para processamento está vazio e não será processado");
                    }
                    else if (IsValidateLimitOfCaracters(xmlLayout))
                    {
                        if (DocumentHasMoreLimitOfCaracters(document, xmlLayout))
                        {
                            // When a limit is configured, documents at or above it are rejected
                            // without parsing.
                            ParserXmlLayout(xmlLayout, document);
                        }
                        else
                        {
                            _parserContext.ResultMessage.WriteErrorMessage(ValidationKindErrorEnum.Layout,
                                    "O documento possui: '{0}' caracters e é maior que: '{1}', configurado para o Layout '{2}' com guid: '{3}' e nome '{4}'",
                                    document.Length, xmlLayout.LimitOfCaracters, LayoutTypeName,
                                    xmlLayout.LayoutGuid, xmlLayout.Name);

                            _logManager.LogLayoutDocumentExcededLimitOfCaracters(currentLayout, LayoutTypeName, document);
                        }
                    }
                    else
                    {
                        ParserXmlLayout(xmlLayout, document);
                    }
                }
                else
                {
                    _parserContext.ResultMessage.WriteErrorMessage(ValidationKindErrorEnum.LayoutType, "O layout não é do tipo Xml e não será processado");

                    _logManager.LogLayoutNoTypeParser(currentLayout, LayoutTypeName);
                }

                SetAndValidateResultOfProcess(currentLayout);
            }
            catch (Exception e)
            {
                _parserContext.ResultMessage.WriteErrorMessage(ValidationKindErrorEnum.Layout, "Ocorreu um erro durante o processamento do parser xml. Mensagem: '{0}'", e.Message);

                _logManager.LogExceptionParser(currentLayout, LayoutTypeName, e);
            }

            return _parserContext;
        }

        /// <summary>
        /// Processa o Document considerando caracteres considerados inválidos no Xml
        /// </summary>
        /// <param name="xmlLayout">Layout contendo a configuração configurada</param>
        /// <param name="parserContext">Resultado do processamento do Parser</param>
        public void ExecutarInvalidDocumentParser(XmlLayoutVO xmlLayout, ParserContextVO parserContext)
        {
            _parserContext = parserContext;
            // A context passed in from outside is marked invalid exactly when no XmlHelper was
            // built.
            _parserContext.ContainsInvalidDocument = _xmlHelper == null;
            // Carriage-return/line-feed pairs and tabs are removed so indexes match the text the
            // elements consume.
            _parserContext.ReceivedDocument = _parserContext.ReceivedDocument.Replace("\r\n", "").Replace("\t", "");

            // setError = false is passed but not forwarded, so declaration errors can still be
            // written here.
            ValidateDeclarationXml(xmlLayout, _parserContext.ReceivedDocument, false);

            // Elements run in ascending Sequence; the document is consumed in this order.
            var elementVos = xmlLayout.Elements.OrderBy(element => element.Sequence).ToList();

            ExecuteParserXml(_parserContext.ReceivedDocument, elementVos);

            SetAndValidateResultOfProcess(xmlLayout);
        }

        /// <summary>
        /// Inicia o processamento para um layout do tipo Xml
        /// </summary>
        /// <param name="xmlLayout">Layout do tipo Xml</param>
        /// <param name="document">Documento enviado para ser realizado o parser</param>
        private void ParserXmlLayout(XmlLayoutVO xmlLayout, string document)
        {
            _logManager.LogInitializingParser(xmlLayout, LayoutTypeName, document);

            //Carrega os dados do Document
            document = LoadAndManipulateInputDocument(xmlLayout, document);
            // Values from a previous run of the same layout objects are cleared before new ones
            // are added.
            ClearCurrentValuesProperties(xmlLayout.Elements);

            //Inicia a verificação, pode caracterizar um documento totalmente inválido
            InicializeXmlHelper(xmlLayout, document);
            // When the document cannot be parsed as XML, the text-only path ProcessByInvalidXml is
            // used from here on.
            _parserContext.ContainsInvalidDocument = _xmlHelper == null;

            // A configured XSD path replaces element-by-element validation completely.
            if (IsXmlSchemaValidatorProcess(xmlLayout))
            {
                ProcessByXmlSchemaValidator(xmlLayout, document);
            }
            else
            {
                ProcessByXmlElements(xmlLayout, document);
            }

            _logManager.LogEndingParser(xmlLayout, LayoutTypeName);
        }

        /// <summary>
        /// Carrega e manipula o document conforme é configurado o Layout
        /// </summary>
        /// <param name="xmlLayout">Layout do tipo Xml</param>
        /// <param name="document">Documento para ser realizado o parser</param>
        /// <returns>Document com os comentários removidos</returns>
        private string LoadAndManipulateInputDocument(XmlLayoutVO xmlLayout, string document)
        {
            // Comments are removed first, so their text cannot match tag searches.
            document = XmlHelper.RemoveComments(document);

            // The stored ReceivedDocument is the comment-free text, taken before any other
            // rewriting.
            _parserContext.ReceivedDocument = document;

            //faz o replace de caracteres &lt; e &gt; quando fora de uma tag CDATA
            document = ConvertLtAndGtCharacters(document);

            _parserContext.IgnoreAttributesNamespaces = xmlLayout.IgnoreAttributesNamespaces;

            //trata a flag para ignorar attributos Namespace configurado
            document = XmlHelper.AttributeNamespacesRemover(_parserContext.IgnoreAttributesNamespaces, document);

            //faz o replace de caracteres &lt; e &gt; quando fora de uma tag CDATA
            document = ConvertLtAndGtCharacters(document);

            // OriginalDocument is kept to locate the invalid content reported later.
            _parserContext.OriginalDocument = document;

            return document;
        }

        /// <summary>
        /// Replaces "&amp;lt;" with "&lt;" and then "&amp;gt;" with "&gt;" in a loop. The first
        /// pass calls itself with verifierOpenTag = false once no "&amp;lt;" is left, so the
        /// "&amp;gt;" pass always runs after the "&amp;lt;" pass. Each replacement removes four
        /// characters and inserts one, so "a&amp;lt;b" becomes "a&lt;b" and every later index moves
        /// left by three.
        /// </summary>
        private string ConvertLtAndGtCharacters(string document, bool verifierOpenTag = true, int lastIndex = 0)
        {
            // After a replacement the search restarts one character past the last match. Starting
            // at lastIndex itself would find the character that was just written instead.
            var indexOf = document.IndexOf(verifierOpenTag ? "&lt;" : "&gt;",
                lastIndex == 0 ? 0 : lastIndex + 1, StringComparison.Ordinal);

            while (indexOf > -1)
            {
                //verifica se o conteúdo está dentro da tag CDATA
                var indexOfCData = document.IndexOf("<![CDATA[", lastIndex, StringComparison.Ordinal);
                if (indexOfCData > -1)
                {
                    // An entity that comes before the next CDATA opener is outside any CDATA
                    // section and is converted. Entities after the opener keep their escaped form
                    // so the CDATA content stays as received.
                    if (indexOf < indexOfCData)
                    {
                        document = document.Remove(indexOf, 4);
                        document = document.Insert(indexOf, verifierOpenTag ? "<" : ">");
                    }
                    else
                    {
                        // When no "]]>" follows, the CDATA section is never closed and the entity
                        // is converted as if it were outside.
                        if (document.IndexOf("]]>", lastIndex, StringComparison.Ordinal) == -1)
                        {
                            document = document.Remove(indexOf, 4);
                            document = document.Insert(indexOf, verifierOpenTag ? "<" : ">");
                        }
                    }
                }
                else
                {
                    // When no CDATA opener follows, the document is returned unchanged at this
                    // point, and this call does not continue to the "&gt;" pass.
                    return document;
                }

                lastIndex = indexOf;

                indexOf = document.IndexOf(verifierOpenTag ? "&lt;" : "&gt;",
                    lastIndex == 0 ? 0 : lastIndex + 1, StringComparison.Ordinal);
            }

            if (verifierOpenTag)
            {
                // Starts the "&gt;" pass from the beginning of the document, with lastIndex reset
                // to zero.
                document = ConvertLtAndGtCharacters(document, false);
            }

            return document;
        }

        /// <summary>
        /// Inicializa o helper caso o document seja possível de ser formatado para XML
        /// </summary>
        /// <param name="xmlLayout">Layout do tipo Xml</param>
        /// <param name="document">Documento para se configurar o XmlHelper</param>
        private void InicializeXmlHelper(XmlLayoutVO xmlLayout, string document)
        {
            try
            {
                // The helper is built from ReceivedDocument and not from the rewritten document
                // argument.
                document = ConvertLtAndGtCharacters(_parserContext.ReceivedDocument);

                var removedAttributesNamespacesOfDocument = XmlHelper.RemoveAttributesNamespacesOfDocument(document,
                    xmlLayout.IgnoreAttributesNamespaces == IgnoreAttributesNamespacesEnum.AllAttributesNamespace);

                // A null result means the text could not be loaded as XML; the text itself is
                // kept.
                if (removedAttributesNamespacesOfDocument != null)
                {
                    document = removedAttributesNamespacesOfDocument.ToString();
                }
                else
                {
                    _logManager.LogInvalidDocumentContentParser(xmlLayout);
                }

                // An empty "<?xml?>" left after namespace removal is dropped so that XmlHelper can
                // load the text.
                document = document.Replace("<?xml?>", string.Empty);
                document = ConvertLtAndGtCharacters(document);

                // Cleared first so that a failing constructor leaves _xmlHelper null, which marks
                // the document as invalid XML.
                _xmlHelper = null;
                _xmlHelper = new XmlHelper(document);

                _logManager.LogValidDocumentContentParser(xmlLayout);
            }
            catch (Exception)
            {
                _logManager.LogInvalidDocumentContentParser(xmlLayout);
            }
        }

        /// <summary>
        /// Processa a validação por XSD do Document enviado
        /// </summary>
        /// <param name="xmlLayout">Layout do tipo Xml</param>
        /// <param name="document">Documento enviado</param>
        private void ProcessByXmlSchemaValidator(XmlLayoutVO xmlLayout, string document)
        {
            _logManager.LogSchemaXmlParser(xmlLayout, xmlLayout.XmlShemaValidatorPath);

            // Each schema error is written as a separate Layout message.
            var errors = _xmlSchemaValidator.ValidateXml(xmlLayout.XmlShemaValidatorPath, document, xmlLayout.EncodingName);
            _parserContext.ProcessParserResult = errors.Count == 0 ? ProcessParserResultEnum.Success : ProcessParserResultEnum.Error;

            if (errors.Count > 0)
            {
                foreach (var error in errors)
                {
                    //Grava a mensagem de erro
                    _parserContext.ResultMessage.WriteErrorMessage(ValidationKindErrorEnum.Layout, error);
                }
            }
        }

        /// <summary>
        /// Processa a validação do Document é feito pela listagem de elementos do layout
        /// </summary>
        /// <param name="xmlLayout">Layout do tipo Xml</param>
        /// <param name="document">Documento enviado</param>
        private void ProcessByXmlElements(XmlLayoutVO xmlLayout, string document)
        {
            var elementVos = xmlLayout.Elements.OrderBy(element => element.Sequence).ToList();

            // Line breaks and tabs are removed so text searches see tags next to each other.
            document = document.Replace("\r\n", "").Replace("\t", "");

            if (ValidateDeclarationXml(xmlLayout, document))
            {
                // Parsing starts from CurrentDocument, which the declaration check has set with
                // the declaration removed.
                ExecuteParserXml(_parserContext.CurrentDocument, elementVos);
            }
        }

        /// <summary>
        /// Valida se o documento enviado contém uma declaração Xml
        /// esperado, de acordo com o tipo da declaração configurada
        /// </summary>
        /// <param name="xmlLayout">Layout do tipo Xml</param>
        /// <param name="document">Documento enviado</param>
        /// <param name="setError">Flag que indica se deve setar o erro caso o valor do 
        /// document enviado é diferente do configurado no layout</param>
        /// <returns></returns>
        private bool ValidateDeclarationXml(XmlLayoutVO xmlLayout, string document, bool setError = true)
        {
            var isValidDeclarationXml = false;
            switch (xmlLayout.DeclarationXmlType)
            {
                case DeclarationXmlTypeEnum.RequiredDeclarationXml:
                    isValidDeclarationXml = ExecuteParserXmlIsRequiredDeclarationXml(document);
                    break;
                case DeclarationXmlTypeEnum.NotRequiredDeclarationXml:
                    isValidDeclarationXml = ExecuteParserXmlIsNotRequiredDeclarationXml(document);
                    break;
                case DeclarationXmlTypeEnum.WithoutDeclarationXml:
                    isValidDeclarationXml = ExecuteParserXmlWithoutDeclarationXml(document);
                    break;
                default:
                    _parserContext.ResultMessage.WriteErrorMessage(ValidationKindErrorEnum.Layout,
                        "O tipo de declaração informado não é válido");
                    break;
            }

            return isValidDeclarationXml;
        }

        /// <summary>
        /// Processa o document quando é obrigatório existir 
        /// uma declaração Xml
        /// </summary>
        /// <param name="document">Documento enviado para o processamento</param>
        /// <param name="setError">Indica a necessidade de setar mensagem de erro</param>
        /// <returns>False, caso o documento não possua uma declaração Xml caso
        /// o setError for igaul a True, setará a mensagem de erro</returns>
        private bool ExecuteParserXmlIsRequiredDeclarationXml(string document, bool setError = true)
        {
            // Leading whitespace is allowed before a required declaration.
            if (document.TrimStart().StartsWith("<?xml",
                StringComparison.Ordinal))
            {
                document = RemoveInitialDeclarationXml(document);
                _parserContext.CurrentDocument = document;

                return true;
            }

            if (setError)
            {
                _parserContext.ResultMessage.WriteErrorMessage(ValidationKindErrorEnum.Layout,
                    "O layout está configurado para possuir declaração Xml");

                return false;
            }

            // Not reached with the defaults used by the callers, since setError is always true
            // here.
            return true;
        }

        /// <summary>
        /// Processa o document caso não seja obrigatório haver uma
        /// delcaração Xml
        /// </summary>
        /// <param name="document">Documento enviado para o processamento</param>
        /// <returns>True, sempre será true, pois independete de ter ou não a declaração Xml,
        /// o parser processsará o documento</returns>
        private bool ExecuteParserXmlIsNotRequiredDeclarationXml(string document)
        {
            //Caso possua a declaração Xml, a mesma é removida
            if (document.TrimStart().StartsWith("<?xml",
                StringComparison.Ordinal))
            {
                document = RemoveInitialDeclarationXml(document);
            }

            // With an optional declaration, the text is always accepted.
            _parserContext.CurrentDocument = document;

            return true;
        }

        /// <summary>
        /// Valida se o document enviado para o processamento não possue
        /// uma declaração Xml
        /// </summary>
        /// <param name="document">Documento enviado</param>
        /// <param name="setError">Indica a necessidade de setar mensagem de erro</param>
        /// <returns>True, caso o document enviado não possuir a declaração Xml,
        /// False, caso o setError for igual a True, setará a mensagem de erro</returns>
        private bool ExecuteParserXmlWithoutDeclarationXml(string document, bool setError = true)
        {
            // Not trimmed: a declaration after leading whitespace is not detected here.
            if (!document.StartsWith("<?xml",
                StringComparison.Ordinal))
            {
                _parserContext.CurrentDocument = document;

                return true;
            }

            if (setError)
            {
                _parserContext.ResultMessage.WriteErrorMessage(ValidationKindErrorEnum.Layout,
                    "O layout está configurado para não possuir declaração Xml");

                return false;
            }

            return true;
        }

        /// <summary>
        /// Remove da exit configurada o conteúdo que contém informações
        /// sobre a versão do Xml e o encoding utilizado
        /// </summary>
        /// <param name="document">Documento final</param>
        /// <returns>Document enviado</returns>
        private string RemoveInitialDeclarationXml(string document)
        {
            var posicaoInicio = document.IndexOf("<?xml",
                StringComparison.Ordinal);

            if (posicaoInicio > -1)
            {
                // "?>" is searched from the start of the document, not from posicaoInicio. The
                // check against posFinalTagAbertura makes sure the match belongs to this
                // declaration.
                var posicaoFormTag = document.IndexOf("?>",
                StringComparison.Ordinal);

                if (posicaoFormTag > -1)
                {
                    // The declaration is removed only when its "?>" comes before the first ">"
                    // after "<?xml". Otherwise the "?>" found belongs to something later in the
                    // document. Example: for "<?xml version=\"1.0\"?><a/>", "<?xml" is at 0, "?>"
                    // at 19 and the first ">" at 20, so 0 + 19 + 2 = 21 characters are removed and
                    // "<a/>" remains.
                    var posFinalTagAbertura = document.IndexOf(">", posicaoInicio + 1, StringComparison.Ordinal);
                    if (posicaoFormTag < posFinalTagAbertura)
                        document = document.Remove(posicaoInicio, (posicaoFormTag - posicaoInicio) + "?>".Length);
                }
            }

            return document;
        }

        /// <summary>
        /// Executa o Parser do Xml, após o documento ter sido
        /// formatado e ser válido (se configurado o IgnoreAttributeNamespace)
        /// 
        /// A execução do parser é feito de forma recursiva devido ter
        /// sub-elementos configurados no layout
        /// </summary>
        /// <param name="document">Documento enviado para processamento</param>
        /// <param name="elements">Elementos encontrados no documento</param>
        /// <returns></returns>
        private void ExecuteParserXml(string document, IEnumerable<ElementVO> elements)
        {
            // The parent's XPath and group name are restored before each sibling, so one sibling's
            // changes to the path do not leak into the next.
            var originalParentIsRequired = _parserContext.ParentIsRequired;
            var currentParentXPath = _parserContext.CurrentXPathElement;
            var currentParentNode = _parserContext.LastParentGroupTagName;

            foreach (var elementVo in elements)
            {
                var currentElementVoIsRequired = elementVo.IsRequired;

                // Invalid content stops all further siblings.
                if (_parserContext.ContainsInvalidContent) return;

                document = UpdateContentFromCurrentDocument(document);

                _parserContext.CurrentXPathElement = currentParentXPath;
                _parserContext.LastParentGroupTagName = currentParentNode;

                switch (elementVo.ElementType)
                {
                    case ElementTypeEnum.Atributo:
                        {
                            ProcessAttributeElement(document, elementVo);
                        }
                        break;
                    //Choice
                    case ElementTypeEnum.Escolha:
                        {
                            ProcessChoiceElement(document, elementVo);
                        }
                        break;
                    //Grupo Tag
                    case ElementTypeEnum.Grupo:
                        {
                            // A copy of the sibling list is passed, and VerifyIndexToRemove reads
                            // it to find later group tags.
                            ProcessGroupTagElement(document, elementVo, new List<ElementVO>(elements));
                            // Group processing sets ParentIsRequired for its children; it is reset
                            // for the next sibling.
                            _parserContext.ParentIsRequired = originalParentIsRequired; //restaura o valor configurado
                        }
                        break;
                    //Grupo Sem Ordem
                    case ElementTypeEnum.GrupoSemOrdem:
                        {
                            ProcessGroupWithoutOrderElement(document, elementVo);
                        }
                        break;
                    //Sequence
                    case ElementTypeEnum.Sequencia:
                        {
                            ProcessSequenceElement(document, elementVo);
                        }
                        break;
                    //Tag
                    case ElementTypeEnum.Tag:
                        {
                            ProcessTagElement(document, elementVo, new List<ElementVO>(elements));
                        }
                        break;
                    default:
                        _parserContext.ResultMessage.WriteErrorMessage(ValidationKindErrorEnum.Layout, "O tipo de elemento informado não existe");
                        break;
                }

                // Child processing can clear IsRequired, so the configured value is restored after
                // each element.
                elementVo.IsRequired = currentElementVoIsRequired;
            }
        }

        /// <summary>
        /// Processa e valida o Attributo informado no layout
        /// </summary>
        /// <param name="document">Documento enviado para processamento</param>
        /// <param name="element">Atributo configurado</param>
        /// <param name="isProcessInOrder">Flag que indica se o document deve ser processado na ordem ou não</param>
        /// <returns></returns>
        private bool ProcessAttributeElement(string document, ElementVO element,
            bool isProcessInOrder = true)
        {
            // Attributes are skipped while InStartingOfMapping is set; it is cleared when the
            // first group tag runs.
            if (_parserContext.InStartingOfMapping) return true;

            var isToProcessAttribute = VerifyIsToProcessAttribute(element);
            ((AttributeElementVO)element).ParentWithChildrenElement = _parserContext.ParentTagElement ?? _parserContext.CurrentWithChildrenElement;

            if (isToProcessAttribute)
            {
                UpdateAttributeCurrentXPath(element);

                //Extract a value from the element
                var extractorValue = GetAttributeValue(document, element, isProcessInOrder);
                if (extractorValue == null)
                {
                    // The attribute name is removed from the XPath again so the path stays at the
                    // parent.
                    AdjustAttributeXPath(element);
                    return false;
                }
                //Data Validation Process
                ProcessAndValidateAttributeValue(element, extractorValue);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Verifica se é preciso realizar o processamento do atributo
        /// </summary>
        /// <param name="element">Elemento a ser processado</param>
        /// <returns></returns>
        private bool VerifyIsToProcessAttribute(ElementVO element)
        {
            bool isToProcessAttribute = true;

            switch (_parserContext.IgnoreAttributesNamespaces)
            {
                case IgnoreAttributesNamespacesEnum.AllAttributesNamespace:
                    isToProcessAttribute = false;
                    break;
                case IgnoreAttributesNamespacesEnum.OnlyDefaultAttributesNamespace:
                    // Only names starting with xmlns or xsi are skipped in this mode; every
                    // attribute is skipped in the all-namespaces mode.
                    if (element.Name.StartsWith("xmlns", StringComparison.Ordinal)
                        || element.Name.StartsWith("xsi", StringComparison.Ordinal))
                    {
                        isToProcessAttribute = false;
                    }
                    break;
            }

            return isToProcessAttribute;
        }

        private void UpdateAttributeCurrentXPath(ElementVO element)
        {
            if (string.IsNullOrEmpty(_parserContext.CurrentXPathElement))
            {
                // At the root the path is just the attribute name, with no leading "/".
                _parserContext.CurrentXPathElement += element.Name;
            }
            else
            {
                _parserContext.CurrentXPathElement += "/" + element.Name;
            }
        }

        /// <summary>
        /// Processa a extração do valor do Element filho para o processamento do Attribute
        /// 
        /// 
        /// Caso o exatrator não encontre e Element com valor condizente como atributo acima
        /// o mesmo setará uma mensagem de erro. Caso o Attribute não foi configurado para ser obrigatório,
        /// o extrator desta forma não valida caso o atributo não seja encontrado
        /// </summary>
        /// <param name="document">Documento para verificar a existência do valor do atributo</param>
        /// <param name="element">Elemento (Atributo configurado) para ser processado</param>
        /// <param name="isProcessInOrder">Flag que indica se o atributo pode ser processado fora da ordem sequencial do documento</param>
        /// <returns></returns>
        private string GetAttributeValue(string document, ElementVO element, bool isProcessInOrder = true)
        {
            //Verifica a existência de espaço de brancos extras no template
            document = RemoveSpacesBetweenAttributes(document);

            // Only double-quoted values are matched. Example: name "id" is searched as "id=\"".
            var initialTagToFind = element.Name + "=\"";

            // Out of order, the attribute may be anywhere in the remaining text; in order, it must
            // come first.
            if (document.TrimStart().StartsWith(initialTagToFind, StringComparison.Ordinal) && isProcessInOrder || !isProcessInOrder)
            {
                var indexBeginExit = document.IndexOf(initialTagToFind, StringComparison.Ordinal);

                //Verifica se o valor encontrado está dentro de uma tag CDATA
                indexBeginExit = VerifyValueStayInCData(document, indexBeginExit);

                if (indexBeginExit != -1)
                {
                    indexBeginExit = indexBeginExit + initialTagToFind.Length;

                    int nextMark = document.IndexOf("\"", indexBeginExit, StringComparison.Ordinal);
                    int nextClosingTag = document.IndexOf(">", indexBeginExit, StringComparison.Ordinal);
                    int nextOpeningTag = document.IndexOf("<", indexBeginExit, StringComparison.Ordinal);
                    // The value is accepted when its closing quote comes before the tag's ">", or
                    // when another tag opens before that ">".
                    var isNextCharOpeningTag = nextOpeningTag < nextClosingTag;

                    if (nextMark != -1 && (nextClosingTag > nextMark || isNextCharOpeningTag)
                        || nextOpeningTag == -1 && nextClosingTag == -1)
                    {
                        //extrai a exit do valor do atributo
                        var extractedValue = document.Substring(indexBeginExit, nextMark - indexBeginExit);

                        //faz a exclusão da finalização do atributo procurado
                        var lastOpenMarkTagClose = nextMark + "\"".Length;

                        //procura a finalização do próximo atributo, uma vez que não sabemos se a ordem de processamento terá esquecer os atributos nos "sombrinhas"
                        nextClosingTag = document.IndexOf(">", lastOpenMarkTagClose, StringComparison.Ordinal);
                        var nextMarkAfterValue = document.IndexOf("\"", lastOpenMarkTagClose, StringComparison.Ordinal);

                        if (!string.IsNullOrEmpty(document))
                        {
                            if (IsNextCharIsCloseAttribute(nextClosingTag, nextMarkAfterValue))
                            {
                                // The start index is moved back to the attribute name to decide
                                // how much text to remove.
                                indexBeginExit = indexBeginExit - initialTagToFind.Length;
                                if (indexBeginExit == 0)
                                {
                                    var indexNextTag = document.IndexOf("<", StringComparison.Ordinal);

                                    if (indexNextTag > nextClosingTag)
                                    {
                                        // The last attribute of the tag: everything up to and
                                        // including ">" is removed.
                                        _parserContext.CurrentDocument = document.Remove(0, nextClosingTag + 1);
                                    }
                                    else if (indexNextTag > -1)
                                    {
                                        if (isNextCharOpeningTag)
                                        {
                                            _parserContext.CurrentDocument = document.Remove(0, indexNextTag);
                                        }
                                        else
                                        {
                                            _parserContext.CurrentDocument = document.Remove(0, indexNextTag - 1);
                                        }
                                    }
                                    else
                                    {
                                        var currentDocumentTrim = _parserContext.CurrentDocument.TrimStart().TrimEnd();

                                        if (currentDocumentTrim.Length > nextClosingTag + 1)
                                        {
                                            if (nextClosingTag > -1)
                                            {
                                                _parserContext.CurrentDocument = document.Remove(0, nextClosingTag + 1);
                                            }
                                            else if (nextMark > -1)
                                            {
                                                _parserContext.CurrentDocument = document.Remove(0, nextMark + 1);
                                            }
                                            else
                                            {
                                                if (currentDocumentTrim.IndexOf(" ", StringComparison.Ordinal) == -1)
                                                {
                                                    _parserContext.CurrentDocument = string.Empty;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            _parserContext.CurrentDocument = string.Empty;
                                        }
                                    }
                                }
                                else
                                {
                                    // An attribute later in the text: only the text from its name
                                    // to the next "<" is removed. When no "<" follows, as in a tag
                                    // with a plain text value, only name="value" is removed.
                                    _parserContext.CurrentDocument =
                                        document.Remove(indexBeginExit, (nextOpeningTag > -1 ? nextOpeningTag : nextMark + 1) - indexBeginExit);
                                }
                            }
                            else
                            {
                                // An attribute followed by more attributes: exactly name="value"
                                // is removed. Example: "id=\"7\"" gives 1 + 1 + 3 + ... that is
                                // nextMark - begin + 1 + name length characters.
                                var countChars = nextMark - indexBeginExit + "\"".Length + initialTagToFind.Length;
                                _parserContext.CurrentDocument =
                                    document.Remove(indexBeginExit - initialTagToFind.Length, countChars);
                            }
                        }

                        return extractedValue;
                    }
                }
            }
            else if (_parserContext.CurrentDocument.TrimStart().StartsWith(">", StringComparison.Ordinal))
            {
                _parserContext.CurrentDocument = _parserContext.CurrentDocument.TrimStart().Remove(0, 1);
            }

            // xmlns and xsi attributes are never reported as missing, whatever the case of their
            // names.
            if (element.IsRequired && !element.Name.ToUpper().StartsWith("XMLNS", StringComparison.Ordinal)
                && !element.Name.ToUpper().StartsWith("XSI", StringComparison.Ordinal))
            {
                _parserContext.ResultMessage.WriteErrorMessage(ValidationKindErrorEnum.Layout, "O atributo: '{0}' não foi informado e é requerido",
                    string.IsNullOrEmpty(_parserContext.CurrentXPathElement) ? element.Name : _parserContext.CurrentXPathElement);
            }

            return null;
        }

        /// <summary>
        /// Remove espacso entre as tags e suas tags atributos
        /// que estão incorretamente feitos
        /// </summary>
        /// <param name="document">Documento</param>
        /// <returns></returns>
        private string RemoveSpacesBetweenAttributes(string document)
        {
            document = document.TrimStart();

            var indexOpenTag = document.IndexOf("<", StringComparison.Ordinal);

            if (indexOpenTag > 0)
            {
                int initialMarkIndex = 0, nexMarkIndex = 0;
                var firstChunk = document.Substring(0, indexOpenTag);
                string firstChunkReplace = firstChunk;

                while (initialMarkIndex > -1)
                {
                    //verifica se deve tratar as aspas de finalização do atributo
                    nexMarkIndex = firstChunkReplace.IndexOf("\"",
                        nexMarkIndex + 1, StringComparison.Ordinal);

                    if (nexMarkIndex > -1)
                    {
                        var chunkTextMarks = firstChunkReplace.Substring(initialMarkIndex,
                            nexMarkIndex - initialMarkIndex);

                        var chunkReplaceMarks = chunkTextMarks.Replace(" ", string.Empty);

                        firstChunkReplace = firstChunkReplace.Replace(chunkTextMarks, chunkReplaceMarks);

                        //realiza a busca da próxima finalização de atributo
                        var newNextDelimiterIndex = firstChunkReplace.LastIndexOf(chunkReplaceMarks, StringComparison.Ordinal)
                            + chunkReplaceMarks.Length;

                        nexMarkIndex = firstChunkReplace.IndexOf("\"",
                            newNextDelimiterIndex + 1, StringComparison.Ordinal);
                    }

                    initialMarkIndex = nexMarkIndex;
                }

                document = document.Replace(firstChunk, firstChunkReplace);
            }

            return document;
        }

        /// <summary>
        /// Verifica se o próximo caracter encerra o atributo
        /// </summary>
        /// <param name="nextClosingTag">Próxima tag de finalização</param>
        /// <param name="nextMark">Próximo mark</param>
        /// <returns></returns>
        private bool IsNextCharIsCloseAttribute(int nextClosingTag, int nextMark)
        {
            return (nextClosingTag < nextMark) || (nextMark == -1);
        }

        /// <summary>
        /// Processa a extração e validação do valor encontrado na tag do Xml de parâmetro
        /// </summary>
        /// <param name="elementVo">ElementVO (Attributo) a ser extraído o valor</param>
        /// <param name="valueAttribute">Valor do atributo do document</param>
        private void ProcessAndValidateAttributeValue(ElementVO elementVo, string valueAttribute)
        {
            var attributeValueElement = (AttributeElementVO)elementVo;

            //Adiciona o valor do Atributo na collection
            attributeValueElement.CurrentValues.Add(new ElementXPathValueVO()
            {
                FullXPath = elementVo.FullXPath,
                XPath = _parserContext.CurrentXPathElement,
                Value = valueAttribute,
            });

            // Only the first value per path is kept in ExtratedValues.
            if (!_parserContext.ExtratedValues.ContainsKey(_parserContext.CurrentXPathElement))
            {
                _parserContext.ExtratedValues.Add(_parserContext.CurrentXPathElement, valueAttribute);
            }

            //Validação sequencial caso informado no layout
            if (attributeValueElement.IsSequential)
            {
                _valuedTagsValidatorHelper.VerifySequencialValue(attributeValueElement, valueAttribute,
                    _parserContext.CurrentXPathElement);
            }
            //Validação de estática caso informado no layout
            else if (attributeValueElement.IsStaticValue)
            {
                _valuedTagsValidatorHelper.VerifyStaticValue(attributeValueElement, valueAttribute,
                    _parserContext.CurrentXPathElement);
            }
            else
            {
                _valuedTagsValidatorHelper.TryToConvertValue(attributeValueElement, valueAttribute,
                    _parserContext.CurrentXPathElement, _parserContext.ResultMessage);
            }

            // An attribute at the root clears the path; otherwise only its own segment is removed.
            if (_parserContext.CurrentXPathElement == elementVo.Name)
            {
                _parserContext.CurrentXPathElement = string.Empty;
            }
            else
            {
                AdjustAttributeXPath(elementVo);
            }
        }

        /// <summary>
        /// Atribui o Xpath atual do atributo 
        /// no final do processamento do mesmo
        /// </summary>
        /// <param name="elementVo">Elemento a ser atualizado o Xpath</param>
        private void AdjustAttributeXPath(ElementVO elementVo)
        {
            // The cut also removes the "/" before the name. Example: "Root/id" gives 5 - 1 = 4, so
            // the path becomes "Root".
            var indexOf = _parserContext.CurrentXPathElement.LastIndexOf(elementVo.Name, StringComparison.Ordinal) - 1;
            _parserContext.CurrentXPathElement = indexOf > -1 ? _parserContext.CurrentXPathElement.Remove(indexOf) : string.Empty;
        }

        /// <summary>
        /// Processa e valida o Chocie informado no layout
        /// </summary>
        /// <param name="document">Documento enviado para processamento</param>
        /// <param name="element">Choice configurado</param>
        private void ProcessChoiceElement(string document, ElementVO element)
        {
            var choiceElement = (ChoiceElementVO)element;

            // A choice without options is skipped with no check.
            if (choiceElement.Elements.Count == 0)
            {
                return;
            }

            choiceElement.ParentWithChildrenElement = _parserContext.CurrentWithChildrenElement;
            var originalIsRequiredSon = choiceElement.IsRequired;

            if (choiceElement.IsRequired)
            {
                // A required choice whose options are all optional is treated as optional.
                choiceElement.IsRequired = !AllIsNotRequired(choiceElement.Elements);
            }

            var originalGroupElementType = _parserContext.GroupElementType;
            var originalCurrentParentXPath = _parserContext.CurrentXPathElement;
            var originalCurrentParentNode = _parserContext.LastParentGroupTagName;
            var originalCurrentIsRequired = choiceElement.IsRequired;

            _parserContext.GroupElementType = ElementTypeEnum.Escolha;
            _parserContext.LastParentGroupTagName = choiceElement.Name;

            var amountOfFoundValues = 0;

            // The choice name is added to the path so that children report errors under it.
            UpdateChoiceCurrentXPath();

            var currentChoiceXPath = _parserContext.CurrentXPathElement;
            var currentParentNode = _parserContext.LastParentGroupTagName;

            foreach (var elementVo in choiceElement.Elements)
            {
                if (_parserContext.ContainsInvalidContent)
                {
                    _parserContext.CurrentWithChildrenElement = choiceElement.ParentWithChildrenElement;
                    break;
                }

                document = UpdateContentFromCurrentDocument(document);

                var executedChildren = false;

                // Every option starts from the same path and requirement, so one option's failure
                // does not change how the next is checked.
                SetChoiceProperties(currentChoiceXPath, currentParentNode, currentIsRequired: originalCurrentIsRequired);
                _parserContext.CurrentWithChildrenElement = choiceElement;
                switch (elementVo.ElementType)
                {
                    case ElementTypeEnum.Atributo:
                        {
                            executedChildren = ProcessAttributeElement(document, elementVo);
                        }
                        break;
                    //Group Tag
                    case ElementTypeEnum.Grupo:
                        {
                            executedChildren = ProcessGroupTagElement(document, elementVo, choiceElement.Elements);
                        }
                        break;
                    //Group Without order
                    case ElementTypeEnum.GrupoSemOrdem:
                        {
                            executedChildren = ProcessGroupWithoutOrderElement(document, elementVo);
                        }
                        break;
                    //Sequence
                    case ElementTypeEnum.Sequencia:
                        {
                            executedChildren = ProcessSequenceElement(document, elementVo);
                        }
                        break;
                    //Tag
                    case ElementTypeEnum.Tag:
                        {
                            executedChildren = ProcessTagElement(document, elementVo, choiceElement.Elements);
                        }
                        break;
                    default:
                        _parserContext.ResultMessage.WriteErrorMessage(ValidationKindErrorEnum.Layout, "O elemento do tipo Choice, só pode conter elementos do tipo Tag, Atributo, Tag Grupo e Grupo Sem Ordem");
                        break;
                }

                if (executedChildren)
                {
                    amountOfFoundValues++;
                }
            }

            choiceElement.CountOfFoundValue = amountOfFoundValues;

            // The error path uses the choice path just set up, before it is reset below.
            ValidateChoiceFoundedElements(_parserContext, choiceElement);

            // When options are attributes, leftover unknown attributes in the tag are reported.
            if (choiceElement.Elements.Count > 0 && choiceElement.Elements[0] is AttributeElementVO)
            {
                ValidateInvalidAttributeContent();
            }

            //Define as configurações iniciais
            SetXPathAndLastParentGroupTagName(originalCurrentParentXPath, originalCurrentParentNode);
            _parserContext.GroupElementType = originalGroupElementType;
            _parserContext.CurrentWithChildrenElement = choiceElement.ParentWithChildrenElement;
            // IsRequired was changed for this run and is set back to the configured value.
            choiceElement.IsRequired = originalIsRequiredSon;
        }

        /// <summary>
        /// Verifica e valida caso algum elemento seja requerido conf. no Choice
        /// </summary>
        /// <param name="elements">Elementos do choice</param>
        /// <returns></returns>
        private bool AllIsNotRequired(IEnumerable<ElementVO> elements)
        {
            foreach (var elementVo in elements)
            {
                if (elementVo.IsRequired)
                {
                    return false;
                }

                // Only one level of nested children is checked for a required element.
                if (elementVo.ElementType == ElementTypeEnum.Sequencia
                    || elementVo.ElementType == ElementTypeEnum.Escolha
                    || elementVo.ElementType == ElementTypeEnum.GrupoSemOrdem)
                {
                    if (((WithChildrenElementVO)elementVo).Elements.Any(
                        childElement => childElement.IsRequired))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Atualiza o contexto atual para ser realizado o processamento do Choice
        /// </summary>
        private void UpdateChoiceCurrentXPath()
        {
            if (string.IsNullOrEmpty(_parserContext.CurrentXPathElement))
            {
                _parserContext.CurrentXPathElement += _parserContext.LastParentGroupTagName;
            }
            else
            {
                _parserContext.CurrentXPathElement += "/" + _parserContext.LastParentGroupTagName;
            }
        }

        /// <summary>
        /// Prepara o processamento do Elemento conf. como Sequence dentro do Choice
        /// </summary>
        /// <param name="currentChoiceXPath">XPath atual do choice</param>
        /// <param name="currentParentNode">Ultimo nome de grupo pai passado pelo choice</param>
        /// <param name="currentIsRequired">Booleano indicador se o choice é ou não obrigatório</param>
        private void SetChoiceProperties(string currentChoiceXPath, string currentParentNode, bool currentIsRequired)
        {
            _parserContext.CurrentXPathElement = currentChoiceXPath;
            _parserContext.LastParentGroupTagName = currentParentNode;
            _parserContext.GroupElementType = ElementTypeEnum.Escolha;
            _parserContext.ParentIsRequired = currentIsRequired;
        }

        /// <summary>
        /// Valida os elementos encontrados no choice, se são do tipo obrigatório e/ou mais de 1 
        /// elemento do mesmo tipo.
        /// </summary>
        /// <param name="parserContext">Contexto do parser</param>
        /// <param name="choiceElement">Choice a ser validado</param>
        private void ValidateChoiceFoundedElements(ParserContextVO parserContext, ChoiceElementVO choiceElement)
        {
            // The counts are checked when the XML parsed, or when no message has been written yet.
            if (_xmlHelper != null || parserContext.ResultMessage.GetTransformationResultMessages().Count == 0)
            {
                // Zero options found for a required choice, or more than one found, is reported.
                // Exactly one is valid.
                if (choiceElement.Elements.Count > 0 && choiceElement.CountOfFoundValue == 0 && choiceElement.IsRequired)
                {
                    var resultItemIndexMenssage = LoadChoiceElementNamesToInform(choiceElement);

                    RemoveOldChoiceXPath(parserContext, choiceElement);
                    parserContext.ResultMessage.WriteErrorMessage(ValidationKindErrorEnum.Layout,
                            "O elemento Choice: '{0}' é requerido, deve ser informado algum destes elementos: '{1}'",
                            parserContext.CurrentXPathElement, resultItemIndexMenssage);
                }

                // More than one option found is reported whether or not the choice is required.
                if (choiceElement.CountOfFoundValue > 1)
                {
                    var resultItemIndexMenssage = LoadChoiceElementNamesToInform(choiceElement);

                    RemoveOldChoiceXPath(parserContext, choiceElement);
                    parserContext.ResultMessage.WriteErrorMessage(ValidationKindErrorEnum.Layout,
                    "No elemento Choice: '{0}', foram informados '{1}' elementos. Deve ser informado apenas um destes: '{2}'",
                    parserContext.CurrentXPathElement, choiceElement.CountOfFoundValue,
                    resultItemIndexMenssage.ToString());
                }
            }
        }

        /// <summary>
        /// Remove o nome do Choice do XPath caso seja necessário apenas para logar
        /// as informações
        /// </summary>
        /// <param name="parserContext">Contexto do parser</param>
        /// <param name="choiceElement">Choice</param>
        private void RemoveOldChoiceXPath(ParserContextVO parserContext, ChoiceElementVO choiceElement)
        {
            // The path is cut right after the choice name. When the name is missing, or the path
            // is only the name, the name is appended instead.
            var lastIndexChoiceElementName = parserContext.CurrentXPathElement.LastIndexOf(choiceElement.Name, StringComparison.Ordinal);
            if (lastIndexChoiceElementName > -1
                && parserContext.CurrentXPathElement.Length > choiceElement.Name.Length)
            {
                parserContext.CurrentXPathElement =
                    parserContext.CurrentXPathElement.Remove(lastIndexChoiceElementName +
                    choiceElement.Name.Length);
            }
            else
            {
                parserContext.CurrentXPathElement += choiceElement.Name;
            }
        }

        /// <summary>
        /// Atribui o valor do XPath e o ultimo nome do grupo pai, no final do processamento
        /// do Choice como filho
        /// </summary>
        /// <param name="parentXPath">Valor atual do xpath</param>
        /// <param name="groupTagNode">Valor atual do ultimo nome do grupo pai</param>
        private void SetXPathAndLastParentGroupTagName(string parentXPath, string groupTagNode)
        {
            _parserContext.CurrentXPathElement = parentXPath;
            _parserContext.LastParentGroupTagName = groupTagNode;
        }

        /// <summary>
        /// Processa e valida o grupo conf. no layout
        /// </summary>
        /// <param name="document">Documento enviado para processamento</param>
        /// <param name="element">GroupTag configurado</param>
        /// <param name="elements">Elementos configurados no layout</param>
        /// <returns></returns>
        private bool ProcessGroupTagElement(string document, ElementVO element, List<ElementVO> elements)
        {
            var groupTagElement = (GroupTagElementVO)element;
            groupTagElement.ParentWithChildrenElement = _parserContext.CurrentWithChildrenElement;
            _parserContext.InStartingOfMapping = false;

            var numberOfOccurrences = 0;
            bool executeAgain = true;

            _parserContext.ParentGroupTypeElement = _parserContext.GroupElementType;

            var originalTagRequired = groupTagElement.IsRequired;

            //Caso o parent não seja obrigatório, treata como não sendo obrigatório 
            //O Elemento Choice é uma exceção onde sempre terá a obrigatoriedade preenchida
            if (!_parserContext.ParentIsRequired && !String.IsNullOrEmpty(_parserContext.LastParentGroupTagName))
            {
                groupTagElement.IsRequired = false;
            }


            _parserContext.GroupElementType = ElementTypeEnum.Grupo;

            var originalCurrentTagIsRequired = groupTagElement.IsRequired;


            var originalCurrentXPathElement = _parserContext.CurrentXPathElement;

            while (executeAgain)
            {
                // With NotCreateGroupTagOnlyChilds the group has no wrapping tag in the document;
                // its children are parsed directly and no occurrences are counted.
                if (groupTagElement.NotCreateGroupTagOnlyChilds)
                {
                    ExecuteParserXml(document, groupTagElement.Elements);
                }
                else
                {
                    numberOfOccurrences++;

                    _parserContext.ParentIsRequired = originalCurrentTagIsRequired;
                    UpdateCurrentXPathElementWithOccurrences(_parserContext, element, numberOfOccurrences);

                    _parserContext.CurrentWithChildrenElement = groupTagElement;

                    _parserContext.LastParentGroupTagName = groupTagElement.Name;

                    //recupera o valor da tag sendo processada
                    var extractorValue = GetTagValue(document, element, numberOfOccurrences, elements);

                    // NotRealizeParser: the group's own text is skipped and its children are not
                    // parsed.
                    if (extractorValue != null && groupTagElement.NotRealizeParser)
                    {
                        //remove a tag atual para que possa ser feita a leitura das tags filhas no próximo 
                        //ciclo de processamento
                        document = _parserContext.CurrentDocument = _parserContext.CurrentDocument.Substring(extractorValue.Length).TrimStart();
                        executeAgain = VerifyGroupTagIsExecuteAgain(document, element);
                        continue;
                    }
                    // A missing occurrence ends the group with false. The parent's group element
                    // and the group's configured IsRequired are restored first.
                    if (extractorValue == null || string.IsNullOrEmpty(extractorValue) && _xmlHelper == null)
                    {
                        _parserContext.CurrentWithChildrenElement = groupTagElement.ParentWithChildrenElement;
                        groupTagElement.IsRequired = originalTagRequired;
                        return false;
                    }

                    var processedDocument = extractorValue;

                    // Leading text before the first child tag is dropped from the stored value.
                    if (!processedDocument.TrimStart().StartsWith("<", StringComparison.Ordinal))
                    {
                        if (processedDocument.IndexOf("<", StringComparison.Ordinal) > -1)
                        {
                            processedDocument = processedDocument.Substring(
                                processedDocument.IndexOf("<", StringComparison.Ordinal));
                        }
                    }

                    bool executarGrupoTag = true;

                    if (!String.IsNullOrEmpty(processedDocument))
                    {
                        groupTagElement.CurrentValues.Add(new ElementXPathValueVO()
                        {
                            FullXPath = groupTagElement.FullXPath,
                            XPath = _parserContext.CurrentXPathElement,
                            Value = processedDocument
                        });

                        if (!_parserContext.ExtratedValues.ContainsKey(_parserContext.CurrentXPathElement))
                        {
                            _parserContext.ExtratedValues.Add(_parserContext.CurrentXPathElement, processedDocument);
                        }
                    }
                    else
                    {
                        //caso o grupo aceite conteúdo vazio, não processa os elementos filhos
                        if (groupTagElement.AcceptEmpty)
                        {
                            executarGrupoTag = false;
                        }
                    }

                    if (executarGrupoTag)
                    {
                        // Children of a found occurrence are required as configured.
                        _parserContext.ParentIsRequired = true;
                        ExecuteParserXml(extractorValue, groupTagElement.Elements);
                    }
                }

                if (_parserContext.ContainsInvalidContent)
                {
                    break;
                }

                document = _parserContext.CurrentDocument;

                //verifica se a marcação inicial da tag é igual a tag necessitando ser processada e repete o ciclo
                //isso acontence quando o layout está configurado com not create group tag
                if (groupTagElement.NotCreateGroupTagOnlyChilds)
                {
                    foreach (var childElement in groupTagElement.Elements)
                    {
                        // The loop repeats when the remaining text starts with any child's tag,
                        // and the path is reset for the next round.
                        executeAgain = VerifyGroupTagIsExecuteAgain(document, childElement);

                        if (executeAgain)
                        {
                            _parserContext.CurrentXPathElement = originalCurrentXPathElement;
                            break;
                        }
                    }
                }
                else
                {
                    executeAgain = VerifyGroupTagIsExecuteAgain(document, element);
                }
            }

            groupTagElement.NumberOfOccurrences = numberOfOccurrences;

            // Minimum and maximum occurrences apply only to groups that have a wrapping tag.
            if (!groupTagElement.NotCreateGroupTagOnlyChilds)
            {
                VerifyAndWriteCountOfGroupTagOccurrences(numberOfOccurrences, groupTagElement);
            }

            //Reset the configuration to initial params value
            _parserContext.CurrentWithChildrenElement = groupTagElement.ParentWithChildrenElement;
            groupTagElement.IsRequired = originalTagRequired;
            return true;
        }

        /// <summary>
        /// Verifica se o documento deve ser processado novamente, de tal forma
        /// na criação da tagGrupo esta esteja fora da ordem de processamento do document
        /// </summary>
        /// <param name="inputDocument"></param>
        /// <param name="elementVO"></param>
        /// <returns></returns>
        private bool VerifyGroupTagIsExecuteAgain(string inputDocument, ElementVO elementVO)
        {
            // A repeat is detected only when the next occurrence is at the head of the remaining
            // text.
            var findInitialTag = MountInitalTagToFind(elementVO);
            var executeAgain = inputDocument.TrimStart().StartsWith(findInitialTag, StringComparison.Ordinal);
            return executeAgain;
        }

        /// <summary>
        /// Verifica a quantidade de ocorrências encontradas na tag grupo a validação e grava
        /// a mensagem caso esteja incorreta com a definação do layout
        /// </summary>
        /// <param name="countOfOccurrences">Cont das ocorrências</param>
        /// <param name="tagGroupElement">Tag grupo sendo processada</param>
        private void VerifyAndWriteCountOfGroupTagOccurrences(int countOfOccurrences, GroupTagElementVO tagGroupElement)
        {
            if (countOfOccurrences < tagGroupElement.MinimalOccurrence)
            {
                AdjustGroupTagXPathElement(tagGroupElement);
                _parserContext.ResultMessage.WriteErrorMessage(ValidationKindErrorEnum.Layout,
                    "O elemento Tag Grupo: '{0}', teve '{1}' ocorrência(s), e foi menor que a ocorrência mínima requerida: '{2}'",
                    _parserContext.CurrentXPathElement, countOfOccurrences, tagGroupElement.MinimalOccurrence);
            }
            else if (countOfOccurrences > tagGroupElement.MaximumOccurrence && tagGroupElement.MaximumOccurrence > 0)
            {
                AdjustGroupTagXPathElement(tagGroupElement);
                _parserContext.ResultMessage.WriteErrorMessage(ValidationKindErrorEnum.Layout,
                    "O elemento tagGrupo: '{0}', teve '{1}' ocorrência(s), e foi maior que a ocorrência máxima requerida: '{2}'",
                    _parserContext.CurrentXPathElement, countOfOccurrences, tagGroupElement.MaximumOccurrence);
            }
        }

        /// <summary>
        /// Atualiza o XPath atual caso seja necessário pois uma ocorrência de tagGrupo foi encontrada
        /// </summary>
        /// <param name="tagGroupElement">Conten do Xpath</param>
        private void AdjustGroupTagXPathElement(GroupTagElementVO tagGroupElement)
        {
            // The path is cut after the first occurrence of the group name, which drops the index.
            // Example: "Root[1]/Item[2]/X" becomes "Root[1]/Item".
            var initialIndex = _parserContext.CurrentXPathElement.IndexOf(tagGroupElement.Name, StringComparison.Ordinal);
            if (initialIndex > -1)
            {
                initialIndex = initialIndex + tagGroupElement.Name.Length;
                _parserContext.CurrentXPathElement = _parserContext.CurrentXPathElement.Remove(initialIndex);
            }
        }

        /// <summary>
        /// Processa e valida o Grupo sem ordem
        /// </summary>
        /// <param name="document">Documento enviado para processamento</param>
        /// <param name="element">Grupo sem ordem configurado</param>
        /// <returns></returns>
        private bool ProcessGroupWithoutOrderElement(string document, ElementVO element)
        {
            var groupWithoutOrderElement = (GroupWithoutOrderElementVO)element;
            groupWithoutOrderElement.ParentWithChildrenElement = _parserContext.CurrentWithChildrenElement;
            // The count restarts on every visit, so it counts only this occurrence.
            groupWithoutOrderElement.CountOfFoundValue = 0;

            var originalCurrentParentXPath = _parserContext.CurrentXPathElement;
            var originalCurrentParentNode = _parserContext.LastParentGroupTagName;
            var originalCurrentTagIsRequired = groupWithoutOrderElement.IsRequired;

            //Reset the configurations
            _parserContext.GroupElementType = ElementTypeEnum.GrupoSemOrdem;

            if (groupWithoutOrderElement.Elements.Count == 0)
            {
                return false;
            }
            foreach (var elementVo in groupWithoutOrderElement.Elements)
            {
                if (_parserContext.ContainsInvalidContent) break;

                var executedChildren = false;

                document = UpdateContentFromCurrentDocument(document);

                SetXPathAndLastParentGroupTagName(originalCurrentParentXPath, originalCurrentParentNode);
                _parserContext.ParentIsRequired = originalCurrentTagIsRequired;

                switch (elementVo.ElementType)
                {
                    case ElementTypeEnum.Atributo:
                        {
                            // Attributes and tags in this group are searched anywhere in the
                            // remaining text, not only at its head.
                            executedChildren = ProcessAttributeElement(document, elementVo, false);
                        }
                        break;
                    //Tag
                    case ElementTypeEnum.Tag:
                        {
                            executedChildren = ProcessTagElement(document, elementVo, groupWithoutOrderElement.Elements, false);
                        }
                        break;
                    //Group Tag
                    case ElementTypeEnum.Grupo:
                        {
                            executedChildren = ProcessGroupTagElement(document, elementVo, groupWithoutOrderElement.Elements);
                        }
                        break;
                    //Sequence
                    case ElementTypeEnum.Sequencia:
                        {
                            executedChildren = ProcessSequenceElement(document, elementVo);
                        }
                        break;
                }

                if (executedChildren)
                {
                    groupWithoutOrderElement.CountOfFoundValue++;
                }
                else
                {
                    // xmlns and xsi options count as found even when absent.
                    if (elementVo.Name.ToUpper().StartsWith("XMLNS", StringComparison.Ordinal)
                        || elementVo.Name.ToUpper().StartsWith("XSI", StringComparison.Ordinal))
                    {
                        //Sempre contada como true para atributos default namespaces
                        groupWithoutOrderElement.CountOfFoundValue++;
                    }
                }
            }

            // When the first child is an attribute, leftover unknown attributes are reported.
            if (groupWithoutOrderElement.Elements[0] is AttributeElementVO)
            {
                ValidateInvalidAttributeContent();
            }

            VerifyGroupWithoutOrderIsRequired(groupWithoutOrderElement);

            //Reset the configuration to initial params value
            SetXPathAndLastParentGroupTagName(originalCurrentParentXPath, originalCurrentParentNode);
            return true;
        }

        private void VerifyGroupWithoutOrderIsRequired(GroupWithoutOrderElementVO groupWithoutOrderElement)
        {
            if (groupWithoutOrderElement.CountOfFoundValue == 0 && groupWithoutOrderElement.IsRequired)
            {
                if (string.IsNullOrEmpty(_parserContext.CurrentXPathElement))
                {
                    _parserContext.CurrentXPathElement += groupWithoutOrderElement.Name;
                    return;
                }
                else
                {
                    UpdateCurrentXPathByElementName(_parserContext, _parserContext.LastParentGroupTagName);

                    if (!string.IsNullOrEmpty(_parserContext.CurrentXPathElement))
                    {
                        _parserContext.CurrentXPathElement += "/" + groupWithoutOrderElement.Name;
                    }
                    else
                    {
                        _parserContext.CurrentXPathElement += groupWithoutOrderElement.Name;
                    }
                }

                _parserContext.ResultMessage.WriteErrorMessage(ValidationKindErrorEnum.Layout,
                    "O elemento Grupo sem Ordem: '{0}' é requerido, com isso pelo menos algum campo deve ser informado",
                    string.IsNullOrEmpty(_parserContext.CurrentXPathElement) ? groupWithoutOrderElement.Name : _parserContext.CurrentXPathElement);
            }
        }

        /// <summary>
        /// Processa e valida o sequence informado no layout
        /// </summary>
        /// <param name="document">Documento enviado para processamento</param>
        /// <param name="element">Sequence</param>
        /// <returns></returns>
        private bool ProcessSequenceElement(string document, ElementVO element)
        {
            var sequenceElement = (SequenceElementVO)element;
            sequenceElement.ParentWithChildrenElement = _parserContext.CurrentWithChildrenElement;

            var originalCurrentParentXPath = _parserContext.CurrentXPathElement;
            var originalCurrentParentNode = _parserContext.LastParentGroupTagName;

            if (_parserContext.GroupElementType == ElementTypeEnum.Escolha)
            {
                // A sequence inside a choice is optional, since the choice checks its own
                // requirement.
                sequenceElement.IsRequired = false;
            }

            var originalCurrentTagIsRequired = sequenceElement.IsRequired;

            int countSequenceErrorsOrOk = 0;

            //Reset the configurations
            _parserContext.GroupElementType = ElementTypeEnum.Sequencia;

            if (sequenceElement.Elements.Count == 0)
            {
                return false;
            }

            List<ElementVO> elementsRequireds = new List<ElementVO>();

            foreach (var elementVo in sequenceElement.Elements)
            {
                if (_parserContext.ContainsInvalidContent) break;

                var executedChildren = false;
                document = UpdateContentFromCurrentDocument(document);

                SetXPathAndLastParentGroupTagName(originalCurrentParentXPath, originalCurrentParentNode);
                _parserContext.ParentIsRequired = originalCurrentTagIsRequired;

                // An optional child in a required sequence sees the sequence's own requirement as
                // its parent requirement.
                if (originalCurrentTagIsRequired & !elementVo.IsRequired)
                {
                    _parserContext.ParentIsRequired = sequenceElement.IsRequired;
                }
                var currentRequire = elementVo.IsRequired;

                switch (elementVo.ElementType)
                {
                    //Attribute
                    case ElementTypeEnum.Atributo:
                        {
                            executedChildren = ProcessAttributeElement(document, elementVo);
                        }
                        break;
                    case ElementTypeEnum.Escolha:
                        {
                            ProcessChoiceElement(document, elementVo);
                        }
                        break;
                    //Tag
                    case ElementTypeEnum.Tag:
                        {
                            executedChildren = ProcessTagElement(document, elementVo, sequenceElement.Elements);
                            // In an optional sequence, missing required tags are collected and
                            // reported only if some other child of the sequence was found.
                            if (!sequenceElement.IsRequired & currentRequire && !executedChildren)
                            {
                                elementVo.CurrentXPath= _parserContext.CurrentXPathElement;
                                elementsRequireds.Add(elementVo);
                            }
                        }
                        break;
                    //Group Tag
                    case ElementTypeEnum.Grupo:
                        {
                            executedChildren = ProcessGroupTagElement(document, elementVo, sequenceElement.Elements);
                            if (!sequenceElement.IsRequired & currentRequire && !executedChildren)
                            {
                                elementVo.CurrentXPath = _parserContext.CurrentXPathElement;
                                elementsRequireds.Add(elementVo);
                            }
                        }
                        break;
                    //Sequence
                    case ElementTypeEnum.Sequencia:
                        {
                            executedChildren = ProcessSequenceElement(document, elementVo);
                        }
                        break;
                    //Group without Order
                    case ElementTypeEnum.GrupoSemOrdem:
                        {
                            executedChildren = ProcessGroupWithoutOrderElement(document, elementVo);
                        }
                        break;
                }

                if (executedChildren)
                {
                    countSequenceErrorsOrOk++;
                };
            };

            if (elementsRequireds.Count > 0 && countSequenceErrorsOrOk > 0)
            {
                foreach (var item in elementsRequireds)
                {
                    var index=item.CurrentXPath.LastIndexOf("/" + item.Name,StringComparison.Ordinal);
                    // Tags directly under a "/Choice" segment are not reported here.
                    if (index > -1 && !item.CurrentXPath.Remove(index).EndsWith("/Choice"))
                    {
                        _parserContext.ResultMessage.WriteErrorMessage(ValidationKindErrorEnum.Layout,
                           "A tag: '{0}' não foi encontrada e é requerida",
                           string.IsNullOrEmpty(item.CurrentXPath) ? element.Name : item.CurrentXPath);
                    }
                }

            }

            // The sequence counts as found when at least one child was found.
            return countSequenceErrorsOrOk > 0;
        }

        /// <summary>
        /// Processa e valida a Tag conf. no layout
        /// </summary>
        /// <param name="document">Documento enviado para processamento</param>
        /// <param name="element">TagElement</param>
        /// <param name="elements">Elementos configurados no layout</param>
        /// <param name="isProcessInOrder">Realiza o parser da tag fora da da ordem caso seja true</param>
        /// <returns></returns>
        private bool ProcessTagElement(string document, ElementVO element, List<ElementVO> elements, bool isProcessInOrder = true)
        {
            var tagElement = (TagElementVO)element;

            var numberOfOccurrences = 0;

            while (true)
            {
                // Continues occurrence numbering from any values already extracted under the same
                // path. This happens when a tag is visited again, for example across repeated
                // group occurrences, so "X/Tag[1]" is not recorded twice. If "X/Tag[1]" and
                // "X/Tag[2]" already exist, numbering resumes at 3.
                if (!_parserContext.ExtratedValues.ContainsKey(_parserContext.CurrentXPathElement + "/" + element.Name + "[" + (numberOfOccurrences + 1) + "]"))
                {
                    break;
                }
                numberOfOccurrences++;
            }

            var executeAgain = true;

            tagElement.ParentWithChildrenElement = _parserContext.CurrentWithChildrenElement;

            // Repeats while the remaining document starts with another opening tag of the same
            // element. Each pass handles one occurrence and adds its index to the XPath.
            while (executeAgain)
            {
                executeAgain = false;

                numberOfOccurrences++;
                UpdateCurrentXPathElementWithOccurrences(_parserContext, element, numberOfOccurrences);

                var extractorValue = GetTagValue(document, element, numberOfOccurrences, elements, isProcessInOrder);

                if (extractorValue == null)
                {
                    // A missing occurrence ends the tag with false. The required error, if any,
                    // has already been written inside GetTagValue.
                    return false;
                }
                // A tag with child elements (its attributes) first has its opening-tag attributes
                // parsed. Only the text after the first ">" is kept as the value.
                if (tagElement.Elements != null && tagElement.Elements.Count > 0)
                {
                    extractorValue = ProcessElementsFromTag(tagElement, extractorValue);
                }
                ValidateTagValue(tagElement, extractorValue);

                //Verifica se contém espaços em branco extras, apenas caso a tag não foi sequencial, static ou datetime
                extractorValue = _valuedTagsValidatorHelper.VerifyAndRemoveWhiteSpaces(tagElement, extractorValue);

                tagElement.CurrentValues.Add(new ElementXPathValueVO()
                {
                    FullXPath = tagElement.FullXPath,
                    XPath = _parserContext.CurrentXPathElement,
                    Value = extractorValue
                });

                // ExtratedValues keeps the first value seen for each indexed path. A duplicate
                // path keeps its earlier value, while CurrentValues still receives every value.
                if (!_parserContext.ExtratedValues.ContainsKey(_parserContext.CurrentXPathElement))
                {
                    _parserContext.ExtratedValues.Add(_parserContext.CurrentXPathElement, extractorValue);
                }

                document = _parserContext.CurrentDocument;

                string findNextValueInitialTag = this.MountInitalTagToFind(element);

                if (document.TrimStart().StartsWith(findNextValueInitialTag, StringComparison.Ordinal))
                {
                    executeAgain = true;
                }
            }

            tagElement.NumberOfOccurrences = numberOfOccurrences;

            // Occurrence counts are checked only when the document parsed as XML or when messages
            // were already written.
            if (_xmlHelper != null || _parserContext.ResultMessage.GetTransformationResultMessages().Count > 0)
            {
                ValidateNumberOfOccurrences(_parserContext, tagElement, numberOfOccurrences);
            }

            return true;
        }

        /// <summary>
        /// Recupera o valor da tag pertencente do documento
        /// </summary>
        /// <param name="document">Documento para recuperar a tag</param>
        /// <param name="element">Tag conf. no layout (grupoTag ou tag)</param>
        /// <param name="currentOccurrence">Ocorrência atual da tag sendo processada</param>
        /// <param name="elements">Tag Configurada no Layout</param>
        /// <param name="isProcessInOrder">Informa se o processo é realizado fora da ordem ou não</param>
        /// <returns></returns>
        private string GetTagValue(string document, ElementVO element, int currentOccurrence, List<ElementVO> elements, bool isProcessInOrder = true)
        {
            string valueToReturnProcess;

            // A document that parses as XML is read through XPath. Otherwise the text is scanned
            // for tags.
            if (_xmlHelper != null)
            {
                valueToReturnProcess = ProcessByValidXml(document, element, currentOccurrence, isProcessInOrder, elements);
            }
            else
            {
                valueToReturnProcess = ProcessByInvalidXml(document, element, isProcessInOrder);
            }

            return valueToReturnProcess;
        }

        /// <summary>
        /// Extrai o Valor da tag (no caso é tag ou tagGroup) durante o processamento e extração
        /// do value caso o xml for válido
        /// </summary>
        /// <param name="document">Documento sendo processado</param>
        /// <param name="element">Elemento sendo processado</param>
        /// <param name="currentOccurrence">Ocorrência atual (caso seja tagGroup)</param>
        /// <param name="isProcessInOrder">Informa se deve ser processado fora da ordem ou não</param>
        /// <param name="elements">Elementos do Parent sendo processados</param>
        /// <returns></returns>
        private string ProcessByValidXml(string document, ElementVO element, int currentOccurrence, bool isProcessInOrder, List<ElementVO> elements)
        {
            string valueForReturn = null;

            var xPathToValidate = ExtractXPathToValidate();

            var currentTagNode = _xmlHelper.GetNode(xPathToValidate);

            if (currentTagNode != null && currentTagNode.InnerXml != null)
            {
                // Each resolved XPath is consumed at most once per run. A second request for the
                // same path gets null, as if the node were absent.
                if (!_parserContext.UtilizedXPaths.Exists(x => x == xPathToValidate))
                {
                    _parserContext.UtilizedXPaths.Add(xPathToValidate);

                    var nodeReturnTypeName = GetTypeOfTag(currentTagNode);

                    if (nodeReturnTypeName == TypeOfTagEnum.TagWithContent)
                    {
                        valueForReturn = currentTagNode.InnerXml;
                    }
                    else if (nodeReturnTypeName == TypeOfTagEnum.TagWithContentWithAttribute
                        || nodeReturnTypeName == TypeOfTagEnum.TagWithoutContentWithAttribute)
                    {
                        valueForReturn = ExtractValueByGeneralTypes(currentTagNode.OuterXml, element, isProcessInOrder, nodeReturnTypeName, currentTagNode);
                    }
                    else if (nodeReturnTypeName == TypeOfTagEnum.TagWithoutContentWithoutAttribute)
                    {
                        valueForReturn = ExtractValueByClosingTag(currentTagNode.OuterXml, element, isProcessInOrder);
                    }

                    // When the node's OuterXml is exactly at the head of the remaining text, the
                    // node is in sequence and is cut from the front.
                    if (document.TrimStart().StartsWith(currentTagNode.OuterXml, StringComparison.Ordinal))
                    {
                        int indexReplace = document.TrimStart().IndexOf(currentTagNode.OuterXml, StringComparison.Ordinal);

                        if (indexReplace > -1)
                        {
                            _parserContext.CurrentDocument = document.TrimStart().Remove(indexReplace, currentTagNode.OuterXml.Length);

                            if (element is GroupTagElementVO)
                            {
                                // For a group tag, the inner XML is put back at the front so the
                                // children are parsed next from the same text.
                                _parserContext.CurrentDocument = valueForReturn + _parserContext.CurrentDocument;
                            }
                        }
                    }
                    else
                    {
                        var initialTag = "<" + element.Name + ">";

                        var isContainsAttribute = false;
                        string initialTagWithAttribute = initialTag;

                        if (element.GetType() == typeof(GroupTagElementVO))
                        {
                            GroupTagElementVO groupTagElement = element as GroupTagElementVO;

                            if (groupTagElement != null)
                            {
                                isContainsAttribute = groupTagElement.IsContainsAttribute;
                            }
                        }
                        else if (element.GetType() == typeof(TagElementVO))
                        {
                            TagElementVO tagElement = element as TagElementVO;

                            if (tagElement != null)
                            {
                                isContainsAttribute = tagElement.IsContainsAttribute;
                            }
                        }

                        if (isContainsAttribute)
                        {
                            initialTagWithAttribute = "<" + element.Name;
                        }

                        // The node exists in the parsed XML but the remaining text does not start
                        // with its opening tag, so it is out of order. It is still consumed, and
                        // an error is written only when the layout enables MakeErrorBySequence.
                        if (!document.TrimStart().StartsWith(initialTag, StringComparison.Ordinal)
                            || !document.TrimStart().StartsWith(initialTagWithAttribute, StringComparison.Ordinal))
                        {
                            //Verifica se é um grupotag que está com o document incorreto
                            var isWriteErrorMagesWithDesiredLayout =
                                _makeErrorBySequence && isProcessInOrder && element is GroupTagElementVO;

                            // A group tag configured with attributes whose text starts with
                            // "<Name" but not with "<Name>" is at its place and only carries
                            // attributes, so no out-of-sequence error is written.
                            if (isWriteErrorMagesWithDesiredLayout
                                    && isContainsAttribute
                                    && document.TrimStart().StartsWith(initialTagWithAttribute, StringComparison.Ordinal)
                                    && !document.TrimStart().StartsWith(initialTag, StringComparison.Ordinal))
                                isWriteErrorMagesWithDesiredLayout = false;

                            // The index of the last step is removed so that all occurrences of the
                            // element under the same parent are counted. Example:
                            // "Root[1]/Item[3]" becomes "Root[1]/Item".
                            var xPathSplit = xPathToValidate.Split('/');
                            var lastXPath = xPathSplit[xPathSplit.Length - 1];
                            int index = lastXPath.IndexOf("[", StringComparison.Ordinal);
                            if (index > -1)
                            {
                                lastXPath = lastXPath.Remove(index);
                                xPathSplit[xPathSplit.Length - 1] = lastXPath;
                            }
                            xPathToValidate = string.Join("/", xPathSplit);

                            var nodeList = _xmlHelper.GetNodeList(xPathToValidate);

                            // With a single occurrence only that node is cut. With several, every
                            // matching node is cut from the text, starting with the last one.
                            if (nodeList.Count == 1)
                            {
                                if (isWriteErrorMagesWithDesiredLayout)
                                {
                                    _parserContext.ResultMessage.WriteErrorMessage(ValidationKindErrorEnum.Layout,
                                        "A tag: '{0}' existe mas não está na sequência correta",
                                        string.IsNullOrEmpty(_parserContext.CurrentXPathElement) ? element.Name : _parserContext.CurrentXPathElement);
                                }

                                // indexReplace is relative to the trimmed text, and Remove is
                                // applied to the trimmed text as well, so leading whitespace does
                                // not shift the cut.
                                var indexReplace = document.TrimStart().IndexOf(currentTagNode.OuterXml, StringComparison.Ordinal);

                                if (indexReplace > -1)
                                {
                                    indexReplace = VerifyIndexToRemove(document, element, elements, indexReplace, currentTagNode);

                                    if (indexReplace > -1)
                                    {
                                        _parserContext.CurrentDocument = document.TrimStart().Remove(indexReplace, currentTagNode.OuterXml.Length);

                                        if (element is GroupTagElementVO)
                                        {
                                            _parserContext.CurrentDocument = valueForReturn + _parserContext.CurrentDocument;
                                        }
                                    }
                                }
                                else
                                {
                                    if (element is GroupTagElementVO)
                                    {
                                        var findInitialTag = "<" + element.Name + ">";
                                        var indexReplaceChange = document.TrimStart().IndexOf(findInitialTag, StringComparison.Ordinal);
                                        if (indexReplaceChange > -1)
                                        {
                                            var finalTag = "</" + element.Name + ">";

                                            var indexReplaceChangeClose = document.TrimStart().IndexOf(finalTag, indexReplaceChange, StringComparison.Ordinal);

                                            if (indexReplaceChangeClose > -1)
                                            {
                                                indexReplaceChange = VerifyIndexToRemove(document, element, elements, indexReplaceChange, currentTagNode);

                                                if (indexReplaceChange > -1)
                                                {
                                                    var countCharsToBeRemove = indexReplaceChangeClose + finalTag.Length - indexReplaceChange;
                                                    _parserContext.CurrentDocument = document.TrimStart().Remove(indexReplaceChange, countCharsToBeRemove);

                                                    _parserContext.CurrentDocument = valueForReturn + _parserContext.CurrentDocument;
                                                }
                                            }
                                        }
                                    }
                                }

                            }
                            else
                            {
                                if (isWriteErrorMagesWithDesiredLayout)
                                {
                                    _parserContext.ResultMessage.WriteErrorMessage(ValidationKindErrorEnum.Layout,
                                        "A tag: '{0}' existe, possui: '{1}' ocorrências, mas não está na sequência correta",
                                        element.FullXPath, nodeList.Count);
                                }

                                // The list is reversed so that the last removal handled is the
                                // first occurrence in document order. Only that occurrence puts
                                // back its inner XML; the others put back their full OuterXml.
                                var nodeListToRemove = nodeList.Cast<XmlNode>().ToList();
                                nodeListToRemove.Reverse();
                                _parserContext.CurrentDocument = document;
                                int count = 1;

                                int indexReplace = 0;

                                foreach (XmlNode node in nodeListToRemove)
                                {
                                    var indexReplaceChange =
                                    _parserContext.CurrentDocument.TrimStart().IndexOf(node.OuterXml, indexReplace, StringComparison.Ordinal);

                                    if (indexReplaceChange > -1)
                                    {
                                        indexReplaceChange = VerifyIndexToRemove(_parserContext.CurrentDocument, element,
                                            elements, indexReplaceChange, currentTagNode);

                                        if (indexReplaceChange > -1)
                                        {
                                            _parserContext.CurrentDocument = _parserContext.CurrentDocument.TrimStart().Remove(
                                            indexReplaceChange, node.OuterXml.Length);

                                            if (element is GroupTagElementVO)
                                            {
                                                if (count == nodeListToRemove.Count)
                                                {
                                                    indexReplace += valueForReturn.Length;
                                                    _parserContext.CurrentDocument = valueForReturn + _parserContext.CurrentDocument;
                                                }
                                                else
                                                {
                                                    indexReplace += node.OuterXml.Length;
                                                    _parserContext.CurrentDocument = node.OuterXml + _parserContext.CurrentDocument;
                                                }
                                            }
                                        }
                                    }

                                    count++;
                                }
                            }
                        }
                        else
                        {
                            // The element's opening tag is at the head of the remaining text but
                            // the parsed text does not match byte for byte. The extracted value
                            // becomes the remaining document.
                            _parserContext.CurrentDocument = valueForReturn;
                        }
                    }
                }
            }
            else
            {
                // An absent node is reported only for the first occurrence. A missing second or
                // later occurrence just ends the repetition without an error.
                if (element.IsRequired && currentOccurrence == 1)
                {
                    // Elements flagged IsNotToValidateInParser are reported only after they have
                    // written some value.
                    if (element.IsNotToValidateInParser)
                    {
                        if (element.WrittedAnyValuedElement)
                        {
                            WriteTagIsRequiredMessage(element);
                        }
                    }
                    else
                    {
                        WriteTagIsRequiredMessage(element);
                    }
                }
            }

            return valueForReturn;
        }

        /// <summary>
        /// Verifica e retorna o valor do index que deve ser removido, desta forma durante
        /// o processamento determinada tag existir mais de 1 vezes pode ter processamento elementos da tag anterior
        /// 
        /// Ex: <code>
        /// A/(V1)
        ///     /B/(V2)
        /// A/(V3)
        ///     /C/(V4)
        /// </code>
        /// O elemento anterior A(V1) possui um elemento B, mas o processamento está X(V2), dessa forma
        /// caso o parent seja diferente do da última iteração, não removerá o conteúdo e retornará -1
        /// </summary>
        /// <param name="document">Documento enviado para possivel remoção</param>
        /// <param name="element">Elemento sendo processado no loop</param>
        /// <param name="elements">Elementos configurados no layout</param>
        /// <param name="indexToRemove">Valor do index (inicializado com o valor atual)</param>
        /// <param name="currentTagNode">Objeto atual contendo o conteúdo a ser removido do document enviado</param>
        /// <param name="alreadyElements"></param>
        /// <returns></returns>
        private int VerifyIndexToRemove(string document, ElementVO element, IEnumerable<ElementVO> elements, int indexToRemove, XmlNode currentTagNode, List<ElementVO> alreadyElements = null)
        {
            // Searches for a later occurrence of the same node text when a group tag that follows
            // the current element in the layout opens earlier in the document. In that case the
            // match belongs to an earlier parent occurrence, as in the A/B, A/C example above.
            bool isOtherParent = false;
            int originalIndex = indexToRemove;

            foreach (var subElement in elements)
            {
                //Tests if have an other group tag before
                if (subElement.ElementType == ElementTypeEnum.Grupo)
                {
                    if (isOtherParent)
                    {
                        var subElementValue = "<" + subElement.Name + ">";
                        var indexReplace = document.TrimStart().IndexOf(subElementValue, StringComparison.Ordinal);

                        if (indexReplace > -1 && indexToRemove > indexReplace)
                        {
                            var isValid = true;
                            if (alreadyElements == null)
                            {
                                alreadyElements = new List<ElementVO>();
                            }
                            else
                            {
                                //Verifica se já foi processado este parent
                                foreach (var alreadyElementVo in alreadyElements)
                                {
                                    // alreadyElements holds the groups that have already moved the
                                    // index, so each group moves it at most once. This is what
                                    // ends the recursion.
                                    if (alreadyElementVo.ElementGuid == subElement.ElementGuid)
                                    {
                                        isValid = false;
                                        break;
                                    }
                                }
                            }

                            if (isValid)
                            {
                                indexToRemove = document.TrimStart().IndexOf(currentTagNode.OuterXml,
                                        indexToRemove + 1, StringComparison.Ordinal);

                                // If no later copy exists, the original position is used, and the
                                // recursion below stops because the index did not change.
                                if (indexToRemove == -1)
                                {
                                    indexToRemove = originalIndex;
                                }

                                alreadyElements.Add(subElement);

                                //sai do loop, já foi processado changeando o indexToRemove para nova procurade de acordo
                                break;
                            }
                        }
                    }
                }

                if (subElement.ElementGuid == element.ElementGuid)
                {
                    // Only group tags after the current element in the layout are checked. A plain
                    // tag stops the scan at its own position.
                    isOtherParent = true;
                    if (subElement.ElementType == ElementTypeEnum.Tag)
                    {
                        break;
                    }
                }
            }

            // A changed index is checked again, since the new position may itself lie before yet
            // another group.
            if (originalIndex != indexToRemove)
            {
                // The recursive call passes the groups already handled.
                indexToRemove = VerifyIndexToRemove(document, element, elements, indexToRemove, currentTagNode,
                                        alreadyElements);
            }

            return indexToRemove;
        }

        /// <summary>
        /// Extrai o Xpath atual a ser validado durante o processamento
        /// </summary>
        /// <returns></returns>
        private string ExtractXPathToValidate()
        {
            var xPathToValidate = _parserContext.CurrentXPathElement;

            // Index brackets are swapped for parentheses one at a time so the loop ends: each pass
            // removes one "[...]" pair. An empty "[]" is dropped completely. Example:
            // "Root[1]/Item[2]" becomes "Root(1)/Item(2)" and then "Root[1]/Item[2]" again.
            while (xPathToValidate.Contains("["))
            {
                int indexInitialBracket = xPathToValidate.IndexOf("[", StringComparison.Ordinal);
                if (indexInitialBracket > -1)
                {
                    var indexFinalBracket = xPathToValidate.IndexOf("]", StringComparison.Ordinal);
                    if (indexFinalBracket > -1)
                    {
                        var chunckReplace = xPathToValidate.Substring(indexInitialBracket + 1,
                            indexFinalBracket - indexInitialBracket - 1);
                        xPathToValidate = xPathToValidate.Remove(indexInitialBracket,
                            indexFinalBracket - indexInitialBracket + 1);
                        if (chunckReplace.Length > 0)
                        {
                            xPathToValidate = xPathToValidate.Insert(indexInitialBracket, "(" + chunckReplace + ")");
                        }
                    }
                }
            }

            // Turns the temporary parentheses back into XPath index brackets. Any literal "(" or
            // ")" in a name is converted as well.
            xPathToValidate = xPathToValidate.Replace("(", "[").Replace(")", "]");

            List<string> splitedXpath = xPathToValidate.Split('/').ToList();
            List<int> indexNotFounded = new List<int>();

            var countSplitedXpath = splitedXpath.Count;
            // Every segment except the last that has no index is dropped. These are choice,
            // sequence and unordered-group names that are in the path but are not real XML
            // elements. Example: "Root[1]/Choice/Item[2]/Code" becomes "Root[1]/Item[2]/Code".
            for (int i = 0; i < countSplitedXpath; i++)
            {
                if (!splitedXpath[i].EndsWith("]") && countSplitedXpath - 1 > i)
                {
                    indexNotFounded.Add(i);
                }
            }

            if (indexNotFounded.Count > 0)
            {
                // Removes from the highest index down, so the positions of the segments still to
                // be removed do not shift.
                indexNotFounded.Reverse();

                foreach (var index in indexNotFounded)
                {
                    splitedXpath.RemoveAt(index);
                }

                xPathToValidate = string.Join("/", splitedXpath);
            }

            return xPathToValidate;
        }

        /// <summary>
        /// Retorna o tipo da tag conforme o dado na coleção do XmlHelper
        /// </summary>
        /// <param name="xmlNode">Nó com os dados carregados</param>
        private TypeOfTagEnum GetTypeOfTag(XmlNode xmlNode)
        {
            //Caso a tag possua conteúdo
            if (xmlNode.InnerXml.Length > 0)
            {
                //Caso não possua atributo, é do tipo "TagWithContent"
                if (xmlNode.Attributes == null)
                {
                    return TypeOfTagEnum.TagWithContent;
                }
                else if (xmlNode.Attributes.Count == 0)
                {
                    return TypeOfTagEnum.TagWithContent;
                }

                return TypeOfTagEnum.TagWithContentWithAttribute;
            }

            // An empty node that is written as "<a></a>" and not self-closed falls through to the
            // checks below and is classified only by its attributes.
            if (xmlNode.OuterXml.EndsWith("/>"))
            {
                if (xmlNode.Attributes == null)
                {
                    return TypeOfTagEnum.TagWithContent;
                }
                else if (xmlNode.Attributes.Count > 0)
                {
                    return TypeOfTagEnum.TagWithoutContentWithAttribute;
                }

                return TypeOfTagEnum.TagWithoutContentWithoutAttribute;
            }

            if (xmlNode.Attributes != null)
            {
                if (xmlNode.Attributes.Count > 0)
                {
                    return TypeOfTagEnum.TagWithContentWithAttribute;
                }

                return TypeOfTagEnum.TagWithContent;
            }

            return TypeOfTagEnum.TagWithContent;
        }

        /// <summary>
        /// Verifica o valor da tag, quando é diferente de TagWithContent
        /// </summary>
        /// <param name="document">Documento para recuperar a tag do namespace</param>
        /// <param name="element">Conteúdo configurado no layout</param>
        /// <param name="isProcessInOrder">Indica se deve ser processado na ordem correta do documento</param>
        /// <param name="typeOfTag">Tipo da tag</param>
        /// <param name="currentTagNode">Nó contendo o cpnteúdo</param>
        /// <returns></returns>
        private string ExtractValueByGeneralTypes(string document, ElementVO element,
            bool isProcessInOrder, TypeOfTagEnum typeOfTag, XmlNode currentTagNode)
        {
            string initialTagToFind = MountInitalTagToFind(element, typeOfTag);

            // Out of order, the tag may be anywhere in the text. In order, it has to be at the
            // head.
            if (document.TrimStart().StartsWith(initialTagToFind, StringComparison.Ordinal) && isProcessInOrder || !isProcessInOrder)
            {
                var indexBeginExit = document.IndexOf(initialTagToFind, StringComparison.Ordinal);

                //Verifica se o valor encontrado está dentro de uma tag CDATA
                indexBeginExit = VerifyValueStayInCData(document, indexBeginExit);

                // A tag that is not the current group itself is rejected when it is found after
                // the next opening of the enclosing group, since that copy belongs to a later
                // group occurrence.
                if (element.Name != _parserContext.LastParentGroupTagName)
                {
                    indexBeginExit = VerifyParentTagIsValid(document, indexBeginExit);
                }

                if (indexBeginExit != -1)
                {
                    indexBeginExit += initialTagToFind.Length;

                    var finalTagToFind = "</" + element.Name + ">";

                    var finalIndex = finalTagToFind.Length;

                    int indexEndExit = indexBeginExit;
                    indexEndExit = document.IndexOf(finalTagToFind,
                        indexEndExit, StringComparison.Ordinal);

                    indexEndExit = VerifyIndexCaseCDataValue(document, indexBeginExit, indexEndExit);

                    var hasBeenFoundTagWithAttributeInBegin = false;
                    // A tag with attributes and no content has no closing tag. Its value ends at
                    // "/>" and two characters are removed instead of the closing tag.
                    if (indexEndExit == -1)
                    {
                        if (typeOfTag == TypeOfTagEnum.TagWithoutContentWithAttribute)
                        {
                            indexEndExit = document.IndexOf("/>", indexBeginExit, StringComparison.Ordinal);

                            finalIndex = "/>".Length;
                            hasBeenFoundTagWithAttributeInBegin = true;
                        }
                    }

                    if (indexEndExit > -1 && indexEndExit >= indexBeginExit)
                    {
                        string valueExit = document.Substring(indexBeginExit,
                        indexEndExit - indexBeginExit);

                        if (!string.IsNullOrEmpty(_parserContext.CurrentDocument))
                        {
                            // With the opening tag searched as "<Name" (attributes allowed), the
                            // extracted text still starts with the remaining ">", which is
                            // stripped here.
                            if (valueExit.TrimStart().StartsWith(">", StringComparison.Ordinal))
                            {
                                valueExit = valueExit.TrimStart().Remove(0, 1);
                            }

                            if (IsGroupTagOrTagWithAttributes(element))
                            {
                                ProcessValidTagWithAttributes(document, element, currentTagNode, 
                                    indexBeginExit, initialTagToFind, hasBeenFoundTagWithAttributeInBegin, indexEndExit, finalIndex);
                            }
                            else
                            {
                                ProcessValidTagWithoutAttribute(document, indexBeginExit,
                                    initialTagToFind, indexEndExit, finalTagToFind);
                            }
                        }

                        return valueExit;
                    }
                }
            }

            //Mostra mensagem de valor considerado inválido
            if (isProcessInOrder)
            {
                WriteContainsInvalidContent(document);
            }

            //Mostra mensagem de requerido mesmo sem encontrar ela no template
            if (!_parserContext.ContainsInvalidContent && element.IsRequired)
            {
                WriteTagIsRequiredMessage(element);
            }

            return null;
        }

        /// <summary>
        /// Verifica se a tag atual pertence do tipo configurado, se não for, muda o valor do index
        /// para uma posição segura de processamento continuando o log de erros 
        /// </summary>
        /// <param name="document">Documento em processamento</param>
        /// <param name="initialIndex">Posição inicial do tratamento</param>
        /// <returns></returns>
        private int VerifyParentTagIsValid(string document, int initialIndex)
        {
            // Only the first opening of the enclosing group in the text is compared, using its
            // name without ">" so that tags with attributes also match.
            var parentTagName = "<" + _parserContext.LastParentGroupTagName;
            var lastParentGroupTagNameIndex = document.IndexOf(parentTagName, StringComparison.Ordinal);
            if (lastParentGroupTagNameIndex > -1 && initialIndex > lastParentGroupTagNameIndex)
            {
                initialIndex = -1;
            }
            return initialIndex;
        }

        /// <summary>
        /// Processa uma tag válida que não está configurada para ser colocada apenas
        /// na variável CurrentDocument para ser novamente processada nas próximas verificações
        /// 
        /// Este método avalia tags que NÃO SÃO TAG GRUPO e NÃO POSSUEM ATRIBUTO
        /// 
        /// </summary>
        /// <param name="document">Documento original</param>
        /// <param name="initialIndex">Index inicial (início marcação conf. no parametro InitialTagToFind)</param>
        /// <param name="initalTagToFind">Tag Inicial do Processamento concatenado o '>'</param>
        /// <param name="finalIndex">Index final (início marcação conf. no parametro ExitTagToFind)</param>
        /// <param name="finalTagToFind">Tag Final do Processamento concatenado o '>'</param>
        private void ProcessValidTagWithoutAttribute(string document, int initialIndex, string initalTagToFind,
            int finalIndex, string finalTagToFind)
        {
            // A next "<" before the closing tag means the value holds markup. In that case the
            // remaining document is not cut here.
            var nextOpeningTagIndex = document.IndexOf("<", (initialIndex + initalTagToFind.Length) + 1, StringComparison.Ordinal);

            //Verifica se a extração do valor da tag Cdata atual está dentro do novo sub-conteúdo
            nextOpeningTagIndex = VerifyValueStayInCData(document, nextOpeningTagIndex);

            if (nextOpeningTagIndex == -1 && document.Length > finalIndex + finalTagToFind.Length)
            {
                nextOpeningTagIndex = document.IndexOf("<", (finalIndex + finalTagToFind.Length), StringComparison.Ordinal);
            }

            if (nextOpeningTagIndex >= finalIndex)
            {
                // initialIndex points just after the opening tag. Example: in "<a>xy</a>",
                // initialIndex = 3 and finalIndex = 5, so the removal starts at 0 and removes 5 -
                // 3 + 4 + 3 = 9 characters, which is the whole element.
                var initialTagIndex = initialIndex - initalTagToFind.Length;
                var countCharToRemove = finalIndex - initialIndex + finalTagToFind.Length + initalTagToFind.Length;

                _parserContext.CurrentDocument = document.Remove(initialTagIndex, countCharToRemove);
            }
            else if (nextOpeningTagIndex == -1)
            {
                _parserContext.CurrentDocument = string.Empty;
            }
        }

        /// <summary>
        /// Processa uma tag válida que não está configurada para ser colocada apenas
        /// na variável CurrentDocument para ser novamente processada nas próximas verificações
        /// 
        /// Este método trata tagGrupo e/ou tags que possui atributos
        /// </summary>
        /// <param name="document">Documento original</param>
        /// <param name="element">Tag/TagGroup</param>
        /// <param name="currentTagNode">Tag (XmlNode)</param>
        /// <param name="initialIndex">Index inicial conf. no parametro InitialTagToFind</param>
        /// <param name="initalTagToFind">Tag Inicial do Processamento concatenado o '>'</param>
        /// <param name="isClosingTagWithAttributes">Indica se a tag que está no finalTagToFind contém atributo</param>
        /// <param name="finalIndex">Index final conf. no parametro ExitTagToFind</param>
        /// <param name="finalTagLength">Tag Final do Processamento concatenado o '>'</param>
        private void ProcessValidTagWithAttributes(string document, ElementVO element, XmlNode currentTagNode, int initialIndex, string initalTagToFind,
            bool isClosingTagWithAttributes, int finalIndex, int finalTagLength)
        {
            // Removes the opening "<Name" text. The closing tag then sits initalTagToFind.Length
            // characters earlier, which is why the next Remove subtracts that length.
            _parserContext.CurrentDocument = document.Remove(initialIndex - initalTagToFind.Length, initalTagToFind.Length);

            if (!isClosingTagWithAttributes)
            {
                _parserContext.CurrentDocument = _parserContext.CurrentDocument.Remove(finalIndex - initalTagToFind.Length,
                    finalTagLength);
            }
            // With no attributes, the ">" left after "<Name" is one stray character at the removal
            // point. It is removed for tags, and for group tags only when the layout gives them
            // attributes.
            if (currentTagNode.Attributes != null && currentTagNode.Attributes.Count == 0)
            {
                bool removeFinalCloseTag = false;
                if (element.GetType() == typeof(TagElementVO))
                {
                    removeFinalCloseTag = true;
                }
                else if (element.GetType() == typeof(GroupTagElementVO))
                {
                    if (this.GroupTagContainsAttribute(element as GroupTagElementVO))
                        removeFinalCloseTag = true;
                }

                if (removeFinalCloseTag)
                {
                    _parserContext.CurrentDocument = _parserContext.CurrentDocument.Remove(initialIndex - initalTagToFind.Length, 1);
                }
            }

            if (_parserContext.CurrentDocument.TrimStart().StartsWith(">", StringComparison.Ordinal))
            {
                _parserContext.CurrentDocument = _parserContext.CurrentDocument.TrimStart().Remove(0, 1);
            }
        }

        /// <summary>
        /// Verifica se o GroupTag contém atributos
        /// </summary>
        /// <param name="withChildrenElement"></param>
        /// <returns></returns>
        private bool GroupTagContainsAttribute(WithChildrenElementVO withChildrenElement)
        {
            if (withChildrenElement.Elements.Count > 0)
            {
                foreach (var childElement in withChildrenElement.Elements)
                {
                    if (childElement.ElementType == ElementTypeEnum.Atributo)
                    {
                        return true;
                    }

                    if (childElement.ElementType == ElementTypeEnum.GrupoSemOrdem
                        || childElement.ElementType == ElementTypeEnum.Escolha)
                    {
                        var groupWithOrder = (WithChildrenElementVO)childElement;
                        if (this.GroupTagContainsAttribute(groupWithOrder))
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Escreve mensagem no Results
        /// </summary>
        /// <param name="document">Documento para recuperar o value inválido</param>
        private void WriteContainsInvalidContent(string document)
        {
            _parserContext.ContainsInvalidContent = true;

            WriteGroupTagNameWithErrorMessage();

            //Escreve o valor inválido na Results
            WriteInvalidContentMessage(document);
        }

        private void WriteGroupTagNameWithErrorMessage()
        {
            // Cuts the XPath back to the group that holds the invalid content. For a group the cut
            // keeps its "[n]" index; for a choice it goes back to the "/" before the choice name.
            var itemIndex = _parserContext.CurrentXPathElement.LastIndexOf(_parserContext.LastParentGroupTagName, StringComparison.Ordinal);
            if (itemIndex > -1)
            {
                //Caso seja um Choice, seleciona o caracter '/' o mesmo
                if (_parserContext.GroupElementType != ElementTypeEnum.Escolha)
                {
                    itemIndex = _parserContext.CurrentXPathElement.IndexOf("]", itemIndex + 1, StringComparison.Ordinal);
                    itemIndex++;
                }
                else
                {
                    itemIndex--;
                }

                // If no "]" follows, IndexOf gives -1 and the increment makes it 0, which clears
                // the path.
                if (itemIndex < _parserContext.CurrentXPathElement.Length)
                {
                    _parserContext.CurrentXPathElement =
                        _parserContext.CurrentXPathElement.Remove(itemIndex);
                }
            }

            _parserContext.ResultMessage.WriteErrorMessage(ValidationKindErrorEnum.Layout, "A tag Grupo: '{0}', possui conteúdo inválido",
                _parserContext.CurrentXPathElement);
        }

        /// <summary>
        /// Realiza a extração dos valores e tags que foram processados de falhos com xml válido
        /// </summary>
        /// <param name="document">Documento processado</param>
        /// <param name="element">Tag atual processada</param>
        /// <param name="isProcessInOrder">Informa se deve ser processado de forma fora da ordem atual do documento</param>
        /// <returns></returns>
        private string ExtractValueByClosingTag(string document, ElementVO element, bool isProcessInOrder)
        {
            var originalDocument = document;
            document = VerifyIsContainsCompletionTag(document, element, isProcessInOrder);

            // Returning string.Empty marks the empty tag as present. The required message is
            // written only when nothing was removed.
            if (element.IsRequired && originalDocument == document)
            {
                _parserContext.ResultMessage.WriteErrorMessage(ValidationKindErrorEnum.Layout,
                    "A tag: '{0}' não foi encontrada e é requerida", _parserContext.CurrentXPathElement);
            }

            return string.Empty;
        }

        /// <summary>
        /// Verifica se é um elemento requerido para escrever a mensagem
        /// </summary>
        /// <param name="element">Elemento sendo processado</param>
        private void WriteTagIsRequiredMessage(ElementVO element)
        {
            // Missing tags are not reported inside a choice, or inside a group whose parent is a
            // choice. In those cases the choice reports the outcome as a whole.
            if (_parserContext.ParentIsRequired &&
                _parserContext.GroupElementType != ElementTypeEnum.Escolha)
            {
                if (_parserContext.GroupElementType != ElementTypeEnum.Sequencia)
                {
                    if ((_parserContext.GroupElementType != ElementTypeEnum.Grupo)
                        || (_parserContext.ParentGroupTypeElement != ElementTypeEnum.Escolha))
                    {
                        _parserContext.ResultMessage.WriteErrorMessage(ValidationKindErrorEnum.Layout,
                                 "A tag: '{0}' não foi encontrada e é requerida",
                                 string.IsNullOrEmpty(_parserContext.CurrentXPathElement) ? element.Name : _parserContext.CurrentXPathElement
                                 );
                    }
                }
                else
                {
                    // Inside a sequence, a tag directly under a "/Choice" segment is not reported
                    // as missing.
                    var itemIndex = _parserContext.CurrentXPathElement.LastIndexOf("/" + element.Name, StringComparison.Ordinal);

                    if (itemIndex > -1 && !_parserContext.CurrentXPathElement.Remove(itemIndex).EndsWith("/Choice"))
                    {
                        _parserContext.ResultMessage.WriteErrorMessage(ValidationKindErrorEnum.Layout,
                        "A tag: '{0}' não foi encontrada e é requerida",
                        string.IsNullOrEmpty(_parserContext.CurrentXPathElement) ? element.Name : _parserContext.CurrentXPathElement);
                    }
                }
            }
        }

        /// <summary>
        /// Realiza a extração dos valores e tags que foram processados de falhos com xml inválidos
        /// </summary>
        /// <param name="document">Documento processado</param>
        /// <param name="element">Tag atual processada</param>
        /// <param name="isProcessInOrder">Informa se deve ser processado de forma fora da ordem atual do documento</param>
        /// <returns></returns>
        private string ProcessByInvalidXml(string document, ElementVO element, bool isProcessInOrder)
        {
            var initialTagToFind = MountInitalTagToFind(element);

            //Realiza o processamento caso a marcação inicial da tag seja igual a tag necessitando ser processada
            if ((document.TrimStart().StartsWith(initialTagToFind, StringComparison.Ordinal) && isProcessInOrder) || !isProcessInOrder)
            {
                //Procura pela proxima marcação de inicio da tag
                var beginExitValue = document.IndexOf(initialTagToFind, StringComparison.Ordinal);

                //Verifica se a tag configurada com atributos foi encontrada sem atributos
                var exitTagToFind = "<" + element.Name + ">";
                var exitTagFountAndNotSearch = document.IndexOf(exitTagToFind, StringComparison.Ordinal);

                var isTagWithAttributeFountedAndNotFoundedDesired = false;

                // If the first match of "<Name" is the plain "<Name>", a tag configured with
                // attributes arrived without them. The flag is cleared while parsing and set back
                // by UpdateContainsAttribute before each return.
                if (beginExitValue == exitTagFountAndNotSearch)
                {
                    initialTagToFind = exitTagToFind;
                    if (element.GetType() == typeof(TagElementVO))
                    {
                        TagElementVO tagElement = element as TagElementVO;
                        if (tagElement != null && tagElement.IsContainsAttribute)
                        {
                            tagElement.IsContainsAttribute = false;
                            isTagWithAttributeFountedAndNotFoundedDesired = true;
                        }
                    }
                }

                //Verifica se a extração do valor da tag até a próxima encontrada
                beginExitValue = VerifyValueStayInCData(document, beginExitValue);
                if (beginExitValue != -1)
                {
                    //Procura a marcação final da tag
                    var finalTagToFind = "</" + element.Name + ">";

                    var finalTagLength = finalTagToFind.Length;

                    int endExitValue = beginExitValue;
                    //Procura a próxima
                    endExitValue = document.IndexOf(finalTagToFind,
                        endExitValue, StringComparison.Ordinal);

                    endExitValue = VerifyIndexCaseCDataValue(document, beginExitValue, endExitValue);

                    var hasBeenFoundTagWithAttributeInBegin = false;

                    //Quando é utilizado o Not Create Group Tag Only Child e possui um único elemento de configuração deste tipo
                    //evita o retorno estranho durante o processamento
                    var possibleIndexOfNextTag = document.IndexOf(initialTagToFind, beginExitValue + initialTagToFind.Length, StringComparison.Ordinal);
                    if (possibleIndexOfNextTag > -1 && possibleIndexOfNextTag < endExitValue)
                    {
                        endExitValue = -1;
                    }

                    if (endExitValue == -1)
                    {
                        //Procura se existe alguma tag com atributos e que esteja com letra maiúscula ou minúscula
                        //Desta forma, procuramos a próxima marcação '/>' caso não seja encontrada nenhuma finalização de tag
                        endExitValue = document.IndexOf("/>", beginExitValue, StringComparison.Ordinal);

                        var possibleIndexOfNextTagFromOpenTag = document.IndexOf("<", beginExitValue, StringComparison.Ordinal);
                        // "/>" only counts as the end when no other tag opens before it. Otherwise
                        // the "/>" belongs to a later element.
                        if (endExitValue > possibleIndexOfNextTagFromOpenTag)
                        {
                            endExitValue = -1;
                        }

                        //Nos casos de layout com o not create only child, o parser pode pegar na sombrinha preenchimento fora do contexto atual
                        if (possibleIndexOfNextTag > -1 && possibleIndexOfNextTag < endExitValue)
                        {
                            endExitValue = -1;
                        }

                        if (endExitValue > -1)
                        {
                            finalTagLength = 2;
                            hasBeenFoundTagWithAttributeInBegin = true;
                        }
                        else
                        {
                            UpdateContainsAttribute(element, isTagWithAttributeFountedAndNotFoundedDesired);
                            return WriteClosingTagIsRequired();
                        }
                    }

                    if (endExitValue > -1 && endExitValue >= beginExitValue)
                    {
                        var valueExit = document.Substring(beginExitValue + initialTagToFind.Length,
                        endExitValue - beginExitValue - initialTagToFind.Length);

                        if (!string.IsNullOrEmpty(_parserContext.CurrentDocument))
                        {
                            if (IsGroupTagOrTagWithAttributes(element))
                            {
                                ProcessInvalidTagWithAttributes(document, beginExitValue,
                                initialTagToFind, hasBeenFoundTagWithAttributeInBegin,
                                endExitValue, finalTagLength);
                            }
                            else
                            {
                                if (ProcessInvalidTagWithoutAttributes(document, beginExitValue,
                                    initialTagToFind, endExitValue, finalTagToFind))
                                {
                                    if (!string.IsNullOrEmpty(valueExit))
                                    {
                                        var initialIndex = beginExitValue;

                                        var countChars = endExitValue - beginExitValue + finalTagToFind.Length;

                                        _parserContext.CurrentDocument = document.Remove(initialIndex, countChars);

                                        // Without a CDATA wrapper, markup inside a value is
                                        // escaped so the stored value is text and not further
                                        // tags.
                                        if (!(valueExit.TrimStart().StartsWith("<![CDATA", StringComparison.Ordinal)))
                                        {
                                            valueExit = valueExit.Replace("<", "&lt;").Replace(">", "&gt;");
                                        }
                                    }
                                    else
                                    {
                                        UpdateContainsAttribute(element, isTagWithAttributeFountedAndNotFoundedDesired);
                                        return valueExit;
                                    }
                                }
                            }

                            // Opening tags searched without ">" leave the rest of the tag, such as
                            // attributes and ">" or "/>", in the document. That rest is removed
                            // here.
                            if (!initialTagToFind.EndsWith(">")
                                && !_parserContext.CurrentDocument.StartsWith(">", StringComparison.Ordinal))
                            {
                                var nextClosingTagIndex = _parserContext.CurrentDocument.IndexOf(">", StringComparison.Ordinal);
                                var nextOpeningTagIndex = _parserContext.CurrentDocument.IndexOf("<", StringComparison.Ordinal);
                                if (nextClosingTagIndex > -1 && nextClosingTagIndex < nextOpeningTagIndex)
                                {
                                    //garante que o '/>' está sendo removidos nos casos de xml com tags de abertura e fechamento
                                    var indexStartCharsTagCloseFineVersion =
                                        _parserContext.CurrentDocument.IndexOf("/>", StringComparison.Ordinal);

                                    if (indexStartCharsTagCloseFineVersion > -1)
                                    {
                                        // A "/>" right before the next ">" is removed as two
                                        // characters. Otherwise only the ">" is removed.
                                        if (nextClosingTagIndex - indexStartCharsTagCloseFineVersion == 1)
                                        {
                                            _parserContext.CurrentDocument =
                                                _parserContext.CurrentDocument.Remove(nextClosingTagIndex - 1, 2);
                                        }
                                        else
                                        {
                                            _parserContext.CurrentDocument =
                                                _parserContext.CurrentDocument.Remove(nextClosingTagIndex, 1);
                                        }
                                    }
                                    else
                                    {
                                        _parserContext.CurrentDocument =
                                            _parserContext.CurrentDocument.Remove(nextClosingTagIndex, 1);
                                    }
                                }
                                else if (nextClosingTagIndex > -1 && nextOpeningTagIndex == -1)
                                {
                                    _parserContext.CurrentDocument =
                                            _parserContext.CurrentDocument.Remove(nextClosingTagIndex);
                                }
                                else
                                {
                                    UpdateContainsAttribute(element, isTagWithAttributeFountedAndNotFoundedDesired);
                                    return WriteClosingTagIsRequired();
                                }
                            }
                            else
                            {
                                if (_parserContext.CurrentDocument.StartsWith(">", StringComparison.Ordinal))
                                {
                                    var nextClosingTagIndex =
                                        _parserContext.CurrentDocument.IndexOf(">", StringComparison.Ordinal);
                                    var nextOpeningTagIndex = _parserContext.CurrentDocument.IndexOf("<", StringComparison.Ordinal);
                                    if (nextClosingTagIndex > -1 && nextClosingTagIndex < nextOpeningTagIndex)
                                    {
                                        _parserContext.CurrentDocument =
                                            _parserContext.CurrentDocument.Remove(nextClosingTagIndex, 1);
                                    }
                                }

                                if (!string.IsNullOrEmpty(valueExit))
                                {
                                    UpdateContainsAttribute(element, isTagWithAttributeFountedAndNotFoundedDesired);
                                    return valueExit;
                                }

                                UpdateContainsAttribute(element, isTagWithAttributeFountedAndNotFoundedDesired);
                                return null;
                            }
                        }

                        UpdateContainsAttribute(element, isTagWithAttributeFountedAndNotFoundedDesired);
                        return valueExit;
                    }
                }
                else if (ProcessCompletionTag(document, element, isProcessInOrder))
                {
                    return string.Empty;
                }
            }
            else
            {
                //Verifica se o elemento é de fechamento
                if (ProcessCompletionTag(document, element, true))
                {
                    return string.Empty;
                }
                else
                {
                    //Verifica se o elemento está fora do contexto da ordem esperada
                    var indexOf = _parserContext.CurrentDocument.IndexOf(initialTagToFind, StringComparison.Ordinal);

                    if (indexOf > -1)
                    {
                        //Verifica se já foi fechada tag da próxima tag
                        //procura pela tag de finalizção do próximo Elemento
                        var nextClosingTagIndex = _parserContext.CurrentDocument.IndexOf(">", indexOf, StringComparison.Ordinal);

                        var finalTag = "</" + element.Name + ">";

                        var nextOpeningTagIndex = _parserContext.CurrentDocument.IndexOf(finalTag, nextClosingTagIndex + 1, StringComparison.Ordinal);

                        if (nextOpeningTagIndex > -1)
                        {
                            //verifica se a última coisa encontrada na tag está com fechamento
                            var nextEndExitTag = _parserContext.CurrentDocument.IndexOf("<", nextOpeningTagIndex + 1, StringComparison.Ordinal);

                            nextClosingTagIndex = _parserContext.CurrentDocument.IndexOf(">", nextOpeningTagIndex, StringComparison.Ordinal);

                            if (nextClosingTagIndex > -1 && nextClosingTagIndex < nextEndExitTag)
                            {
                                //garante que o '/>' está sendo removidos nos casos de xml com tags de abertura e fechamento
                                var startCharsTagCloseFineVersion = _parserContext.CurrentDocument.IndexOf("/>", StringComparison.Ordinal);

                                if (startCharsTagCloseFineVersion > -1)
                                {
                                    if (nextClosingTagIndex - startCharsTagCloseFineVersion == 1)
                                    {
                                        _parserContext.CurrentDocument =
                                            _parserContext.CurrentDocument.Remove(nextClosingTagIndex - 1, 2);
                                    }
                                    else if (_parserContext.CurrentDocument.Substring(
                                        nextClosingTagIndex - finalTag.Length + 1, finalTag.Length - 1) != "</" +
                                                            element.Name)
                                    {
                                        _parserContext.CurrentDocument =
                                            _parserContext.CurrentDocument.Remove(nextClosingTagIndex, 1);
                                    }
                                }
                                else
                                {
                                    finalTag = "</" + element.Name;

                                    bool allowRemove = true;

                                    if (element.ParentWithChildrenElement != null)
                                    {
                                        var finalTagParent = "</" + element.ParentWithChildrenElement.Name + ">";

                                        var indexOfCloseTagParent =
                                            _parserContext.CurrentDocument.IndexOf(finalTagParent, StringComparison.Ordinal);

                                        //Verfica se garante que será mantida a caract. de fechamento do obj. pai
                                        if (_parserContext.CurrentDocument.IndexOf(initialTagToFind,
                                            StringComparison.Ordinal) < indexOfCloseTagParent)
                                        {
                                            allowRemove = false;
                                        }
                                    }

                                    if (allowRemove &&
                                        _parserContext.CurrentDocument.Substring(
                                        nextClosingTagIndex - finalTag.Length, finalTag.Length) != finalTag)
                                    {
                                        _parserContext.CurrentDocument =
                                            _parserContext.CurrentDocument.Remove(nextClosingTagIndex, 1);
                                    }
                                }
                            }
                            else
                            {
                                // Neither a closing marker nor a next tag can be matched, so the
                                // rest of the document is reported as invalid content and
                                // processing stops.
                                _parserContext.ContainsInvalidContent = true;
                                WriteInvalidContentMessage(_parserContext.CurrentDocument);
                            }
                        }
                        else
                        {
                            //Erro foi disparado no início do processamento
                            return string.Empty;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Atualiza o atributo caso não tenha configurado para colocar o IsContainsAttribute caulado
        /// com valor True, ele atribuirá este valor novamente
        /// </summary>
        /// <param name="element">Element a ser verificado</param>
        /// <param name="isToChangeIsContainsAttributeAfter">Atribui o valor true</param>
        private static void UpdateContainsAttribute(ElementVO element, bool isToChangeIsContainsAttributeAfter)
        {
            if (isToChangeIsContainsAttributeAfter)
            {
                TagElementVO tagElement = element as TagElementVO;
                if (tagElement != null && tagElement.IsContainsAttribute == false)
                {
                    tagElement.IsContainsAttribute = true;
                }
            }
        }

        /// <summary>
        /// Processa uma tag inválida que pode ser colocada na variável CurrentDocument para
        /// ser novamente processada nas próximas verificações
        /// 
        /// Este método trata tagGrupo e/ou tags que possui atributos
        /// </summary>
        /// <param name="document">Documento original</param>
        /// <param name="initialIndex">Index inicial conf. no parametro InitialTagToFind</param>
        /// <param name="initalTagToFind">Tag Inicial do Processamento concatenado o '>'</param>
        /// <param name="isClosingTagWithAttributes">Indica se a tag que está no finalTagToFind contém atributo</param>
        /// <param name="finalIndex">Index final conf. no parametro ExitTagToFind</param>
        /// <param name="finalTagLength">Tag Final do Processamento concatenado o '>'</param>
        private void ProcessInvalidTagWithAttributes(string document, int initialIndex, string initalTagToFind,
            bool isClosingTagWithAttributes, int finalIndex, int finalTagLength)
        {
            // The opening-tag text is removed; without a "/>" ending, the closing tag is removed
            // as well.
            _parserContext.CurrentDocument = document.Remove(initialIndex, initalTagToFind.Length);

            if (!isClosingTagWithAttributes)
            {
                _parserContext.CurrentDocument = _parserContext.CurrentDocument.TrimEnd().Remove(finalIndex - initalTagToFind.Length,
                    finalTagLength);
            }
        }

        /// <summary>
        /// Processa uma tag inválida que não está configurada para ser colocada apenas
        /// na variável CurrentDocument para ser novamente processada nas próximas verificações
        /// 
        /// Este método avalia tags que NÃO SÃO TAG GRUPO e NÃO POSSUEM ATRIBUTO
        /// 
        /// </summary>
        /// <param name="document">Documento original</param>
        /// <param name="initialIndex">Index inicial (início marcação conf. no parametro InitialTagToFind)</param>
        /// <param name="initalTagToFind">Tag Inicial do Processamento concatenado o '>'</param>
        /// <param name="finalIndex">Index final (início marcação conf. no parametro ExitTagToFind)</param>
        /// <param name="finalTagToFind">Tag Final do Processamento concatenado o '>'</param>
        /// <returns></returns>
        private bool ProcessInvalidTagWithoutAttributes(string document, int initialIndex, string initalTagToFind,
            int finalIndex, string finalTagToFind)
        {
            // A next "<" before the closing tag means nested markup. The whole remaining document
            // is then cleared and true is returned.
            if (document.IndexOf("<", (initialIndex) + 1, StringComparison.Ordinal) >= finalIndex)
            {
                var initialTagIndex = initialIndex;

                if (initialTagIndex < 0) initialTagIndex = 0;

                // With initialIndex at the "<" of the opening tag, this length covers the opening
                // tag, the value and the closing tag.
                var countCharToRemove = finalIndex - initialIndex + finalTagToFind.Length;

                _parserContext.CurrentDocument = document.Remove(initialTagIndex, countCharToRemove);
            }
            else
            {
                _parserContext.CurrentDocument = string.Empty;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Escreve mensagem descritiva dizendo que falta o fechamento da tag solicitada
        /// </summary>
        /// <returns></returns>
        private string WriteClosingTagIsRequired()
        {
            // Always returns null, so callers treat the tag as missing.
            _parserContext.ResultMessage.WriteErrorMessage(ValidationKindErrorEnum.Layout,
                   "Fechamento da tag: '{0}' requerido",
                   _parserContext.CurrentXPathElement);

            return null;
        }

        /// <summary>
        /// Processa o documento para validar se é um tag de fechamento válida (ONLINE)
        /// </summary>
        /// <param name="document">Documento para ser processado</param>
        /// <param name="element">Element configurado para processamento</param>
        /// <param name="isProcessInOrder">Indica se deve buscar no documento a tag de fehcamento ou não</param>
        /// <returns></returns>
        private bool ProcessCompletionTag(string document, ElementVO element, bool isProcessInOrder)
        {
            var originalDoc = document;
            document = this.VerifyIsContainsCompletionTag(document, element, isProcessInOrder);
            // Success is detected by a change in the text, which means the empty-element form was
            // present and removed.
            if (originalDoc != document)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Monta a tag inicial a ser localizada no document
        /// </summary>
        /// <param name="element">Elemento a ter a tag processada</param>
        /// <param name="typeOfTag">Type da tag, caso necessite alterar o valor padrão da tag inicial montada</param>
        /// <returns></returns>
        private string MountInitalTagToFind(ElementVO element, TypeOfTagEnum typeOfTag = TypeOfTagEnum.NotSet)
        {
            // Tags with attributes are searched as "<Name" without ">", so "<Name attr=...>"
            // matches. For group tags this happens only when the node is not plain TagWithContent.
            var initialTagToFind = "<" + element.Name + ">";

            if (element.GetType() == typeof(GroupTagElementVO))
            {
                GroupTagElementVO groupTagElement = element as GroupTagElementVO;
                if (groupTagElement != null)
                {
                    if (groupTagElement.IsContainsAttribute
                        && typeOfTag != TypeOfTagEnum.TagWithContent)
                    {
                        initialTagToFind = '<' + element.Name;
                    }
                }
            }
            else if (element.GetType() == typeof(TagElementVO))
            {
                TagElementVO tagElement = element as TagElementVO;
                if (tagElement != null)
                {
                    if (tagElement.IsContainsAttribute)
                    {
                        initialTagToFind = '<' + element.Name;
                    }
                }
            }

            return initialTagToFind;
        }

        /// <summary>
        /// Ajusta o index final caso o valor esteja dentro de uma tag CDATA
        /// </summary>
        /// <param name="document">Document atualmente procurado</param>
        /// <param name="initialIndex">Index do início do element procurado</param>
        /// <param name="finalIndex">Index da finalização do element procurado</param>
        /// <returns></returns>
        private int VerifyIndexCaseCDataValue(string document, int initialIndex, int finalIndex)
        {
            //Verifica se achou o index correto sendo que o beginExitValue é igual ao
            //prixeiro caracter do endValue
            if (document.Substring(initialIndex).TrimStart().StartsWith("<![CDATA[", StringComparison.Ordinal))
            {
                // The CDATA section and its "]]>" are searched from the start of the document. The
                // value's end is moved past "]]>", so a closing tag written inside the CDATA does
                // not end the value.
                var cDataTagIndex = document.IndexOf("<![CDATA[", StringComparison.Ordinal);
                if (cDataTagIndex > -1)
                {
                    if (finalIndex > cDataTagIndex)
                    {
                        var closingCDataTagIndex = document.IndexOf("]]>", StringComparison.Ordinal);
                        if (closingCDataTagIndex > -1)
                        {
                            finalIndex = closingCDataTagIndex + "]]>".Length;
                        }
                    }
                }
            }
            return finalIndex;
        }

        /// <summary>
        /// Verifica se o elemento é do tipo desejado do tagGrupo e/ou Tag com atributos
        /// </summary>
        /// <param name="element">Element a ser verificado</param>
        private bool IsGroupTagOrTagWithAttributes(ElementVO element)
        {
            bool isGroupTagOrTagWithAttributes = false;

            //Tag que possui sub elementos
            if (element.GetType() == typeof(GroupTagElementVO))
            {
                isGroupTagOrTagWithAttributes = true;
            }
            else
            {
                //Tag que possui atributos
                TagElementVO tagElement = element as TagElementVO;

                if (tagElement != null && tagElement.IsContainsAttribute)
                {
                    isGroupTagOrTagWithAttributes = true;
                }
            }

            return isGroupTagOrTagWithAttributes;
        }

        /// <summary>
        /// Escreve no Results o valor inválido para ser exibido
        /// </summary>
        /// <param name="document">Document para recuperar o valor inválido</param>
        private void WriteInvalidContentMessage(string document)
        {
            // Line breaks are removed so the remaining text can be found in the original text,
            // which had "\r\n" removed earlier.
            _parserContext.OriginalDocument = _parserContext.OriginalDocument.Replace("\r", "").Replace("\n", "");

            var indexOf = _parserContext.OriginalDocument.IndexOf(document, StringComparison.Ordinal);

            if (indexOf > -1)
            {
                _parserContext.CurrentDocument = _parserContext.OriginalDocument.Substring(indexOf);
            }

            // Drops lines that contain only whitespace from the reported content.
            string cleanDocument = Regex.Replace(_parserContext.CurrentDocument, @"^\s+$[\r\n]*", "", RegexOptions.Multiline);

            _parserContext.CurrentDocument = cleanDocument;

            _parserContext.ResultMessage.WriteErrorMessage(ValidationKindErrorEnum.InvalidContent, "Conteúdo inválido: '{0}'", cleanDocument);
        }

        /// <summary>
        /// Verifica se o final inepecionado do document é a tag que contém 
        /// </summary>
        /// <param name="document">Document original do Processamento</param>
        /// <param name="element">Tag sendo processado</param>
        /// <param name="isProcessInOrder">Indica que o processamento esteja em ordem</param>
        /// <returns></returns>
        private string VerifyIsContainsCompletionTag(string document, ElementVO element, bool isProcessInOrder)
        {
            // Both "<Name />" and "<Name/>" are accepted as an empty element. Out of order, the
            // spaced form is searched anywhere.
            var completionTagName = "<" + element.Name + " />";

            if (document.TrimStart().StartsWith(completionTagName, StringComparison.Ordinal) || !isProcessInOrder)
            {
                document = RemoveCompletionTagName(document, completionTagName);
            }
            else
            {
                // Caso a tag de fechamento não possua espaço antes do '/>'
                var completionTagNameWithoutSpace = "<" + element.Name + "/>";
                if (document.TrimStart().StartsWith(completionTagNameWithoutSpace, StringComparison.Ordinal))
                {
                    document = RemoveCompletionTagName(document, completionTagNameWithoutSpace);
                }
            }

            return document;
        }

        /// <summary>
        /// Remove a tag encontrada da exit gerada atual
        /// </summary>
        /// <param name="inputDocument">Document original para ser removido o conteúdo encontrado</param>
        /// <param name="completionTagName">Conteúdo a ser encontrado e caso exista removido
        /// da exit final</param>
        private string RemoveCompletionTagName(string inputDocument, string completionTagName)
        {
            // The index and the removal both use the trimmed text.
            var indexOfCompletionTag = inputDocument.TrimStart().IndexOf(completionTagName, StringComparison.Ordinal);

            if (indexOfCompletionTag > -1)
            {
                inputDocument = inputDocument.TrimStart().Remove(indexOfCompletionTag, completionTagName.Length);
                _parserContext.CurrentDocument = inputDocument;
            }

            return inputDocument;
        }

        /// <summary>
        /// Retorna os elementos contidos dentro dos elementos atuais, para que
        /// possam ser executados
        /// </summary>
        /// <param name="tagElement">Tag pai dos itens a serem processados</param>
        /// <param name="valueSubTag">Exit atual contida na tag de parâmetro</param>
        /// <returns></returns>
        private string ProcessElementsFromTag(TagElementVO tagElement, string valueSubTag)
        {
            _parserContext.ParentTagElement = tagElement;

            // The current document is saved and later restored. The attribute parsing below works
            // on valueSubTag only and must not consume the outer document.
            var originalContentDocument = _parserContext.CurrentDocument;
            //remove o conteúdo interno do parent para o processamento do TagGroup
            if (_xmlHelper == null)
            {
                var firstInitialElement = valueSubTag;
                if (valueSubTag.EndsWith(">", StringComparison.Ordinal))
                {
                    firstInitialElement = valueSubTag.Substring(0, valueSubTag.Length - 1);
                }
                var indexInitialElement = originalContentDocument.IndexOf(firstInitialElement, StringComparison.Ordinal);
                if (indexInitialElement > -1)
                {
                    originalContentDocument = originalContentDocument.Remove(indexInitialElement,
                        firstInitialElement.Length);
                }
            }

            //processa as informações contidas neste parent
            var indexFirstClosingTag = valueSubTag.IndexOf(">", StringComparison.Ordinal);
            // Only the part before the first ">" holds attributes. Example: "id=\"1\">text" gives
            // "id=\"1\"" for attributes and "text" as the value.
            var valueWithAttribute = indexFirstClosingTag > -1 ? valueSubTag.Substring(0, indexFirstClosingTag) : string.Empty;
            _parserContext.CurrentDocument = valueSubTag;
            ExecuteParserXml(valueWithAttribute, tagElement.Elements);

            //desta forma pode atribui o valor caso exista algum elemento que possa ser uma exit válida
            valueSubTag = indexFirstClosingTag > -1 ? valueSubTag.Substring(indexFirstClosingTag + 1) : valueSubTag;

            _parserContext.ParentTagElement = null;

            //realiza o processamento dos itens contidos
            var indexStartExibitasInvalids = _parserContext.CurrentDocument.IndexOf("<", StringComparison.Ordinal);

            _parserContext.CurrentDocument = originalContentDocument;
            if (!string.IsNullOrEmpty(_parserContext.CurrentDocument) && indexStartExibitasInvalids > 0)
            {
                // Text before the first "<" that the attribute parsing left behind is reported as
                // invalid, and then only that leading text is removed.
                string invalidContent = Regex.Replace(_parserContext.CurrentDocument, @"^\s+$[\r\n]*", "", RegexOptions.Multiline).TrimStart().TrimEnd();

                _parserContext.ResultMessage.WriteErrorMessage(ValidationKindErrorEnum.InvalidContent, "Conteúdo inválido: '{0}'", invalidContent);

                _parserContext.CurrentDocument =
                    _parserContext.CurrentDocument.Remove(0, indexStartExibitasInvalids);
            }

            return valueSubTag;
        }

        /// <summary>
        /// Realiza a validação do valor extraido da tag com o valor comparado pela tag configurada (ValuedElement) 
        /// </summary>
        /// <param name="tagElement">Elemento configurado no layout</param>
        /// <param name="valueSubTag">Exit da tag a ser comparada</param>
        private void ValidateTagValue(TagElementVO tagElement, string valueSubTag)
        {
            //Verifica se é sequencial caso informado no layout
            if (tagElement.IsSequential)
            {
                _valuedTagsValidatorHelper.VerifySequencialValue(tagElement, valueSubTag,
                    _parserContext.CurrentXPathElement);
                return;
            }

            //Verifica se é estático caso informado no layout
            if (tagElement.IsStaticValue)
            {
                _valuedTagsValidatorHelper.VerifyStaticValue(tagElement, valueSubTag,
                     _parserContext.CurrentXPathElement);
                return;
            }

            //Verifica se é do tipo de dado padrão
            _valuedTagsValidatorHelper.TryToConvertValue(tagElement, valueSubTag,
                _parserContext.CurrentXPathElement, _parserContext.ResultMessage);
        }

        /// <summary>
        /// Verifica se o document está vazio
        /// </summary>
        /// <param name="document">Documento</param>
        /// <param name="xmlLayout">Layout</param>
        private bool VerifyDocumentIsEmpty(string document, XmlLayoutVO xmlLayout)
        {
            // Whitespace-only input counts as empty, but only when the layout configures elements.
            // A layout with no elements accepts an empty document.
            return string.IsNullOrEmpty(document.Trim()) && xmlLayout.Elements.Count > 0;
        }

        private bool IsValidateLimitOfCaracters(XmlLayoutVO xmlLayout)
        {
            return xmlLayout.LimitOfCaracters > 0;
        }

        private bool DocumentHasMoreLimitOfCaracters(string document, XmlLayoutVO xmlLayout)
        {
            // The limit is exclusive: with LimitOfCaracters = 100, a 100-character document is
            // rejected and a 99-character one is accepted.
            return document.Length < xmlLayout.LimitOfCaracters;
        }

        /// <summary>
        /// Verifica se o processo de validação será feito por XSD, em caso positivo
        /// pode realizar validação do arquivo Xml
        /// </summary>
        /// <param name="xmlLayout">Layout do tipo Xml</param>
        /// <returns></returns>
        private bool IsXmlSchemaValidatorProcess(XmlLayoutVO xmlLayout)
        {
            return !string.IsNullOrEmpty(xmlLayout.XmlShemaValidatorPath);
        }

        /// <summary>
        /// Seta o resultado da execução do processamento
        /// </summary>
        private void SetAndValidateResultOfProcess(LayoutVO currentLayout)
        {
            // Text left after all elements were consumed is invalid content. It is reported once,
            // unless an invalid-content message already exists.
            if (!String.IsNullOrEmpty(_parserContext.CurrentDocument))
            {
                _parserContext.CurrentDocument = _parserContext.CurrentDocument.TrimStart().TrimEnd();
                var itens = _parserContext.ResultMessage.GetTransformationResultMessages();

                if (!string.IsNullOrEmpty(_parserContext.CurrentDocument))
                {
                    string cleanDocument = Regex.Replace(_parserContext.CurrentDocument, @"^\s+$[\r\n]*", "", RegexOptions.Multiline);
                    _parserContext.CurrentDocument = cleanDocument;

                    if (itens.Count == 0)
                    {
                        _parserContext.ResultMessage.WriteErrorMessage(ValidationKindErrorEnum.InvalidContent, "Conteúdo inválido: '{0}'", cleanDocument);
                    }
                    else
                    {
                        if (itens.All(transformationResultMessage =>
                            !transformationResultMessage.Message.StartsWith("Conteúdo inválido:", StringComparison.Ordinal)))
                            _parserContext.ResultMessage.WriteErrorMessage(ValidationKindErrorEnum.InvalidContent, "Conteúdo inválido: '{0}'", cleanDocument);
                    }
                }
            }

            _logManager.LogResultParser(currentLayout, _parserContext.ResultMessage.GetTransformationResultMessages(), LayoutTypeName);

            //Configura no parser result
            if (_parserContext.ResultMessage.GetTransformationResultMessages().Count == 0
                && string.IsNullOrEmpty(_parserContext.CurrentDocument))
            {
                _parserContext.ProcessParserResult = ProcessParserResultEnum.Successfully;
            }
        }

        /// <summary>
        /// Recria objetos utilizados na factory 
        /// </summary>
        private void ResetConfigurations(List<DataTypeVO> dataTypes = null)
        {
            // A new context is created for each run, and ParentIsRequired starts at true so
            // top-level elements are required as configured.
            _parserContext = null;
            _parserContext = new ParserContextVO()
            {
                //Padrão do parser como obrigatório
                ParentIsRequired = true
            };

            // A null list keeps the data types already set, which is how ExecuteParser resets
            // without losing them.
            if (dataTypes != null)
            {
                _dataTypes = dataTypes;
            }

            // The validator helper writes into the new context's ResultMessage, so it has to be
            // rebound after every reset.
            _valuedTagsValidatorHelper.SetRequiredParameters(_parserContext.ResultMessage, _dataTypes);
        }

        public void SetDataTypes(List<DataTypeVO> dataTypes)
        {
            this._dataTypes = dataTypes;
            this._valuedTagsValidatorHelper.SetDataTypes(this._dataTypes);
        }

        /// <summary>
        /// Caso tenha sido realizado o processamento atual do Xml
        /// retorna o mesmo, caso nao a exit proveniente do parâmetro
        /// </summary>
        /// <param name="currentContent">Docuemnto atual</param>
        /// <returns></returns>
        private string UpdateContentFromCurrentDocument(string currentContent)
        {
            // When a step has consumed part of the text, the shared CurrentDocument is the source
            // of truth. An empty CurrentDocument falls back to the caller's copy.
            if (!String.IsNullOrEmpty(_parserContext.CurrentDocument))
            {
                currentContent = _parserContext.CurrentDocument;
            }

            return currentContent;
        }

        /// <summary>
        /// Verifica se o valor está na tag CDara, caso esteja pode realizar o replace necessário
        /// </summary>
        /// <param name="inputDocument">Document para a busca das CData</param>
        /// <param name="initialIndex">Index de início (buscado um valor no document)</param>
        /// <returns></returns>
        private int VerifyValueStayInCData(string inputDocument, int initialIndex)
        {
            // Returns -1 when initialIndex falls inside a CDATA section, that is, after an opener
            // and before its "]]>". A match inside CDATA is text, not markup.
            var indexOfCloseMarkIndex = 0;
            while (initialIndex > -1)
            {
                // The search moves to the next CDATA opener on each pass and stops at the first
                // opener beyond initialIndex.
                indexOfCloseMarkIndex = inputDocument.IndexOf("<![CDATA[",
                    indexOfCloseMarkIndex + 1, StringComparison.Ordinal);

                if (indexOfCloseMarkIndex > -1 && indexOfCloseMarkIndex < initialIndex)
                {
                    if (inputDocument.IndexOf("]]>", indexOfCloseMarkIndex + 1, StringComparison.Ordinal) > initialIndex)
                    {
                        initialIndex = -1;
                        break;
                    }
                }
                else
                {
                    break;
                }
            }

            return initialIndex;
        }

        private void ValidateInvalidAttributeContent()
        {
            // Text ending in "\">" before any "<" is an attribute left in the opening tag that no
            // configured attribute consumed. It is reported with its closing quote and ">" and
            // then removed.
            var indexOfMarkOpentendMark = _parserContext.CurrentDocument.IndexOf("\">", StringComparison.Ordinal);

            if (indexOfMarkOpentendMark > -1)
            {
                if (_parserContext.CurrentDocument.IndexOf("<", StringComparison.Ordinal)
                    > indexOfMarkOpentendMark)
                {
                    var invalidContentFound = _parserContext.CurrentDocument.Substring(0, indexOfMarkOpentendMark + 2);
                    _parserContext.ResultMessage.WriteErrorMessage(ValidationKindErrorEnum.InvalidContent, "O elemento: '{0}', possui atributos não conhecidos. Contéudo: '{1}'",
                        _parserContext.CurrentXPathElement, invalidContentFound);
                    _parserContext.CurrentDocument = _parserContext.CurrentDocument.Remove(0, indexOfMarkOpentendMark + 2);
                }
            }
        }

        #endregion
    }
}
