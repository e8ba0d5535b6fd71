/*
 * Transforms an XML input document into an XML or text target document shaped by the mapper's
 * target layout, and can then check the output with a parser. Values come from XPath link mappings
 * and static value mappings, both keyed by target element GUID. ExecuteMapper resets all per-run
 * state and loads the input with its namespaces removed. For every XPath mapping it then stores
 * the absolute indexed path of each matched node and the number of matches. The layout's element
 * tree is walked recursively and the output is built up as a string. Scope passes through the
 * shared context's CurrentXPath: a group tag or a line sets it to one matched node's path, and
 * child elements only use matches whose stored path contains it. Results and messages collect in
 * instance fields, so each instance handles one run at a time.
 */
using ObvoNo.Map4Connect.Helper.General;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Global;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Text.Element;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Text.Layout;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Xml.Element;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Xml.Layout;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Context;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Others;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Parent;
using ObvoNo.Map4Connect.Mapper.Service.Global;
using ObvoNo.Map4Connect.Util.Logger;
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;

namespace ObvoNo.Map4Connect.Mapper.Service
{
    /// <summary>
    /// Helpers that are called without a receiver and are not defined in this class, such as
    /// ClearElements, AddAttributeInTargetDocument, AddFieldInTargetDocument and
    /// ExtractCurrentSequentialNumber, come from GlobalMapperFactory.
    /// </summary>
    public class XPathMapperFactory : GlobalMapperFactory, IDisposable
    {
        #region "Properties"

        /// <summary>
        /// Per-run context read and written by nearly every method. It holds the current mapper,
        /// the parsed input XmlDocument, indexed paths per input XPath (ValuesByXPath), match
        /// counts per target GUID (NumberOccurrences), the value-or-expression kind per XPath
        /// (ElementTypes) and the CurrentXPath scope that nested elements narrow against.
        /// </summary>
        private SimpleMapperContextVO _simpleMapperContext;
        /// <summary>
        /// XPath link mappings indexed by target element GUID. When a mapper lists two mappings for
        /// the same GUID, only the first one is kept.
        /// </summary>
        private IDictionary<string, XPathLinkMappingVO> _xPathLinkMappingDictionary;
        /// <summary>
        /// Static value mappings indexed by target GUID. Attributes, tags and fields read them only
        /// when their GUID has no XPath mapping.
        /// </summary>
        private IDictionary<string, StaticValueMappingVO> _staticValueMappingDictionary;
        /// <summary>
        /// Data types passed to whichever parser factory validates the produced document.
        /// </summary>
        private List<DataTypeVO> _dataTypes;
        private readonly LogManager _logManager;
        /// <summary>
        /// Result of the run in progress. Transformation steps write messages into it, and
        /// ExecuteParser may replace its ResultMessage with the parser's.
        /// </summary>
        private MappingResultVO _mappingResult;

        #endregion "Properties"

        #region "Constructor and Destructor"

        /// <summary>
        /// Drops only the per-run state; the data types and the log manager stay. ExecuteMapper
        /// rebuilds everything it nulls here, so the instance can still run after Dispose.
        /// </summary>
        public void Dispose()
        {
            _simpleMapperContext = null;
            _mappingResult = null;

            _xPathLinkMappingDictionary?.Clear();

            _xPathLinkMappingDictionary = null;

            _staticValueMappingDictionary?.Clear();

            _staticValueMappingDictionary = null;
        }

        /// <summary>
        /// The data types are stored as given and are only used later, when a parser is created.
        /// </summary>
        public XPathMapperFactory(List<DataTypeVO> dataTypes)
        {
            _dataTypes = dataTypes;

            // The LogFactory is resolved through InstanceFactory with the names "LogDefault" and
            // "LogError" and the path of logger.xml in the current assembly's directory.
            var logFactory = InstanceFactory.Instance.GetInstance<Logger.Service.LogFactory>("LogDefault",
                "LogError", FileHelper.GetCurrentAssemblyDirectory(@"logger.xml"));

            // The log manager is readonly and lives as long as the instance, across runs and
            // across Dispose.
            _logManager = InstanceFactory.Instance.GetInstance<LogManager>(logFactory);
        }

        /// <summary>
        /// Replaces the data types used by later ExecuteParser calls.
        /// </summary>
        public void SetDataTypes(List<DataTypeVO> dataTypes)
        {
            _dataTypes = dataTypes;
        }
        #endregion

        #region "Public Methods"

        /// <summary>
        /// Execute the Mapper
        /// </summary>
        /// <param name="currentMapper">Mapper instance</param>
        /// <param name="currentDocument">String with the input</param>
        /// <returns></returns>
        public MappingResultVO ExecuteMapper(MapperVO currentMapper, string currentDocument)
        {
            // If the license check fails, the caller gets null instead of a MappingResultVO, so
            // callers must handle a null result.
            if (!LicenseController.Instance.VerifyIsLicensed())
                return null;

            // Each run starts with a fresh result, context and lookup dictionaries, so nothing
            // indexed for an earlier document is seen in this one.
            _mappingResult = new MappingResultVO();
            _simpleMapperContext = null;
            _simpleMapperContext = new SimpleMapperContextVO();
            _xPathLinkMappingDictionary = new Dictionary<string, XPathLinkMappingVO>();
            _staticValueMappingDictionary = new Dictionary<string, StaticValueMappingVO>();

            // A mapper that is not an XPath mapper falls straight through and gets back the fresh
            // result, with no message written and no document produced.
            if (currentMapper.IsXPathMapper)
            {
                // Input made only of whitespace counts as empty. It is rejected before any parsing
                // and the run ends with an Exception result.
                if (VerifyDocumentIsEmpty(currentDocument))
                {
                    _mappingResult.ResultMessage.WriteErrorMessage(ValidationKindErrorEnum.Undefined,
                        "O documento enviado para processamento está vazio e não será processado");

                    _logManager.LogEmptyDocument();

                    _mappingResult.ProcessMapperResult = ProcessMapperResultEnum.Exception;

                    return _mappingResult;
                }

                try
                {
                    // Without a target layout there is nothing to build. An error is recorded and
                    // logged, and load and transformation are both skipped.
                    if (currentMapper.TargetLayout != null)
                    {
                        _logManager.LogInitializingXPathMapper(currentMapper);

                        // The input and target layout are copied into the result before any work,
                        // so they are present even if a later step fails.
                        _mappingResult.InputDocument = currentDocument;
                        _mappingResult.TargetLayout = currentMapper.TargetLayout;

                        // For malformed XML, a message is recorded instead of an exception being
                        // thrown. Transformation still runs, but no mapping has been indexed, so
                        // only required elements are written through their fallbacks.
                        ExecuteLoadData(currentMapper, currentDocument);

                        var targetDocument = ExecuteTransformation(currentMapper);

                        // Success needs both a non-empty output and no transformation messages
                        // recorded so far.
                        if (!string.IsNullOrEmpty(targetDocument) && _mappingResult.ResultMessage.GetTransformationResultMessages().Count == 0)
                        {
                            if (!currentMapper.IsNotExecuteTargetParser)
                            {
                                // ExecuteParser replaces the result's message set with the
                                // parser's. The second count therefore checks the parser's
                                // messages, not the ones gathered during transformation.
                                if (ExecuteParser(currentMapper.TargetLayout, targetDocument) &&
                                    _mappingResult.ResultMessage.GetTransformationResultMessages().Count == 0)
                                {
                                    _mappingResult.ResultMessage.WriteSuccessMessage("Mapeamento realizado com sucesso");

                                    _mappingResult.ProcessMapperResult = ProcessMapperResultEnum.Success;
                                }
                                else
                                {
                                    // Fail covers two cases: the parser returned no context, or it
                                    // reported messages.
                                    _mappingResult.ProcessMapperResult = ProcessMapperResultEnum.Fail;
                                }
                            }
                            else
                            {
                                // With the target parser switched off, any non-empty output with
                                // no messages counts as a success without validation.
                                _mappingResult.ResultMessage.WriteSuccessMessage("Mapeamento realizado com sucesso");

                                _mappingResult.ProcessMapperResult = ProcessMapperResultEnum.Success;

                                _logManager.LogNotConfiguredTargedParserMapper(currentMapper);
                            }
                        }
                        else
                        {
                            // An empty output or recorded messages give an Exception result. The
                            // generic empty-output message is added only when no other message
                            // explains the failure.
                            _mappingResult.ProcessMapperResult = ProcessMapperResultEnum.Exception;

                            if (_mappingResult.ResultMessage.GetTransformationResultMessages().Count == 0)
                            {
                                _mappingResult.ResultMessage.WriteErrorMessage(ValidationKindErrorEnum.Undefined,
                                    "O resultado do documento transformado é vazio");
                            }
                        }

                        // The transformed text is stored whatever the outcome, so callers can
                        // inspect the output of a failed run.
                        _mappingResult.TransformedDocument = targetDocument;
                    }
                    else
                    {
                        _mappingResult.ResultMessage.WriteErrorMessage(ValidationKindErrorEnum.XmlExpected,
                         "Mapeamento Inválido, é nescessário possuir um layout de saída");

                        _logManager.LogXPathMapperWithoutTargetLayout(currentMapper);
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions that escape load or transformation end up here as an error
                    // message and a log entry. One example is the ArgumentException that
                    // LoadXPathByXmlNode throws when a mapping selects a text node.
                    _mappingResult.ResultMessage.WriteErrorMessage(ValidationKindErrorEnum.Undefined,
                        "Ocorreu um erro durante o processamento do mapeamento via XPath. Mensagem: '{0}'", ex.Message);

                    _logManager.LogExceptionXPathMapper(currentMapper, ex);
                }
            }

            return _mappingResult;
        }

        /// <summary>
        /// Only an XmlException from LoadXml becomes a message here. Any other exception from
        /// LoadData propagates to ExecuteMapper's catch.
        /// </summary>
        private void ExecuteLoadData(MapperVO currentMapper, string currentDocument)
        {
            try
            {
                LoadData(currentMapper, currentDocument);
            }
            catch (XmlException)
            {
                _mappingResult.ResultMessage.WriteErrorMessage(ValidationKindErrorEnum.Undefined,
                    "O arquivo enviado para mapeamento não é um xml válido");

                _logManager.LogInvalidDocument();
            }
        }

        private bool VerifyDocumentIsEmpty(string document)
        {
            // Trimming first makes whitespace-only input count as empty.
            return string.IsNullOrEmpty(document.Trim());
        }

        #endregion "Public Methods"

        #region "Load Data Methods"

        /// <summary>
        /// Indexes the input against the mapper's XPath links. Afterwards the transformation only
        /// reads the stored paths, counts and kinds.
        /// </summary>
        private void LoadData(MapperVO currentMapper, string currentDocument)
        {
            _simpleMapperContext.CurrentMapper = currentMapper;

            if (_simpleMapperContext.CurrentMapper.XPathLinkMappings.Count > 0)
            {
                // TargetElements refers to the layout's own element list, so the transformation
                // walks the layout tree directly.
                _simpleMapperContext.CurrentMapper.TargetElements = _simpleMapperContext.CurrentMapper.TargetLayout.Elements;

                ClearElements(_simpleMapperContext.CurrentMapper.TargetLayout.Elements, null);

                // O objeto XmlDocument não gosta de Namespaces..
                currentDocument = XmlHelper.RemoveAllNamespaces(currentDocument);

                // A null XmlResolver stops LoadXml from resolving external resources, such as
                // DTDs, that the input references.
                _simpleMapperContext.XmlDocument.XmlResolver = null;
                // LoadXml throws XmlException on malformed input, and ExecuteLoadData catches it.
                _simpleMapperContext.XmlDocument.LoadXml(currentDocument);

                // Each mapping is evaluated against the whole document once here. Emitting a value
                // later only needs a SelectSingleNode on one stored path.
                foreach (XPathLinkMappingVO xPathLinkMapping in _simpleMapperContext.CurrentMapper.XPathLinkMappings)
                {
                    LoadXPathLinkMappingReferences(xPathLinkMapping);
                }

                // Static mappings are indexed only in this branch. A mapper with no XPath link
                // mapping therefore gets an empty element list, produces an empty document, and
                // ExecuteMapper reports it as an Exception.
                LoadStaticValueMappingReferences();
            }
            else
            {
                _simpleMapperContext.CurrentMapper.TargetElements = new List<ElementVO>();
            }
        }

        private void PopulateNfeXPathMappingsSample()
        {
            _simpleMapperContext.CurrentMapper.XPathLinkMappings.Add(new XPathLinkMappingVO
            {
                InputXPathValue = "nfeProc",
                TargetElementGuid = "GRT_d42c68d5-091f-469a-8f77-a695e5facb1b"
            });

            _simpleMapperContext.CurrentMapper.XPathLinkMappings.Add(new XPathLinkMappingVO
            {
                InputXPathValue = @"nfeProc/@versao",
                TargetElementGuid = "ATT_2023e6b2-f4ba-424d-a076-1df1b0ef20da"
            });

            _simpleMapperContext.CurrentMapper.XPathLinkMappings.Add(new XPathLinkMappingVO
            {
                InputXPathValue = @"nfeProc/NFe",
                TargetElementGuid = "GRT_2de8ca80-aea9-4e9d-8e0f-b6331074fa38"
            });

            _simpleMapperContext.CurrentMapper.XPathLinkMappings.Add(new XPathLinkMappingVO
            {
                InputXPathValue = @"nfeProc/NFe/infNFe/det",
                TargetElementGuid = "GRP_4c5588a5-1050-47ed-857c-4c19187a4aca"
            });

            _simpleMapperContext.CurrentMapper.XPathLinkMappings.Add(new XPathLinkMappingVO
            {
                InputXPathValue = @"nfeProc/NFe/infNFe/det/prod/qCom",
                TargetElementGuid = "TAG_dcf29bea-c0ab-4a7b-90cb-89dd10d8733a"
            });

            _simpleMapperContext.CurrentMapper.XPathLinkMappings.Add(new XPathLinkMappingVO
            {
                InputXPathValue = @"nfeProc/NFe/infNFe/det/@nItem",
                TargetElementGuid = "ATT_e2898881-8f69-47df-8834-4a0286aebec8"
            });

            _simpleMapperContext.CurrentMapper.XPathLinkMappings.Add(new XPathLinkMappingVO
            {
                InputXPathValue = @"nfeProc/NFe/infNFe/det/prod/vUnTrib",
                TargetElementGuid = "TAG_4d974abf-3d47-4f69-8a3a-146cd0d0969f"
            });

            _simpleMapperContext.CurrentMapper.XPathLinkMappings.Add(new XPathLinkMappingVO
            {
                InputXPathValue = @"nfeProc/NFe/infNFe/emit",
                TargetElementGuid = "GRP_4c5588a5-1050-47ed-857c-4c19187a4ac2"
            });

            _simpleMapperContext.CurrentMapper.XPathLinkMappings.Add(new XPathLinkMappingVO
            {
                InputXPathValue = @"nfeProc/NFe/infNFe/emit/xNome",
                TargetElementGuid = "ATT_e2898881-8f69-47df-8834-4a0286aebec2"
            });

            _simpleMapperContext.CurrentMapper.XPathLinkMappings.Add(new XPathLinkMappingVO
            {
                InputXPathValue = @"nfeProc/NFe/infNFe/emit/CNPJ",
                TargetElementGuid = "TAG_4d974abf-3d47-4f69-8a3a-146cd0d09692"
            });

            _simpleMapperContext.CurrentMapper.XPathLinkMappings.Add(new XPathLinkMappingVO
            {
                InputXPathValue = @"nfeProc/NFe/infNFe/emit/CPF",
                TargetElementGuid = "TAG_dcf29bea-c0ab-4a7b-90cb-89dd10d87332"
            });

            _simpleMapperContext.CurrentMapper.XPathLinkMappings.Add(new XPathLinkMappingVO
            {
                InputXPathValue = @"nfeProc/NFe/infNFe/dest",
                TargetElementGuid = "GRP_4c5588a5-1050-47ed-857c-4c19187a4ac3"
            });

            _simpleMapperContext.CurrentMapper.XPathLinkMappings.Add(new XPathLinkMappingVO
            {
                InputXPathValue = @"nfeProc/NFe/infNFe/dest/xNome",
                TargetElementGuid = "ATT_e2898881-8f69-47df-8834-4a0286aebec3"
            });

            _simpleMapperContext.CurrentMapper.XPathLinkMappings.Add(new XPathLinkMappingVO
            {
                InputXPathValue = @"nfeProc/NFe/infNFe/dest/CNPJ",
                TargetElementGuid = "TAG_4d974abf-3d47-4f69-8a3a-146cd0d09693"
            });

            _simpleMapperContext.CurrentMapper.XPathLinkMappings.Add(new XPathLinkMappingVO
            {
                InputXPathValue = @"nfeProc/NFe/infNFe/dest/CPF",
                TargetElementGuid = "TAG_dcf29bea-c0ab-4a7b-90cb-89dd10d87333"
            });

            _simpleMapperContext.CurrentMapper.XPathLinkMappings.Add(new XPathLinkMappingVO
            {
                InputXPathValue = @"nfeProc/NFe/infNFe/total",
                TargetElementGuid = "GRP_4c5588a5-1050-47ed-857c-4c19187a4ac4"
            });

            _simpleMapperContext.CurrentMapper.XPathLinkMappings.Add(new XPathLinkMappingVO
            {
                InputXPathValue = @"nfeProc/NFe/infNFe/total/ICMSTot/vBC",
                TargetElementGuid = "ATT_e2898881-8f69-47df-8834-4a0286aebec4"
            });

            _simpleMapperContext.CurrentMapper.XPathLinkMappings.Add(new XPathLinkMappingVO
            {
                InputXPathValue = @"nfeProc/NFe/infNFe/total/ICMSTot/vProd",
                TargetElementGuid = "TAG_4d974abf-3d47-4f69-8a3a-146cd0d09694"
            });

            _simpleMapperContext.CurrentMapper.XPathLinkMappings.Add(new XPathLinkMappingVO
            {
                InputXPathValue = @"nfeProc/NFe/infNFe/total/ICMSTot/vFrete",
                TargetElementGuid = "TAG_dcf29bea-c0ab-4a7b-90cb-89dd10d87334"
            });
        }

        private void PopulateXmlOutXPathMappingsSample()
        {
            _simpleMapperContext.CurrentMapper.XPathLinkMappings.Add(new XPathLinkMappingVO
            {
                InputXPathValue = @"Input",
                TargetElementGuid = "GRT_49d6fee9-5aab-4f8e-b083-b6ed15782163"
            });

            _simpleMapperContext.CurrentMapper.XPathLinkMappings.Add(new XPathLinkMappingVO
            {
                InputXPathValue = @"Input/Values",
                TargetElementGuid = "GRT_cb2a21dc-09c9-4656-9dab-665700b045fd"
            });

            _simpleMapperContext.CurrentMapper.XPathLinkMappings.Add(new XPathLinkMappingVO
            {
                InputXPathValue = @"Input/Values/@nItem",
                TargetElementGuid = "ATT_1e37ce52-d701-4374-9e30-248e33bc0e4d"
            });

            _simpleMapperContext.CurrentMapper.XPathLinkMappings.Add(new XPathLinkMappingVO
            {
                InputXPathValue = @"Input/Values/Name",
                TargetElementGuid = "TAG_e18f2606-37ba-45f7-81fb-f8a42fa89c95"
            });

            _simpleMapperContext.CurrentMapper.XPathLinkMappings.Add(new XPathLinkMappingVO
            {
                InputXPathValue = @"Input/Values/Value",
                TargetElementGuid = "TAG_d1d7f483-dbe7-42a5-8429-274175e08319"
            });

            _simpleMapperContext.CurrentMapper.XPathLinkMappings.Add(new XPathLinkMappingVO
            {
                InputXPathValue = @"Input/Values/Imp/CST",
                TargetElementGuid = "TAG_f29b79d9-63bf-4ad9-a4a8-f83caa4577ee"
            });

            _simpleMapperContext.CurrentMapper.XPathLinkMappings.Add(new XPathLinkMappingVO
            {
                InputXPathValue = @"Input/Values/Imp/orig",
                TargetElementGuid = "TAG_8d9b8c0d-b33b-40ec-8ee2-7e0e3ea69d0d"
            });

            _simpleMapperContext.CurrentMapper.XPathLinkMappings.Add(new XPathLinkMappingVO
            {
                InputXPathValue = @"Input/Values/Imp/vBC",
                TargetElementGuid = "TAG_f64c1299-aced-4ac1-9666-0487588ade4f"
            });

            _simpleMapperContext.CurrentMapper.XPathLinkMappings.Add(new XPathLinkMappingVO
            {
                InputXPathValue = @"Input/Values/Imp/IPITrib/IPIValue",
                TargetElementGuid = "TAG_63b8c078-d8d0-44d2-b545-fd727a9a569d"
            });

            _simpleMapperContext.CurrentMapper.XPathLinkMappings.Add(new XPathLinkMappingVO
            {
                InputXPathValue = @"Input/Values/Imp/IPITrib/Icms/Value",
                TargetElementGuid = "TAG_1d964f5e-6ce8-4e69-9aa1-20e43a00704e"
            });
        }

        private void PopulateTxtDelXPathMappingsSample()
        {
            _simpleMapperContext.CurrentMapper.XPathLinkMappings.Add(new XPathLinkMappingVO
            {
                InputXPathValue = @"Input",
                TargetElementGuid = "LIN_a4b86b85-17ad-4326-9fad-d5a4d4221aaf"
            });

            _simpleMapperContext.CurrentMapper.XPathLinkMappings.Add(new XPathLinkMappingVO
            {
                InputXPathValue = @"Input/Values",
                TargetElementGuid = "LIN_2719a5e8-bd51-46bb-beb6-65f6bee64cb1"
            });

            _simpleMapperContext.CurrentMapper.XPathLinkMappings.Add(new XPathLinkMappingVO
            {
                InputXPathValue = @"Input/Values/@nItem",
                TargetElementGuid = "FLD_3db8f1dc-adf9-45cc-bd73-3338d1909f9c"
            });

            _simpleMapperContext.CurrentMapper.XPathLinkMappings.Add(new XPathLinkMappingVO
            {
                InputXPathValue = @"Input/Values/Name",
                TargetElementGuid = "FLD_e09a7689-c5a0-42e2-84b8-25ed2d6d6e57"
            });

            _simpleMapperContext.CurrentMapper.XPathLinkMappings.Add(new XPathLinkMappingVO
            {
                InputXPathValue = @"Input/Values/Value",
                TargetElementGuid = "FLD_4f47b4b2-8361-4ff6-98cd-787bb6c8bd3b"
            });

            _simpleMapperContext.CurrentMapper.XPathLinkMappings.Add(new XPathLinkMappingVO
            {
                InputXPathValue = @"Input/Values/Imp",
                TargetElementGuid = "LIN_7215ebe2-8581-4292-b165-e4e53505fb3b"
            });

            _simpleMapperContext.CurrentMapper.XPathLinkMappings.Add(new XPathLinkMappingVO
            {
                InputXPathValue = @"Input/Values/Imp/CST",
                TargetElementGuid = "FLD_fd425ac5-c8d1-4c0b-bcba-50eae901b21d"
            });

            _simpleMapperContext.CurrentMapper.XPathLinkMappings.Add(new XPathLinkMappingVO
            {
                InputXPathValue = @"Input/Values/Imp/orig",
                TargetElementGuid = "FLD_1a07105e-3d16-4fff-b5bb-4fca6c713f9b"
            });

            _simpleMapperContext.CurrentMapper.XPathLinkMappings.Add(new XPathLinkMappingVO
            {
                InputXPathValue = @"Input/Values/Imp/vBC",
                TargetElementGuid = "FLD_e77f5c32-1147-482c-839b-975679d14376"
            });

            _simpleMapperContext.CurrentMapper.XPathLinkMappings.Add(new XPathLinkMappingVO
            {
                InputXPathValue = @"Input/Values/Imp/IPITrib",
                TargetElementGuid = "LIN_13859d8b-da66-417b-861b-96956d88a7c5"
            });

            _simpleMapperContext.CurrentMapper.XPathLinkMappings.Add(new XPathLinkMappingVO
            {
                InputXPathValue = @"Input/Values/Imp/IPITrib/IPIValue",
                TargetElementGuid = "FLD_1adbc9f8-d732-4713-8cf8-3b8f909b4851"
            });

            _simpleMapperContext.CurrentMapper.XPathLinkMappings.Add(new XPathLinkMappingVO
            {
                InputXPathValue = @"Input/Values/Imp/IPITrib/Icms",
                TargetElementGuid = "LIN_f6d2dc1b-b9cf-40d3-a77a-11667a5c0f15"
            });

            _simpleMapperContext.CurrentMapper.XPathLinkMappings.Add(new XPathLinkMappingVO
            {
                InputXPathValue = @"Input/Values/Imp/IPITrib/Icms/Value",
                TargetElementGuid = "FLD_c88022db-c9ca-4c52-b6e2-43edc8bf2d8e"
            });
        }

        private void PopulateTxtPosXPathMappingsSample()
        {
            _simpleMapperContext.CurrentMapper.XPathLinkMappings.Add(new XPathLinkMappingVO
            {
                InputXPathValue = @"Input",
                TargetElementGuid = "LIN_bcc26824-f1f0-48a2-93e7-7948c2166a35"
            });

            _simpleMapperContext.CurrentMapper.XPathLinkMappings.Add(new XPathLinkMappingVO
            {
                InputXPathValue = @"Input/Values",
                TargetElementGuid = "LIN_92754030-4c0f-4e63-b746-e0f96172ed67"
            });

            _simpleMapperContext.CurrentMapper.XPathLinkMappings.Add(new XPathLinkMappingVO
            {
                InputXPathValue = @"Input/Values/@nItem",
                TargetElementGuid = "FLD_92b9b7a3-2f74-4beb-bde4-d33bbfbea7b9"
            });

            _simpleMapperContext.CurrentMapper.XPathLinkMappings.Add(new XPathLinkMappingVO
            {
                InputXPathValue = @"Input/Values/Name",
                TargetElementGuid = "FLD_aeab11c3-0f56-4028-8d8f-4e52f7e998bc"
            });

            _simpleMapperContext.CurrentMapper.XPathLinkMappings.Add(new XPathLinkMappingVO
            {
                InputXPathValue = @"Input/Values/Value",
                TargetElementGuid = "FLD_2f9efd78-a32e-44db-986b-0148816b0f50"
            });

            _simpleMapperContext.CurrentMapper.XPathLinkMappings.Add(new XPathLinkMappingVO
            {
                InputXPathValue = @"Input/Values/Imp",
                TargetElementGuid = "LIN_d6beb36d-56f2-4efe-a770-41a03c5cc596"
            });

            _simpleMapperContext.CurrentMapper.XPathLinkMappings.Add(new XPathLinkMappingVO
            {
                InputXPathValue = @"Input/Values/Imp/CST",
                TargetElementGuid = "FLD_e292acbc-6875-4441-81ca-dca79d0ace24"
            });

            _simpleMapperContext.CurrentMapper.XPathLinkMappings.Add(new XPathLinkMappingVO
            {
                InputXPathValue = @"Input/Values/Imp/orig",
                TargetElementGuid = "FLD_196e1100-9f93-4a5e-8199-e436f79cc26b"
            });

            _simpleMapperContext.CurrentMapper.XPathLinkMappings.Add(new XPathLinkMappingVO
            {
                InputXPathValue = @"Input/Values/Imp/vBC",
                TargetElementGuid = "FLD_6ba8aeb3-928e-4771-8e3d-0da7616f3f53"
            });

            _simpleMapperContext.CurrentMapper.XPathLinkMappings.Add(new XPathLinkMappingVO
            {
                InputXPathValue = @"Input/Values/Imp/IPITrib",
                TargetElementGuid = "LIN_ae3d039a-5a63-4b01-ae48-03bb57098ddb"
            });

            _simpleMapperContext.CurrentMapper.XPathLinkMappings.Add(new XPathLinkMappingVO
            {
                InputXPathValue = @"Input/Values/Imp/IPITrib/IPIValue",
                TargetElementGuid = "FLD_1fb4d3e9-06b7-4f58-8571-1e85fb460f0d"
            });

            _simpleMapperContext.CurrentMapper.XPathLinkMappings.Add(new XPathLinkMappingVO
            {
                InputXPathValue = @"Input/Values/Imp/IPITrib/Icms",
                TargetElementGuid = "LIN_e3698339-51b5-4cac-b8a7-deb6164b1c79"
            });

            _simpleMapperContext.CurrentMapper.XPathLinkMappings.Add(new XPathLinkMappingVO
            {
                InputXPathValue = @"Input/Values/Imp/IPITrib/Icms/Value",
                TargetElementGuid = "FLD_ac3e8d12-0134-46be-aad4-383b9264749c"
            });
        }

        /// <summary>
        /// Runs the mapping's XPath from the document root and records the absolute indexed path of
        /// every node it matches. Example: for
        /// &lt;Input&gt;&lt;Values/&gt;&lt;Values/&gt;&lt;/Input&gt; and the XPath "Input/Values",
        /// the count 2 is stored under the target GUID, and ValuesByXPath["Input/Values"] becomes
        /// "Input[1]/Values[1]" followed by "Input[1]/Values[2]".
        /// </summary>
        private void LoadXPathLinkMappingReferences(XPathLinkMappingVO xPathLinkMapping)
        {
            var xmlNodeList = _simpleMapperContext.XmlDocument.SelectNodes(xPathLinkMapping.InputXPathValue);

            // An XPath that matches nothing still yields an empty list. The count 0 is stored, so
            // the target element is emitted zero times.
            if (xmlNodeList != null)
            {
                // The count is stored once per target GUID; a later mapping to the same GUID keeps
                // the first count.
                if (!_simpleMapperContext.NumberOccurrences.ContainsKey(xPathLinkMapping.TargetElementGuid))
                {
                    _simpleMapperContext.NumberOccurrences.Add(xPathLinkMapping.TargetElementGuid, xmlNodeList.Count);
                }

                if (!_xPathLinkMappingDictionary.ContainsKey(xPathLinkMapping.TargetElementGuid))
                {
                    _xPathLinkMappingDictionary.Add(xPathLinkMapping.TargetElementGuid, xPathLinkMapping);
                }

                foreach (XmlNode xmlNode in xmlNodeList)
                {
                    // Throws ArgumentException if the XPath selects anything other than elements
                    // or attributes.
                    var nodeFullPath = LoadXPathByXmlNode(xmlNode);

                    // Normalizando XPath do XmlDocument..
                    if (nodeFullPath.StartsWith("/") && nodeFullPath.Length > 1)
                    {
                        // Dropping the leading slash puts the stored path in the same
                        // root-relative form as other stored paths, which scope checks compare by
                        // containment.
                        nodeFullPath = nodeFullPath.Remove(0, 1);
                    }

                    // Lists are keyed by the XPath text, so two mappings with identical XPath text
                    // append to the same list.
                    if (!_simpleMapperContext.ValuesByXPath.ContainsKey(xPathLinkMapping.InputXPathValue))
                    {
                        _simpleMapperContext.ValuesByXPath[xPathLinkMapping.InputXPathValue] = new List<string>();
                    }

                    _simpleMapperContext.ValuesByXPath[xPathLinkMapping.InputXPathValue].Add(nodeFullPath);

                    // A node with no children, or whose first child is text or CDATA, is treated
                    // as a plain value (Node). Any other node is an expression whose tag is emitted
                    // empty. Only the first matching node decides the type for this XPath.
                    if (xmlNode.FirstChild == null || xmlNode.FirstChild.Name == "#text" ||
                        xmlNode.FirstChild.NodeType == XmlNodeType.CDATA)
                    {
                        if (!_simpleMapperContext.ElementTypes.ContainsKey(xPathLinkMapping.InputXPathValue))
                        {
                            _simpleMapperContext.ElementTypes.Add(xPathLinkMapping.InputXPathValue, ElementTypeEnum.Node);
                        }
                    }
                    else
                    {
                        if (!_simpleMapperContext.ElementTypes.ContainsKey(xPathLinkMapping.InputXPathValue))
                        {
                            _simpleMapperContext.ElementTypes.Add(xPathLinkMapping.InputXPathValue, ElementTypeEnum.NodeExpression);
                        }
                    }
                }
            }
        }

        private string LoadXPathByXmlNode(XmlNode xmlNode)
        {
            StringBuilder xpathSb = new StringBuilder();

            while (xmlNode != null)
            {
                switch (xmlNode.NodeType)
                {
                    case XmlNodeType.Attribute:
                        // attributes have an OwnerElement, not a ParentNode; also they have
                        // to be matched by name, not found by position
                        xpathSb.Insert(0, "/@" + xmlNode.Name);
                        xmlNode = ((XmlAttribute)xmlNode).OwnerElement;
                        break;
                    case XmlNodeType.Element:
                        // The position lets each stored path pick one node again with
                        // SelectSingleNode, even among repeated siblings.
                        int position = GetOccurrenceNumberOfXmlElement((XmlElement)xmlNode);
                        xpathSb.Insert(0, "/" + xmlNode.Name + "[" + position + "]");
                        xmlNode = xmlNode.ParentNode;
                        break;

                    case XmlNodeType.Document:
                        // Reaching the document node ends the walk, and the path built so far is
                        // the full absolute path.
                        return xpathSb.ToString();

                    default:
                        throw new ArgumentException("Only elements and attributes are supported");
                }
            }

            // Reached only when the parent chain ends in null before a document node.
            throw new ArgumentException("Node was not in a document");
        }

        /// <summary>
        /// Returns the 1-based position of the element among its parent's element children that
        /// have the same name. Example: under &lt;a&gt;&lt;b/&gt;&lt;c/&gt;&lt;b/&gt;&lt;/a&gt;,
        /// the second b is at position 2, because c has a different name and is not counted.
        /// </summary>
        private int GetOccurrenceNumberOfXmlElement(XmlElement xmlElement)
        {
            // indices start at 1
            if (xmlElement.ParentNode is XmlDocument)
            {
                // The document element has no siblings of its own, so its position is always 1.
                return 1;
            }

            // xmlElement.ParentNode is an XmlElement
            XmlElement parent = (XmlElement)xmlElement.ParentNode;
            int index = 1;

            if (parent != null)
            {
                // Counting stops at the target itself, so only earlier siblings with the same name
                // raise the index.
                foreach (XmlNode candidate in parent.ChildNodes)
                {
                    // is this the element we want
                    if (candidate is XmlElement && candidate.Name == xmlElement.Name)
                    {
                        // yes it is
                        if (candidate == xmlElement)
                        {
                            return index;
                        }

                        // no it isn't, keep looping
                        index++;
                    }
                }
            }

            // Reached only if the element is not among its parent's children.
            throw new ArgumentException("Couldn't find element within parent");
        }

        /// <summary>
        /// Indexes the mapper's static value mappings by target GUID. When a GUID repeats, the
        /// first mapping is kept.
        /// </summary>
        private void LoadStaticValueMappingReferences()
        {
            foreach (var staticValueMapping in _simpleMapperContext.CurrentMapper.StaticValueMappings)
            {
                if (!_staticValueMappingDictionary.ContainsKey(staticValueMapping.TargetElementGuid))
                {
                    _staticValueMappingDictionary.Add(staticValueMapping.TargetElementGuid, staticValueMapping);
                }
            }
        }

        #endregion "Load Data Methods"

        #region "Generete and Execute Transformation Methods"

        /// <summary>
        /// Picks the generator from the runtime type of the target layout. A layout that is neither
        /// an XmlLayoutVO nor a TextLayoutVO produces an empty string.
        /// </summary>
        private string ExecuteTransformation(MapperVO currentMapper)
        {
            var targetDocument = string.Empty;

            try
            {
                if (TargetLayoutIsXml())
                {
                    targetDocument = ProcessXmlElements();
                }
                else if (TargetLayoutIsText())
                {
                    // The text generators read the layout from the context, so it must be set
                    // before ProcessTextElements runs.
                    _simpleMapperContext.TargetTextLayout = currentMapper.TargetLayout as TextLayoutVO;

                    targetDocument = ProcessTextElements();
                }
            }
            catch (Exception ex)
            {
                // targetDocument is assigned only after a generator returns. If one throws, the
                // caller gets an empty string together with this error, and ExecuteMapper treats
                // it as a failed run.
                _mappingResult.ProcessMapperResult = ProcessMapperResultEnum.Exception;

                _mappingResult.ResultMessage.WriteErrorMessage(ValidationKindErrorEnum.Undefined,
                        "Ocorreu um erro durante o processamento do mapeamento via XPath. Mensagem: '{0}'", ex.Message);

                _logManager.LogExceptionXPathMapper(currentMapper, ex);
            }

            return targetDocument;
        }

        private bool TargetLayoutIsText()
        {
            return _simpleMapperContext.CurrentMapper.TargetLayout is TextLayoutVO;
        }

        private bool TargetLayoutIsXml()
        {
            return _simpleMapperContext.CurrentMapper.TargetLayout is XmlLayoutVO;
        }

        #endregion "Generete and Execute Transformation Methods"

        #region "Generete Xml Transformation Methods"

        /// <summary>
        /// Walks a list of elements in order, appending each element's output to the string passed
        /// in, and returns the longer string. Nested lists call back into this method. The
        /// top-level call works on a copy of the mapper's target element list.
        /// </summary>
        private string ProcessXmlElements(IEnumerable<ElementVO> targetElements = null, string targetDocument = "")
        {
            if (targetElements == null)
            {
                targetElements = new List<ElementVO>(_simpleMapperContext.CurrentMapper.TargetElements);
            }

            foreach (var targetElement in targetElements)
            {
                // The order of the type tests matters: GroupTagElementVO is also a
                // WithChildrenElementVO, since it is passed as one below, so it must be tested
                // before the generic branch. An element that matches none of the tests adds
                // nothing.
                if (targetElement is AttributeElementVO)
                {
                    targetDocument = ProcessAttributes(targetDocument, targetElement);
                }
                else if (targetElement is GroupTagElementVO)
                {
                    targetDocument = ProcessGroupTags(targetDocument, targetElement);
                }
                else if (targetElement is TagElementVO)
                {
                    targetDocument = ProcessTags(targetDocument, targetElement);
                }
                else if (targetElement is WithChildrenElementVO)
                {
                    targetDocument = ProcessXmlWithChildrens(targetDocument, targetElement);
                }
            }

            return targetDocument;
        }

        private string ProcessAttributes(string targetDocument, ElementVO targetElement)
        {
            var attributeElement = targetElement as AttributeElementVO;

            if (attributeElement != null)
            {
                bool foundSource = false;

                var xPathLinkMapping = GetTargetCurrentXPathMapping(targetElement);

                if (xPathLinkMapping != null)
                {
                    // The enclosing scope is saved so it can be restored after each occurrence,
                    // leaving siblings that come later in the same scope.
                    string lastXPathCopy = _simpleMapperContext.CurrentXPath;

                    int totalNumberIterations = 0;
                    if (_simpleMapperContext.NumberOccurrences.ContainsKey(targetElement.ElementGuid))
                    {
                        // Counts are looked up by GUID; an element with no count is treated as
                        // having zero occurrences.
                        totalNumberIterations = _simpleMapperContext.NumberOccurrences[targetElement.ElementGuid];
                    }

                    for (int currentNumberOccurrence = 0;
                        currentNumberOccurrence < totalNumberIterations;
                        currentNumberOccurrence++) //Correção para XPath com id NodeType.Document
                    {
                        _simpleMapperContext.CurrentXPath =
                            _simpleMapperContext.ValuesByXPath[xPathLinkMapping.InputXPathValue][
                                currentNumberOccurrence];

                        // A null scope means top level, where any occurrence qualifies. The test
                        // is a substring check on indexed paths, and the closing bracket stops
                        // "Values[1]" from matching inside "Values[10]".
                        if (lastXPathCopy == null || _simpleMapperContext.CurrentXPath.Contains(lastXPathCopy))
                        {
                            var tempXmlNode =
                                _simpleMapperContext.XmlDocument.SelectSingleNode(
                                    _simpleMapperContext.CurrentXPath);

                            if (tempXmlNode == null)
                            {
                                continue;
                            }

                            // The occurrence number passed for attributes is always 1.
                            var transformedValue = ExecuteXPathLinkMappingValidations(xPathLinkMapping,
                                tempXmlNode.InnerXml, attributeElement, 1);

                            // The flag passed here is the context's InStartingOfMapping.
                            // ProcessGroupTags sets it to false, so attributes written after the
                            // first group tag always receive false.
                            targetDocument =
                                AddAttributeInTargetDocument(new StringBuilder(targetDocument), attributeElement.Name,
                                    transformedValue, _simpleMapperContext.InStartingOfMapping, targetElement).ToString();

                            _simpleMapperContext.CurrentXPath = lastXPathCopy;
                            break;
                        }
                        else
                        {
                            _simpleMapperContext.CurrentXPath = lastXPathCopy;
                        }
                    }

                    // foundSource is set as soon as a mapping exists, even if nothing was written.
                    // A required attribute that is mapped but has no match therefore does not fall
                    // back to ProcessBySequentialNumber.
                    foundSource = true;
                }
                else
                {
                    // A static value is considered only when the element has no XPath mapping.
                    var staticValueMappping = GetTargetCurrentStaticValue(targetElement);

                    if (staticValueMappping != null)
                    {
                        targetDocument =
                            AddAttributeInTargetDocument(new StringBuilder(targetDocument), attributeElement.Name,
                                staticValueMappping.StaticValue, _simpleMapperContext.InStartingOfMapping, targetElement).ToString();

                        foundSource = true;
                    }
                }

                if (!foundSource && targetElement.IsRequired)
                {
                    // A required attribute with no XPath or static mapping falls back to a
                    // sequential number or its own static value.
                    targetDocument = ProcessBySequentialNumber(targetDocument, attributeElement);
                }
            }

            return targetDocument;
        }

        /// <summary>
        /// Emits the group once per matched node inside the current parent. Each time, CurrentXPath is set to that node's
        /// path, so child elements resolve inside it.
        /// </summary>
        private string ProcessGroupTags(string targetDocument, ElementVO targetElement)
        {
            var groupTagElement = targetElement as GroupTagElementVO;

            // Cleared whenever any group tag is reached, whether or not it is then written.
            _simpleMapperContext.InStartingOfMapping = false;

            if (groupTagElement != null)
            {
                bool foundSource = false;

                var xPathLinkMapping = GetTargetCurrentXPathMapping(targetElement);

                if (xPathLinkMapping != null)
                {
                    int totalNumberIterations = 0;
                    if (_simpleMapperContext.NumberOccurrences.ContainsKey(targetElement.ElementGuid))
                    {
                        totalNumberIterations = _simpleMapperContext.NumberOccurrences[targetElement.ElementGuid];
                    }

                    string lastXPathCopy = _simpleMapperContext.CurrentXPath;

                    // i counts from 1 and reads index i - 1. Each stored occurrence is tested
                    // against the outer scope, and only those inside it produce a group.
                    for (int i = 1; i <= totalNumberIterations; i++)
                    {
                        // CurrentXPath is restored to the parent scope after each occurrence.
                        _simpleMapperContext.CurrentXPath =
                            _simpleMapperContext.ValuesByXPath[xPathLinkMapping.InputXPathValue][i - 1];

                        if (lastXPathCopy == null || _simpleMapperContext.CurrentXPath.Contains(lastXPathCopy))
                        {
                            // Children run while CurrentXPath holds this occurrence's path. A tag
                            // or attribute under the group therefore picks only nodes beneath this
                            // occurrence.
                            targetDocument = AddGroupTagInTargetDocument(targetDocument, groupTagElement);
                        }

                        // Restored after every occurrence, written or not, so the next occurrence
                        // is compared with the outer scope again.
                        _simpleMapperContext.CurrentXPath = lastXPathCopy;
                    }

                    foundSource = true;
                }

                if (!foundSource && targetElement.IsRequired)
                {
                    // A required group with no mapping is still written once, with its children
                    // resolved in the unchanged outer scope.
                    targetDocument = AddXmlWithChildrenInTargetDocumentByRule(targetDocument, groupTagElement);
                }
            }

            return targetDocument;
        }

        /// <summary>
        /// Writes the open tag, the children and the close tag, all by string concatenation.
        /// </summary>
        private string AddGroupTagInTargetDocument(string targetDocument, GroupTagElementVO groupTagElement)
        {
            targetDocument += "<" + groupTagElement.Name + ">";

            targetDocument = ProcessXmlElements(groupTagElement.Elements, targetDocument);

            targetDocument += "</" + groupTagElement.Name + ">";

            return targetDocument;
        }

        /// <summary>
        /// A GroupTagElementVO gets its open and close tags; any other WithChildrenElementVO only
        /// contributes its children. A group with no children becomes "&lt;name&gt;&lt;/name&gt;".
        /// </summary>
        private string AddXmlWithChildrenInTargetDocumentByRule(string targetDocument, WithChildrenElementVO withChildrenElement)
        {
            if (withChildrenElement is GroupTagElementVO)
            {
                targetDocument += "<" + withChildrenElement.Name + ">";
            }

            if (withChildrenElement.Elements.Count > 0)
            {
                targetDocument = ProcessXmlElements(withChildrenElement.Elements, targetDocument);
            }

            if (withChildrenElement is GroupTagElementVO)
            {
                targetDocument += "</" + withChildrenElement.Name + ">";
            }

            return targetDocument;
        }

        /// <summary>
        /// Unlike attributes and fields, a tag is written once for every occurrence inside the
        /// scope, with no break. A repeated input node therefore becomes a repeated tag.
        /// </summary>
        private string ProcessTags(string targetDocument, ElementVO targetElement)
        {
            var tagElement = targetElement as TagElementVO;

            if (tagElement != null)
            {
                bool foundSource = false;

                var xPathLinkMapping = GetTargetCurrentXPathMapping(targetElement);

                if (xPathLinkMapping != null)
                {
                    string lastXPathCopy = _simpleMapperContext.CurrentXPath;

                    int totalNumberIterations = 0;
                    if (_simpleMapperContext.NumberOccurrences.ContainsKey(targetElement.ElementGuid))
                    {
                        totalNumberIterations = _simpleMapperContext.NumberOccurrences[targetElement.ElementGuid];
                    }

                    for (int currentNumberOccurrence = 0;
                        currentNumberOccurrence < totalNumberIterations;
                        currentNumberOccurrence++) //Correção para XPath com id NodeType.Document
                    {
                        _simpleMapperContext.CurrentXPath =
                            _simpleMapperContext.ValuesByXPath[xPathLinkMapping.InputXPathValue][
                                currentNumberOccurrence];

                        // Same containment test as for attributes; occurrences outside the scope
                        // are skipped.
                        if (lastXPathCopy == null || _simpleMapperContext.CurrentXPath.Contains(lastXPathCopy))
                        {
                            var tempXmlNode =
                                _simpleMapperContext.XmlDocument.SelectSingleNode(
                                    _simpleMapperContext.CurrentXPath);

                            if (tempXmlNode != null)
                            {
                                // Expression nodes, whose first child is not text or CDATA, produce an
                                // empty tag. Only text nodes carry their InnerXml through the
                                // value checks.
                                if (_simpleMapperContext.ElementTypes[xPathLinkMapping.InputXPathValue] ==
                                    ElementTypeEnum.Node)
                                {
                                    // InnerXml keeps entity escapes such as &amp;, so the value
                                    // goes into the output as markup that is already escaped. The
                                    // occurrence number is 1-based for the empty-value message.
                                    var transformedValue = ExecuteXPathLinkMappingValidations(xPathLinkMapping,
                                        tempXmlNode.InnerXml, tagElement, currentNumberOccurrence +1);

                                    targetDocument = AddTagInTargetDocument(targetDocument, tagElement, transformedValue);
                                }
                                else
                                {
                                    // A node recorded as an expression, such as an element with
                                    // child elements, produces the tag with no value.
                                    targetDocument = AddTagInTargetDocument(targetDocument, tagElement, string.Empty);
                                }

                                _simpleMapperContext.CurrentXPath = lastXPathCopy;
                            }
                        }
                        else
                        {
                            _simpleMapperContext.CurrentXPath = lastXPathCopy;
                        }
                    }

                    // As for attributes, having a mapping suppresses the required fallback even
                    // when nothing matched.
                    foundSource = true;
                }
                else
                {
                    var staticValueMappping = GetTargetCurrentStaticValue(targetElement);

                    if (staticValueMappping != null)
                    {
                        // A static value is written once, with no occurrence loop and no value
                        // checks.
                        targetDocument = AddTagInTargetDocument(targetDocument, tagElement, staticValueMappping.StaticValue);

                        foundSource = true;
                    }
                }

                if (!foundSource && targetElement.IsRequired)
                {
                    targetDocument = ProcessBySequentialNumber(targetDocument, tagElement);
                }
            }

            return targetDocument;
        }

        /// <summary>
        /// The cast means only a TagElementVO may be passed; callers here check the type first.
        /// Child elements are written before the value, so a tag with both children and a value
        /// puts the value after its last child.
        /// </summary>
        private string AddTagInTargetDocument(string targetDocument, ElementVO targetElement, string currentInputValue)
        {
            var tagElement = (TagElementVO)targetElement;

            targetDocument += "<" + targetElement.Name + ">";

            if (tagElement.Elements.Count > 0)
            {
                targetDocument = ProcessXmlElements(tagElement.Elements, targetDocument);
            }

            if (tagElement.IsUseCData)
            {
                // The value is wrapped in CDATA only when IsUseCData is set and the value contains
                // "<". Markers already present are not added twice. Example: "a<b" becomes
                // "<![CDATA[a<b]]>", and "<![CDATA[x]]>" is written as it is.
                if (currentInputValue.Contains("<") || currentInputValue.Contains("</"))
                {
                    if (!currentInputValue.StartsWith("<![CDATA[")) { targetDocument += "<![CDATA["; }

                    targetDocument += currentInputValue;

                    if (!currentInputValue.EndsWith("]]>")) { targetDocument += "]]>"; }
                }
                else
                {
                    targetDocument += currentInputValue;
                }
            }
            else
            {
                targetDocument += currentInputValue;
            }

            targetDocument += "</" + targetElement.Name + ">";

            return targetDocument;
        }

        /// <summary>
        /// An element that only has children adds no markup of its own; it passes the same scope on
        /// to its children.
        /// </summary>
        private string ProcessXmlWithChildrens(string targetDocument, ElementVO targetElement)
        {
            var withChildrenElement = targetElement as WithChildrenElementVO;

            if (withChildrenElement != null)
            {
                targetDocument = ProcessXmlElements(withChildrenElement.Elements, targetDocument);
            }

            return targetDocument;
        }

        #endregion "Generete Xml Transformation Methods"

        #region "Generete Text Transformation Methods"

        /// <summary>
        /// Text counterpart of ProcessXmlElements, with the same rules for order and unmatched
        /// types. The delimiter is read from the layout on every call. It is null for any layout
        /// type other than Delimited, and later steps read null as having no separator.
        /// </summary>
        private string ProcessTextElements(IEnumerable<ElementVO> targetElements = null, string targetDocument = "")
        {
            if (targetElements == null)
            {
                targetElements = new List<ElementVO>(_simpleMapperContext.CurrentMapper.TargetElements);
            }

            char? delimiter = null;

            if (_simpleMapperContext.CurrentMapper.TargetLayout.LayoutType == LayoutTypeEnum.Delimited)
            {
                delimiter = ((TextLayoutVO)_simpleMapperContext.CurrentMapper.TargetLayout).Delimiter;
            }

            foreach (var targetElement in targetElements)
            {
                // The character-ignore group is tested first, ahead of the generic with-children
                // branch that comes last.
                if (targetElement is CharacterIgnoreGroupElementVO)
                {
                    targetDocument = ProcessCharacterIgnoreGroups(targetDocument, targetElement);
                }
                else if (targetElement is FieldElementVO)
                {
                    targetDocument = ProcessFields(targetDocument, targetElement, delimiter);
                }
                else if (targetElement is LineElementVO)
                {
                    targetDocument = ProcessLines(targetDocument, targetElement, delimiter);
                }
                else if (targetElement is WithChildrenElementVO)
                {
                    targetDocument = ProcessTextWithChildrens(targetDocument, targetElement);
                }
            }

            return targetDocument;
        }

        /// <summary>
        /// Switches on ignore-group mode while the group's children are written, storing the filler
        /// character and repeat count for lines begun inside it. The mode is switched off
        /// afterwards; the stored character and count stay until another group replaces them.
        /// </summary>
        private string ProcessCharacterIgnoreGroups(string targetDocument, ElementVO targetElement)
        {
            var characterIgnoreGroupElement = targetElement as CharacterIgnoreGroupElementVO;

            if (characterIgnoreGroupElement != null)
            {
                _simpleMapperContext.StayInsideCharacterIgnoreGroup = true;

                _simpleMapperContext.CurrentCharacterMapping =
                    characterIgnoreGroupElement.CharacterInMapping;

                _simpleMapperContext.CurrentNumberCharactersOfIgnore =
                    characterIgnoreGroupElement.NumbersCharactersToIgnore;

                targetDocument = ProcessTextElements(
                                  characterIgnoreGroupElement.Elements, targetDocument);

                _simpleMapperContext.StayInsideCharacterIgnoreGroup = false;
            }

            return targetDocument;
        }

        /// <summary>
        /// Like attributes, a field is written at most once per scope, from the first occurrence
        /// inside it. It uses InnerText, which joins the text of all descendants without markup,
        /// where tags use InnerXml. Truncation to LengthField applies only to fields.
        /// </summary>
        private string ProcessFields(string targetDocument, ElementVO targetElement, char? delimiter)
        {
            var fieldElement = targetElement as FieldElementVO;

            if (fieldElement != null)
            {
                bool foundSource = false;

                var xPathLinkMapping = GetTargetCurrentXPathMapping(targetElement);

                if (xPathLinkMapping != null)
                {
                    string lastXPathCopy = _simpleMapperContext.CurrentXPath;

                    int totalNumberIterations = 0;
                    if (_simpleMapperContext.NumberOccurrences.ContainsKey(targetElement.ElementGuid))
                    {
                        totalNumberIterations = _simpleMapperContext.NumberOccurrences[targetElement.ElementGuid];
                    }

                    for (int currentNumberOccurrence = 0;
                        currentNumberOccurrence < totalNumberIterations;
                        currentNumberOccurrence++) // Correção para XPath com id NodeType.Document
                    {
                        _simpleMapperContext.CurrentXPath =
                            _simpleMapperContext.ValuesByXPath[xPathLinkMapping.InputXPathValue][
                                currentNumberOccurrence];

                        if (lastXPathCopy == null || _simpleMapperContext.CurrentXPath.Contains(lastXPathCopy))
                        {
                            var tempXmlNode =
                                            _simpleMapperContext.XmlDocument.SelectSingleNode(
                                            _simpleMapperContext.CurrentXPath);

                            if (tempXmlNode == null)
                            {
                                continue;
                            }

                            // The occurrence number passed for fields is always 1.
                            var transformedValue = ExecuteXPathLinkMappingValidations(xPathLinkMapping,
                                tempXmlNode.InnerText, fieldElement, 1);

                            targetDocument =
                                AddFieldInTargetDocument(new StringBuilder(targetDocument), delimiter,
                                    transformedValue, fieldElement).ToString();

                            _simpleMapperContext.CurrentXPath = lastXPathCopy;
                            break;
                        }
                        else
                        {
                            _simpleMapperContext.CurrentXPath = lastXPathCopy;
                        }
                    }

                    foundSource = true;
                }
                else
                {
                    var staticValueMappping = GetTargetCurrentStaticValue(targetElement);

                    if (staticValueMappping != null)
                    {
                        // The static value is written without trimming, truncation or the empty
                        // check.
                        targetDocument =
                            AddFieldInTargetDocument(new StringBuilder(targetDocument), delimiter,
                                staticValueMappping.StaticValue, fieldElement).ToString();

                        foundSource = true;
                    }
                }

                if (!foundSource && targetElement.IsRequired)
                {
                    // For a required field with no source, ProcessBySequentialNumber always writes
                    // a field.
                    targetDocument = ProcessBySequentialNumber(targetDocument, fieldElement, delimiter);
                }
            }

            return targetDocument;
        }

        /// <summary>
        /// Writes one line for each matched occurrence inside the current scope, with CurrentXPath
        /// set to that occurrence while the line's children run. Lines have no static value
        /// mapping. A required line without an XPath mapping is written once, in the outer scope.
        /// </summary>
        private string ProcessLines(string targetDocument, ElementVO targetElement,
            char? delimiter = null)
        {
            var lineElement = targetElement as LineElementVO;

            if (lineElement != null)
            {
                bool foundSource = false;

                var xPathLinkMapping = GetTargetCurrentXPathMapping(targetElement);

                if (xPathLinkMapping != null)
                {
                    string lastXPathCopy = _simpleMapperContext.CurrentXPath;

                    int totalNumberIterations = 0;
                    if (_simpleMapperContext.NumberOccurrences.ContainsKey(targetElement.ElementGuid))
                    {
                        totalNumberIterations = _simpleMapperContext.NumberOccurrences[targetElement.ElementGuid];
                    }

                    for (int i = 1; i <= totalNumberIterations; i++)
                    {
                        _simpleMapperContext.CurrentXPath =
                            _simpleMapperContext.ValuesByXPath[xPathLinkMapping.InputXPathValue][i - 1];

                        if (lastXPathCopy == null || _simpleMapperContext.CurrentXPath.Contains(lastXPathCopy))
                        {
                            // The delimiter passed along here is only used for the line's initial
                            // value and finisher. Child elements get the delimiter that
                            // ProcessTextElements reads from the layout.
                            targetDocument = AddLineInTargetDocument(
                                              targetDocument, delimiter, _simpleMapperContext.TargetTextLayout,
                                              lineElement);

                            _simpleMapperContext.CurrentXPath = lastXPathCopy;
                        }
                        else
                        {
                            _simpleMapperContext.CurrentXPath = lastXPathCopy;
                        }
                    }

                    foundSource = true;
                }

                if (!foundSource && targetElement.IsRequired)
                {
                    targetDocument = AddLineInTargetDocument(targetDocument, delimiter, _simpleMapperContext.TargetTextLayout,
                                            lineElement);
                }
            }

            return targetDocument;
        }

        /// <summary>
        /// Assembles a line in a fixed order: break, initializer, ignore filler, initial value,
        /// child elements, finisher. Example: with delimiter '|', InitializerLine "H", InitialValue
        /// "01", FinisherLine "F", no ignore group and an empty document, the output becomes "H",
        /// then "H|01", then the fields, then "|F" at the end.
        /// </summary>
        private string AddLineInTargetDocument(string targetDocument, char? delimiter, TextLayoutVO targetLayout, LineElementVO lineElement)
        {
            // The first line gets no leading break because the document is still empty. With
            // WithBreakLines off, lines are written one after another with no break between them.
            if (!string.IsNullOrEmpty(targetDocument) && targetLayout.WithBreakLines)
            {
                targetDocument = targetDocument + Environment.NewLine;
            }

            // The initializer is appended with no delimiter in front of it, even after earlier
            // content.
            targetDocument = VerifyAndInsertInitializerLine(targetDocument, targetLayout);

            targetDocument = VerifyAndInsertCharacterIgnoreGroupValue(targetDocument);

            targetDocument = VerifyAndInsertInitialValue(targetDocument, delimiter, lineElement);

            targetDocument = ProcessTextElements(lineElement.Elements, targetDocument);

            targetDocument = VerifyAndInsertFinisherLine(targetDocument, delimiter, targetLayout);

            return targetDocument;
        }

        private string VerifyAndInsertInitializerLine(string targetDocument, TextLayoutVO targetLayout)
        {
            if (!string.IsNullOrEmpty(targetLayout.InitializerLine))
            {
                targetDocument = targetDocument + targetLayout.InitializerLine;
            }
            return targetDocument;
        }

        /// <summary>
        /// Appends the stored filler character the stored number of times, only inside an ignore
        /// group. A count of 0 or less appends nothing.
        /// </summary>
        private string VerifyAndInsertCharacterIgnoreGroupValue(string targetDocument)
        {
            if (_simpleMapperContext.StayInsideCharacterIgnoreGroup)
            {
                if (_simpleMapperContext.CurrentNumberCharactersOfIgnore > 0)
                {
                    for (int i = 1; i <= _simpleMapperContext.CurrentNumberCharactersOfIgnore; i++)
                    {
                        targetDocument = targetDocument + _simpleMapperContext.CurrentCharacterMapping;
                    }
                }
            }

            return targetDocument;
        }

        private string VerifyAndInsertInitialValue(string targetDocument, char? delimiter,
            LineElementVO lineElement)
        {
            return VerifyAndInsertValue(targetDocument, delimiter, lineElement.InitialValue);
        }

        /// <summary>
        /// A null or empty value adds nothing, not even a delimiter. Otherwise the delimiter goes
        /// in front of the value only when there is a delimiter, the document is not empty and the
        /// document does not end with "\r\n". A value at the very start of the document or right
        /// after such a break therefore gets no leading separator.
        /// </summary>
        private string VerifyAndInsertValue(string targetDocument, char? delimiter, string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                if (delimiter != null && targetDocument.Length > 0 && !targetDocument.EndsWith("\r\n", StringComparison.Ordinal))
                {
                    targetDocument = targetDocument + delimiter;
                }

                targetDocument = targetDocument + value;
            }

            return targetDocument;
        }

        private string VerifyAndInsertFinisherLine(string targetDocument, char? delimiter,
            TextLayoutVO targetLayout)
        {
            return VerifyAndInsertValue(targetDocument, delimiter, targetLayout.FinisherLine);
        }

        private string ProcessTextWithChildrens(string targetDocument, ElementVO targetElement)
        {
            var withChildrenElement = targetElement as WithChildrenElementVO;

            if (withChildrenElement != null)
            {
                targetDocument = ProcessTextElements(withChildrenElement.Elements, targetDocument);
            }

            return targetDocument;
        }

        #endregion "Generete Text Transformation Methods"

        #region "Parser Methods"

        /// <summary>
        /// Delimited and Positional layouts go to the text parser, and every other layout type goes
        /// to the XML schema parser. The method returns true whenever a context comes back,
        /// whatever messages it holds; ExecuteMapper checks those messages afterwards.
        /// </summary>
        private bool ExecuteParser(LayoutVO currentLayout, string currentDocument)
        {
            ParserContextVO parserContext = null;

            if(currentLayout.LayoutType == LayoutTypeEnum.Delimited || currentLayout.LayoutType == LayoutTypeEnum.Positional) {
                var textParserFactory = new Parser.Service.TextParserFactory(_dataTypes);
                parserContext = textParserFactory.ExecuteParser(currentLayout, currentDocument);
            } else {
                var xmlSchemaParserFactory =new Parser.Service.XmlSchemaParserFactory(_dataTypes);
                parserContext = xmlSchemaParserFactory.ExecuteParser(currentLayout, currentDocument);
            }

            if (parserContext != null)
            {
                // The parser's messages are logged before they replace the result's own.
                _logManager.LogTargetParserResultXPathMapper(_simpleMapperContext.CurrentMapper, parserContext.ResultMessage.GetTransformationResultMessages());

                // Messages gathered during transformation are replaced here, not merged. The
                // extracted values are kept on the result.
                _mappingResult.ResultMessage = parserContext.ResultMessage;
                _mappingResult.TargetParserExtractedValues = parserContext.ExtratedValues;

                return true;
            }

            return false;
        }

        #endregion "Parser Methods"

        #region "Some Helper Methods"

        /// <summary>
        /// Returns null when the element has no XPath link; callers then try a static mapping or a
        /// fallback.
        /// </summary>
        private XPathLinkMappingVO GetTargetCurrentXPathMapping(ElementVO targetElement)
        {
            if (!_xPathLinkMappingDictionary.ContainsKey(targetElement.ElementGuid))
            {
                return null;
            }

            return _xPathLinkMappingDictionary[targetElement.ElementGuid];
        }

        /// <summary>
        /// Returns null when the element has no static value mapping.
        /// </summary>
        private StaticValueMappingVO GetTargetCurrentStaticValue(ElementVO targetElement)
        {
            if (!_staticValueMappingDictionary.ContainsKey(targetElement.ElementGuid))
            {
                return null;
            }

            return _staticValueMappingDictionary[targetElement.ElementGuid];
        }

        /// <summary>
        /// Applies the mapping's options in order: trimming, then truncation for fields with
        /// IsToTruncateValue, then the empty check. Trimming comes first, so a value of only spaces
        /// with RightAndLeft trimming becomes empty and is reported when AllowEmpty is false. The
        /// check only records an error; the value, empty or not, is still returned and written.
        /// </summary>
        private string ExecuteXPathLinkMappingValidations(XPathLinkMappingVO xPathLinkMapping,
            string currentInputValue, ElementVO element, int currentOccurrence)
        {
            if (xPathLinkMapping.RemoveWhiteSpaceType != RemoveWhiteSpaceTypeEnum.No)
            {
                currentInputValue = VerifyAndRemoveWhiteSpaces(xPathLinkMapping, currentInputValue);
            }

            if (element is FieldElementVO && xPathLinkMapping.IsToTruncateValue)
            {
                var fieldElement = (FieldElementVO)element;

                currentInputValue = TruncateFieldValue(currentInputValue, fieldElement);
            }

            if (!xPathLinkMapping.AllowEmpty)
            {
                ValidateValueIsEmpty(currentInputValue, element, currentOccurrence);
            }

            return currentInputValue;
        }

        /// <summary>
        /// Any other RemoveWhiteSpaceType leaves the value unchanged.
        /// </summary>
        private string VerifyAndRemoveWhiteSpaces(XPathLinkMappingVO xPathLinkMapping, string value)
        {
            switch (xPathLinkMapping.RemoveWhiteSpaceType)
            {
                case RemoveWhiteSpaceTypeEnum.RightAndLeft:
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

        /// <summary>
        /// A LengthField of 0 or less turns truncation off. Example: LengthField 5 and "ABCDEFG"
        /// give "ABCDE", while "ABC" stays as it is.
        /// </summary>
        private string TruncateFieldValue(string currentInputValue, FieldElementVO fieldElement)
        {
            if (fieldElement.LengthField > 0 &&
                currentInputValue.Length > fieldElement.LengthField)
            {
                currentInputValue = currentInputValue.Substring(0, fieldElement.LengthField);
            }

            return currentInputValue;
        }

        /// <summary>
        /// Records an error naming the element's FullXPath and the occurrence number. Nothing is
        /// thrown and the run continues, but the message is recorded.
        /// </summary>
        private void ValidateValueIsEmpty(string currentInputValue, ElementVO element, int currentOccurrence)
        {
            if (string.IsNullOrEmpty(currentInputValue))
            {
                _mappingResult.ResultMessage.WriteErrorMessage(ValidationKindErrorEnum.Undefined,
                    "O link via XPath de mapeamento vinculado ao elemento: '{0}', na ocorrência: '{1}' está vazio e foi configurado para não aceitar valores vazio, documento inválido",
                    element.FullXPath, currentOccurrence);
            }
        }

        /// <summary>
        /// Fallback for required elements that have no source. Types are compared exactly with
        /// GetType(), so a subclass of FieldElementVO, AttributeElementVO or TagElementVO writes
        /// nothing here.
        /// </summary>
        private string ProcessBySequentialNumber(string targetDocument, ValuedElementVO valuedElement,
            char? delimiter = null)
        {
            var tempElementType = valuedElement.GetType();

            // A FieldElementVO always takes this branch, whether or not IsSequential is set, so
            // the static-value branch below is only reached by attributes and tags.
            if (valuedElement.IsSequential || tempElementType == typeof(FieldElementVO))
            {
                // The number comes from the inherited ExtractCurrentSequentialNumber and is
                // written as the element's value.
                string sequentialNumber = ExtractCurrentSequentialNumber(valuedElement);

                if (tempElementType == typeof(FieldElementVO))
                {
                    targetDocument =
                        AddFieldInTargetDocument(new StringBuilder(targetDocument), delimiter,
                            sequentialNumber, valuedElement).ToString();
                }
                else if (tempElementType == typeof(AttributeElementVO))
                {
                    targetDocument =
                        AddAttributeInTargetDocument(new StringBuilder(targetDocument), valuedElement.Name,
                            sequentialNumber, _simpleMapperContext.InStartingOfMapping, valuedElement).ToString();
                }
                else if (tempElementType == typeof(TagElementVO))
                {
                    targetDocument = AddTagInTargetDocument(targetDocument, valuedElement, sequentialNumber);
                }
            }
            else if (valuedElement.IsStaticValue && !string.IsNullOrEmpty(valuedElement.StaticValue))
            {
                if (tempElementType == typeof(FieldElementVO))
                {
                    targetDocument =
                        AddFieldInTargetDocument(new StringBuilder(targetDocument), delimiter,
                            valuedElement.StaticValue, valuedElement).ToString();
                }
                else if (tempElementType == typeof(AttributeElementVO))
                {
                    targetDocument =
                        AddAttributeInTargetDocument(new StringBuilder(targetDocument), valuedElement.Name,
                            valuedElement.StaticValue, _simpleMapperContext.InStartingOfMapping, valuedElement).ToString();
                }
                else if (tempElementType == typeof(TagElementVO))
                {
                    targetDocument = AddTagInTargetDocument(targetDocument, valuedElement,
                        valuedElement.StaticValue);
                }
            }

            return targetDocument;
        }

        #endregion "Some Helper Methods"
    }
}
