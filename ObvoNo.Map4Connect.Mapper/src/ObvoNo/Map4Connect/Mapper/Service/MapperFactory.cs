/*
 * Turns an input document into a target document by following a mapper definition. The input is
 * parsed into a dictionary of extracted values keyed by occurrence paths. The target layout's
 * element tree is then walked recursively, and each element is written into one StringBuilder from
 * a link mapping, from a rule's target values, or from a sequential or static value. ExecuteMapper
 * is the public entry: it sets per-call fields, checks licensing, builds a fresh context, and
 * MapperExecute parses the input, maps, and may re-parse the output. Almost every private step
 * reads and rewrites the shared context, above all CurrentXPathElement, TargetElements and the
 * interpreter's StopOfMapping flag. Paths must therefore be computed before lookups, and
 * LastIndexMapping must be recorded before writing so a stop can be rolled back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ObvoNo.Map4Connect.Context.Service;
using ObvoNo.Map4Connect.Helper.General;
using ObvoNo.Map4Connect.Interface.ValueObject.Configuration;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Global;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Text.Element;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Text.Layout;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Xml.Element;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Xml.Layout;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Context;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Others;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Parent;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;
using ObvoNo.Map4Connect.Logger.Service;
using ObvoNo.Map4Connect.Mapper.Service.Global;
using ObvoNo.Map4Connect.Parser.Service;
using ObvoNo.Map4Connect.Rule.Service;
using ObvoNo.Map4Connect.Util.Logger;

namespace ObvoNo.Map4Connect.Mapper.Service
{
	public partial class MapperFactory : GlobalMapperFactory, IDisposable
	{
		#region fields

		/// <summary>
		/// Per-call state shared by every mapping step: extracted values, the current input path,
		/// messages and rule target values. ExecuteMapper sets it to null before the licence
		/// checks, so a null context after the try block means no mapping was started.
		/// </summary>
		private MapperContextVO _mapperContext;
		/// <summary>
		/// Runs the rules attached to target elements. Its StopOfMapping flag is read after every
		/// rule call and cleared again by OrganizeTargetDocument. Clear is called when a mapping
		/// starts and when it ends.
		/// </summary>
		private RuleInterpretor _ruleInterpretor;
		private readonly LogManager _logManager;
		/// <summary>
		/// Mapper of the running call, set and reset to null by ExecuteMapper. Its InputElements
		/// and TargetElements lists are bound by InitializeMappingProperties and read by the
		/// element lookups.
		/// </summary>
		private MapperVO _currentMapper;
		/// <summary>
		/// Result of the latest call. ExecuteMapper returns this same object and does not clear the
		/// field afterwards.
		/// </summary>
		private MappingResultVO _mappingResult;
		/// <summary>
		/// Passed to every parser created in ExecuteParser and to the data-type conversion in
		/// ExecuteLinkMappingValidations. SetDataTypes can replace it between calls.
		/// </summary>
		private List<DataTypeVO> _dataTypes;
		/// <summary>
		/// Created lazily, and only when a layout has to be loaded by Guid. DisposeMainObjects
		/// drops it after each call, so a later call that needs it creates a new one.
		/// </summary>
		private ConfigurationHelper _configurationHelper;
		/// <summary>
		/// Set from the link mapping's CreateValuesDirectBySourceElement in ProcessByLinkMapping.
		/// CreateElementXPath reads it to use the full layout path for an element with an empty
		/// parent path.
		/// </summary>
		private bool _isValidateDirectByTag;
		/// <summary>
		/// Per-call input forwarded unchanged to every rule interpreter call, and cleared when
		/// ExecuteMapper ends.
		/// </summary>
		private string _targetFileName;
		/// <summary>
		/// Per-call values forwarded unchanged to every rule interpreter call. The caller's
		/// dictionary is held by reference.
		/// </summary>
		private Dictionary<string, object> _dictionaryOfValues;
		/// <summary>
		/// Loaded once in the constructor. It supplies the logger file path and the configuration
		/// passed to ConfigurationHelper.
		/// </summary>
		private readonly GeneralConfigurationVO _generalConfiguration;

		#endregion

		#region constructor/destructor

		/// <summary>
		/// Reads the global configuration at construction. LogFactory may return null when the
		/// logger setup fails.
		/// </summary>
		public MapperFactory(List<DataTypeVO> dataTypes)
		{
			// The configuration must be read first, because the logger factory is built from it.
			this._generalConfiguration = UtilHelper.GetGeneralConfiguration(LicenseController.GlobalConfigurationFileName);
			var logFactory = LogFactory(this._generalConfiguration);
			// The same logFactory, which may be null, is shared by the log manager and the rule
			// interpreter.
			this._logManager = InstanceFactory.Instance.GetInstance<LogManager>(logFactory);
			this._ruleInterpretor = new RuleInterpretor(logFactory);
			this._dataTypes = dataTypes;
		}

		/// <summary>
		/// Safe to call twice: every field is nulled after it is released.
		/// </summary>
		public void Dispose()
		{
			// ExecuteMapper resets _currentMapper and _dictionaryOfValues to null before it
			// returns. The mapper disposal and the dictionary clearing below therefore only act
			// when Dispose runs while a call is in progress.
			_mapperContext?.Dispose();
			_mapperContext = null;

			_ruleInterpretor?.Dispose();
			_ruleInterpretor = null;

			_currentMapper?.Dispose();
			_currentMapper = null;

			_mappingResult = null;
			_configurationHelper = null;
			_dictionaryOfValues?.Clear();
			_dictionaryOfValues = null;
			_dataTypes = null;
		}

		#endregion

		#region public methods

		/// <summary>
		/// Uses logger.xml next to the assembly when no path is configured. Returns null on any
		/// failure.
		/// </summary>
		public LogFactory LogFactory(GeneralConfigurationVO configuration)
		{
			// Any exception is swallowed, including the one raised by a null configuration, so
			// callers must accept a null factory.
			try
			{
				var configurationLoggerFilePath = string.IsNullOrEmpty(configuration.ConfigurationLoggerFilePath) ?
					FileHelper.GetCurrentAssemblyDirectory("logger.xml") :
					configuration.ConfigurationLoggerFilePath;

				// The two literal names and the resolved file path are the arguments handed to the
				// instance factory for the LogFactory.
				return InstanceFactory.Instance.GetInstance<LogFactory>(
					"LogDefault",
					"LogError",
					configurationLoggerFilePath);
			}
			catch
			{ /* ignored */ }

			return null;
		}

		/// <summary>
		/// Clears the values from any previous run, parses the input, maps, then optionally
		/// re-parses the output. The parsers are disposed only after the result has copied their
		/// extracted values.
		/// </summary>
		private void MapperExecute(MapperVO currentMapper, string currentDocument, bool isIgnoreValidationsErrorsInInputParser)
		{
			// The target element tree is passed to ClearElements with a null second argument
			// before parsing. Whatever that call resets is therefore done before any target text
			// is built.
			ClearElements(currentMapper.TargetLayout.Elements, null);

			// Slot 0 holds the input parser and slot 1 the target parser. Either slot may stay
			// null, and the final loop disposes whichever exist.
			var parsers = new IDisposable[2];
			// ExecuteParser stores InputParserContext and decides whether the parser's messages
			// become ResultMessage or AlertMessage. That choice is what the message check below
			// depends on.
			parsers[0] = ExecuteParser(currentMapper.InputLayout, currentDocument, true, isIgnoreValidationsErrorsInInputParser);

			// Must run after the input parser, because it copies InputParserContext's extracted
			// values onto the result.
			SetBasicMappingResultProperties();

			var transformationResultMessageList = _mapperContext.ResultMessage.GetTransformationResultMessages();

			// Mapping runs only when the input parse left no transformation messages. When errors
			// are ignored and the document is not invalid, the parser messages go to AlertMessage,
			// so they do not block mapping.
			if (transformationResultMessageList.Count == 0)
			{
				// The mapping steps read ExtratedValues from the context, not from the parser
				// context, so this reference must be copied before the walk starts.
				_mapperContext.ExtratedValues = _mapperContext.InputParserContext.ExtratedValues;
				// The parameterless ExecuteMapper builds the target text. Its result is converted
				// to a string once and reused for logging, re-parsing and the result.
				string transformedDocument = ExecuteMapper().ToString();

				_logManager.LogAfterTransformationMapper(currentMapper, transformationResultMessageList, transformedDocument);

				// IsErrorOccurred is set by the element walkers when an element throws while error
				// messages exist, and by ValidateValueIsEmpty.
				if (_mapperContext.IsErrorOccurred || transformationResultMessageList.Count > 0)
				{
					_mappingResult.ProcessMapperResult = ProcessMapperResultEnum.MappingNotSuccess;
				}

				// The output is re-parsed only when mapping raised no error. Its messages turn the
				// outcome into warnings.
				if (!_mapperContext.IsErrorOccurred)
				{
					if (!_currentMapper.IsNotExecuteTargetParser)
					{
						// The target parser's messages are copied into ResultMessage. Any such
						// message turns the outcome into WarningsOfLastParser.
						parsers[1] = ExecuteTransformedDocumentParser(currentMapper, transformedDocument);
					}
					else
					{
						_logManager.LogNotConfiguredTargedParserMapper(currentMapper);
					}
				}

				_mappingResult.TransformedDocument = transformedDocument;
				_mappingResult.TargetParserExtractedValues = _mapperContext.TargetParserContext.ExtratedValues;

				// The success message is written even when ProcessMapperResult was set to
				// MappingNotSuccess above, so callers should read ProcessMapperResult to judge the
				// outcome.
				_mapperContext.ResultMessage.WriteSuccessMessage("Mapeamento realizado com sucesso");
			}
			else
			{
				// The input parse left transformation messages, so no mapping runs and no
				// transformed document is set on the result.
				_mapperContext.ResultMessage.WriteErrorMessage(
					ValidationKindErrorEnum.Undefined,
					"Devido ao documento de entrada não passar no parseamento do documento de entrada, o mapeamento não será executado");

				_logManager.LogNotPassInputParserMapper(currentMapper);

				_mappingResult.ProcessMapperResult = ProcessMapperResultEnum.NotPassOfInputParser;
			}

			// The null slot left when a parser was not created is skipped by the null-conditional
			// call.
			for (int i = 0; i < parsers.Length; i++)
			{
				parsers[i]?.Dispose();
			}
		}

		/// <summary>
		/// Runs one mapping and returns its result. The per-call fields are set at the start and
		/// cleared at the end. Concurrent calls on one instance would share them.
		/// </summary>
		public MappingResultVO ExecuteMapper(MapperVO currentMapper, string currentDocument, bool isIgnoreValidationsErrorsInInputParser = false, string targetFileName = "", Dictionary<string, object> dictionaryOfValues = null)
		{
			// These values are read by the rule interpreter calls deep inside the walk. Each
			// ExecuteMapper call overwrites them, so one instance cannot serve two calls at once.
			this._currentMapper = currentMapper;
			this._targetFileName = targetFileName;
			this._dictionaryOfValues = dictionaryOfValues;
			// Setting the context to null first lets the code after the try block tell whether
			// InitializeMainObjects ran in this call.
			this._mapperContext = null;

			try
			{
				// Two checks come before any work: a licence check, then a per-mapper check by
				// MapperGuid. Mapping proceeds only when VerifyIsBlockedMapper returns true.
				// Either failure produces a new result with MappingNotSuccess and no context.
				if (LicenseController.Instance.VerifyIsLicensed())
				{
					if (LicenseController.Instance.VerifyIsBlockedMapper(this._currentMapper.MapperGuid))
					{
						// Creates the context and result for this call and loads missing layouts.
						// Everything below uses the objects it creates.
						this.InitializeMainObjects();

						// InitializeMainObjects may have loaded a missing layout by Guid. A layout
						// is still null if that load failed, and this leads to the structure error
						// below.
						if (currentMapper.InputLayout != null && currentMapper.TargetLayout != null)
						{
							this._logManager.LogInitializingMapper(currentMapper);

							// The raw input is kept on the result, and rule calls receive it from
							// there. A null document throws on the Trim below, and the catch
							// records the exception as a processing error.
							this._mappingResult.InputDocument = currentDocument;

							// A document that is empty or only whitespace is rejected without
							// parsing.
							if (!string.IsNullOrEmpty(this._mappingResult.InputDocument.Trim()))
							{
								this.MapperExecute(currentMapper, currentDocument, isIgnoreValidationsErrorsInInputParser);
							}
							else
							{
								this._mapperContext.ResultMessage.WriteErrorMessage(
									ValidationKindErrorEnum.Undefined,
									"O documento enviado para processamento está vazio e não será processado");

								this._mappingResult.ProcessMapperResult = ProcessMapperResultEnum.NotPassOfInputParser;
							}
						}
						else
						{
							this._mapperContext.ResultMessage.WriteErrorMessage(
								ValidationKindErrorEnum.DataStructureIncorrect,
								"Mapeamento Inválido, é necessário possuir um layout de entrada e saída");

							this._logManager.LogMapperWithoutBothLayouts(currentMapper);
						}

						// When an exception is thrown inside this block, control jumps to the
						// catch, and neither the end log nor DisposeMainObjects runs for this
						// call.
						this._logManager.LogEndingMapper(currentMapper);

						// The context is disposed but the field keeps its reference, and its
						// messages are copied from it after the try block.
						this.DisposeMainObjects();
					}
					else
					{
						// A blocked mapper gets a result that carries its own message. No context
						// exists, so the copy after the try block is skipped.
						this._mappingResult = new MappingResultVO { ProcessMapperResult = ProcessMapperResultEnum.MappingNotSuccess };
						this._mappingResult.ResultMessage.WriteErrorMessage(
							ValidationKindErrorEnum.Undefined,
							"Mapeador bloqueado, caso necessite utilização, contatar a ObvoNo");
					}
				}
				else
				{
					this._mappingResult = new MappingResultVO { ProcessMapperResult = ProcessMapperResultEnum.MappingNotSuccess };
					this._mappingResult.ResultMessage.WriteErrorMessage(
						ValidationKindErrorEnum.Undefined,
						"Recurso não permitido para sua licença, para utilizar a funcionalidade, contate a ObvoNo");
				}
			}
			catch (Exception ex)
			{
				// The message is written only when a context exists. The exception is logged
				// either way.
				this._mapperContext?.ResultMessage.WriteErrorMessage(
					ValidationKindErrorEnum.Undefined,
					"Ocorreu um erro durante o processamento do mapeamento. Mensagem: '{0}'",
					ex.Message);

				this._logManager.LogExceptionMapper(currentMapper, ex);
			}

			// When the licence or mapper checks fail, no context is created, so the result keeps
			// its own message.
			if (this._mapperContext != null)
			{
				// The context's message objects replace the result's, so the messages written
				// during parsing and mapping reach the caller.
				this._mappingResult.ResultMessage = this._mapperContext.ResultMessage;
				this._mappingResult.AlertMessage = this._mapperContext.AlertMessage;
			}

			// Only the per-call inputs are reset. _mappingResult and _mapperContext stay set until
			// the next call replaces them.
			this._currentMapper = null;
			this._targetFileName = null;
			this._dictionaryOfValues = null;
			return this._mappingResult;
		}

		#endregion

		#region private methods

		/// <summary>
		/// Creates a fresh context and result for each call. Missing layouts are loaded by Guid.
		/// </summary>
		private void InitializeMainObjects()
		{
			this._mapperContext = null;
			this._mapperContext = new MapperContextVO();
			this._mappingResult = new MappingResultVO();
			// The interpreter is cleared here and again in DisposeMainObjects, so each mapping
			// starts and ends with a cleared interpreter.
			this._ruleInterpretor.Clear();

			// Any exception while loading layouts is swallowed. ExecuteMapper then finds a null
			// layout and reports the missing-layout error.
			try
			{
				// Layouts are looked up only when at least one is missing. A layout that is
				// already set is kept by the ?? operators.
				if (this._currentMapper.InputLayout == null ||
					this._currentMapper.TargetLayout == null)
				{
					if (this._configurationHelper == null)
					{
						this._configurationHelper = InstanceFactory.Instance.GetInstance<ConfigurationHelper>(this._generalConfiguration);
					}

					// The loaded layouts are stored on the mapper object itself, so a later call
					// with the same mapper finds them set and does not load them again.
					this._currentMapper.InputLayout = this._currentMapper.InputLayout ??
						this._configurationHelper.GetLayoutByGuid(this._currentMapper.InputLayoutGuid);

					this._currentMapper.TargetLayout = this._currentMapper.TargetLayout ??
						this._configurationHelper.GetLayoutByGuid(this._currentMapper.TargetLayoutGuid);
				}
			}
			catch
			{/* ignored */}
		}

		/// <summary>
		/// Releases the per-call context after a successful walk and clears the interpreter. The
		/// configuration helper is dropped, so the next call that needs a layout by Guid builds a
		/// new one.
		/// </summary>
		private void DisposeMainObjects()
		{
			this._mapperContext?.Dispose();
			this._ruleInterpretor.Clear();
			this._configurationHelper = null;
		}

		/// <summary>
		/// Copies both layouts and the input parser's extracted values onto the result.
		/// MapperExecute calls it right after the input parser, which fills InputParserContext.
		/// </summary>
		private void SetBasicMappingResultProperties()
		{
			this._mappingResult.InputLayout = this._currentMapper.InputLayout;
			this._mappingResult.TargetLayout = this._currentMapper.TargetLayout;
			this._mappingResult.InputParserExtractedValues = this._mapperContext.InputParserContext.ExtratedValues;
		}

		/// <summary>
		/// Runs the parser for the layout type and returns it for later disposal. Other layout
		/// types return null and leave the context unchanged.
		/// </summary>
		private IDisposable ExecuteParser(LayoutVO currentLayout, string currentDocument, bool isInputParser, bool isIgnoreValidationsErrorsInInputParser = false)
		{
			ParserContextVO resultParserContextVo = null;
			IDisposable resultParserFactory = null;

			// XML layouts use the schema parser, and both text layout kinds share the text parser.
			if (currentLayout.LayoutType == LayoutTypeEnum.Xml)
			{
				var xmlParserFactory = new XmlSchemaParserFactory(this._dataTypes);

				resultParserContextVo = xmlParserFactory.ExecuteParser(currentLayout, currentDocument);
				resultParserFactory = xmlParserFactory;
			}
			else if (currentLayout.LayoutType == LayoutTypeEnum.TextPositional ||
					 currentLayout.LayoutType == LayoutTypeEnum.TextDelimited)
			{
				var textParserFactory = new TextParserFactory(this._dataTypes);

				// The text parser receives the data types both through its constructor and through
				// SetDataTypes.
				textParserFactory.SetDataTypes(this._dataTypes);

				resultParserContextVo = textParserFactory.ExecuteParser(currentLayout, currentDocument);
				resultParserFactory = textParserFactory;
			}

			// A null parser context means the layout type matched neither branch or the parser
			// returned none. The previous input or target context is then kept unchanged.
			if (resultParserContextVo != null)
			{
				if (isInputParser)
				{
					_mapperContext.InputParserContext = resultParserContextVo;

					// Input parser messages become the main messages unless errors are ignored. A
					// document marked invalid always uses the main messages.
					if (!isIgnoreValidationsErrorsInInputParser ||
						 _mapperContext.InputParserContext.ContainsInvalidDocument)
					{
						_mapperContext.ResultMessage = _mapperContext.InputParserContext.ResultMessage;
					}
					else
					{
						_mapperContext.AlertMessage = _mapperContext.InputParserContext.ResultMessage;
					}
				}
				else
				{
					// Target parse results are stored apart from the input context, so
					// MapperExecute can return both sets of extracted values.
					_mapperContext.TargetParserContext = resultParserContextVo;

					// Target parser messages are copied into the main messages rather than
					// replacing them.
					foreach (var transformationResultMessage in _mapperContext.TargetParserContext.ResultMessage.GetTransformationResultMessages())
					{
						_mapperContext.ResultMessage.WriteErrorMessage(transformationResultMessage.ValidationKindError, transformationResultMessage.Message);
					}
				}
			}

			// The factory is returned even when its context is null, so the caller can still
			// dispose it.
			return resultParserFactory;
		}

		/// <summary>
		/// Re-parses the generated text with the target layout. If that parse produced any message,
		/// the result becomes WarningsOfLastParser.
		/// </summary>
		private IDisposable ExecuteTransformedDocumentParser(MapperVO currentMapper, string transformedDocument)
		{
			var result = ExecuteParser(currentMapper.TargetLayout, transformedDocument, false);

			// Read from the target context that ExecuteParser just stored, so the messages logged
			// and counted are those of this re-parse.
			var transformedDocumentTransformationResultMessageVoList = _mapperContext.TargetParserContext.ResultMessage.GetTransformationResultMessages();

			_logManager.LogLastParserResultMapper(currentMapper, transformedDocumentTransformationResultMessageVoList);

			if (transformedDocumentTransformationResultMessageVoList.Count > 0)
			{
				_mappingResult.ProcessMapperResult = ProcessMapperResultEnum.WarningsOfLastParser;
			}

			return result;
		}

		/// <summary>
		/// Resets the path and binds the layout element lists used by all lookups.
		/// </summary>
		private StringBuilder InitializeMappingProperties()
		{
			// An empty path lets the first level of the walk pass its extracted-key check, because
			// every key starts with the empty string. With no extracted values at all, the
			// top-level walk writes nothing.
			_mapperContext.CurrentXPathElement = string.Empty;

			// GetCurrentTargetElementByXPath and GetCurrentInputElementByFullXPath read these
			// lists, so they must be bound before the walk starts.
			_currentMapper.InputElements = _currentMapper.InputLayout.Elements;
			_currentMapper.TargetElements = _currentMapper.TargetLayout.Elements;

			var targetDocument = new StringBuilder();

			return targetDocument;
		}

		/// <summary>
		/// Walks the XML target elements. The whole level is skipped when no extracted key starts
		/// with the parent path.
		/// </summary>
		private StringBuilder ProcessXmlElements(List<ElementVO> targetElements, StringBuilder targetDocument, int currentOcurrence = -1)
		{
			// A null list means the top level of the target layout.
			if (targetElements == null)
			{
				targetElements = _currentMapper.TargetElements;
			}

			// Captured before the loop, because the element handlers overwrite
			// CurrentXPathElement.
			var parentXPath = _mapperContext.CurrentXPathElement;

			if (_mapperContext.ExtratedValues.Keys.Any(key => key.StartsWith(parentXPath, StringComparison.Ordinal)))
			{
				for (int j = 0; j < targetElements.Count; j++)
				{
					var targetElement = targetElements[j];

					try
					{
						// A stop left set by a rule ends this level, and the siblings after it are
						// not written.
						if (_ruleInterpretor.StopOfMapping)
						{
							break;
						}

						// Child processing changes the current path, so each sibling restores the
						// parent path first.
						_mapperContext.CurrentXPathElement = parentXPath;

						// GroupTagElementVO is passed wherever a WithChildrenElementVO is
						// expected, so the group-tag test must come before the general
						// with-children test.
						if (targetElement is AttributeElementVO)
						{
							targetDocument = ProcessAttributes(targetDocument, targetElement, currentOcurrence);
						}
						else if (targetElement is GroupTagElementVO)
						{
							targetDocument = ProcessGroupTags(targetDocument, targetElement, currentOcurrence);
						}
						else if (targetElement is TagElementVO)
						{
							targetDocument = ProcessTags(targetDocument, targetElement, currentOcurrence);
						}
						else if (targetElement is WithChildrenElementVO)
						{
							targetDocument = ProcessXmlWithChildrenElements(targetDocument, targetElement, currentOcurrence);
						}
					}
					catch (Exception)
					{
						// An exception from one element is swallowed so that its siblings still
						// run. It counts as a mapping error only when transformation messages
						// already exist.
						if (_mapperContext.ResultMessage.GetTransformationResultMessages().Count > 0)
						{
							_mapperContext.IsErrorOccurred = true;
						}
					}
				}
			}

			return targetDocument;
		}

		private StringBuilder ProcessAttributes(StringBuilder targetDocument, ElementVO targetElement, int currentOcurrence)
		{
			var currentXmlTargetElement = targetElement as AttributeElementVO;
			var parentXPath = _mapperContext.CurrentXPathElement;

			if (currentXmlTargetElement != null)
			{
				// Records the active group on the attribute. AddTagInTargetDocument uses the same
				// link on tags to mark the group as written.
				if (_mapperContext.CurrentWithChildrenElement != null)
				{
					currentXmlTargetElement.ParentWithChildrenElementEmptyElements = _mapperContext.CurrentWithChildrenElement;
				}

				// Valued target elements are resolved in this order: a link mapping first, then a
				// rule, then the element's own sequential or static value.
				var linkMapping = targetElement.TargetLinkMapping(this._currentMapper.LinkMappings.LinkMappingItens);

				if (linkMapping != null)
				{
					// parentXPath is the path captured on entry, before a rule call could change
					// the current path.
					targetDocument = ProcessByLinkMapping(targetDocument, currentOcurrence, linkMapping, parentXPath, currentXmlTargetElement);
				}
				else
				{
					var rule = targetElement.Rule(this._currentMapper.Rules);

					if (rule != null)
					{
						// The rule runs at the current input path, and PopulateTargetElements
						// reads rule.TargetElements after the call.
						this._ruleInterpretor.Process(
							this._currentMapper,
							rule,
							this._mapperContext.CurrentXPathElement,
							this._mappingResult.InputDocument,
							this._targetFileName,
							this._dictionaryOfValues,
							this._mapperContext.ResultMessage);

						// A stop returns before anything is written for this attribute. The flag
						// stays set, so the caller's loop ends too.
						if (_ruleInterpretor.StopOfMapping)
						{
							return targetDocument;
						}

						this.PopulateTargetElements(rule);
						targetDocument = ProcessByTargetElements(targetDocument, currentXmlTargetElement, parentXPath);
					}
					else
					{
						// Without a rule of its own, the element is written from whatever target
						// values the last PopulateTargetElements call left in the context. If the
						// length is unchanged and the attribute is required, a sequential or
						// static value is used instead.
						var previousOcurrence = targetDocument.Length;

						targetDocument = ProcessByTargetElements(targetDocument, currentXmlTargetElement, parentXPath);

						if (previousOcurrence.Equals(targetDocument.Length) && targetElement.IsRequired)
						{
							targetDocument = ProcessBySequentialNumber(targetDocument, currentXmlTargetElement);
						}
					}
				}
			}

			return targetDocument;
		}

		/// <summary>
		/// Writes a group tag. Its flags are reset because the same layout object is reused for
		/// each occurrence.
		/// </summary>
		private StringBuilder ProcessGroupTags(StringBuilder targetDocument, ElementVO targetElement, int currentOcurrence)
		{
			var currentXmlTargetElement = targetElement as GroupTagElementVO;
			var parentXPath = _mapperContext.CurrentXPathElement;

			// Writing a group ends the start phase for path building, so CreateElementXPath now
			// turns an empty parent path into a bare element name.
			_mapperContext.InStartingOfMapping = false;

			if (currentXmlTargetElement != null)
			{
				// The enclosing group is saved here and restored at the end. Whether a value was
				// written is passed up to the enclosing group if it had none.
				var previousNotEmptyWithChildrenElementVo = _mapperContext.CurrentWithChildrenElement;

				currentXmlTargetElement.WrittedAnyValuedElement = currentXmlTargetElement.IsNotToValidateInParser = currentXmlTargetElement.NotCreateGroupTagOnlyChilds = false;
				_mapperContext.CurrentWithChildrenElement = currentXmlTargetElement;

				if (_mapperContext.CurrentWithChildrenElement != null)
				{
					currentXmlTargetElement.ParentWithChildrenElementEmptyElements = _mapperContext.CurrentWithChildrenElement;
				}

				var linkMapping = targetElement.TargetLinkMapping(this._currentMapper.LinkMappings.LinkMappingItens);

				if (linkMapping != null)
				{
					// Link-mapped groups are written once for each input occurrence found under
					// the source element's path.
					targetDocument = ProcessGroupTagByLinkMapping(targetDocument, currentOcurrence, linkMapping, currentXmlTargetElement, parentXPath);
				}
				else
				{
					var rule = targetElement.Rule(this._currentMapper.Rules);

					if (rule != null)
					{
						this._ruleInterpretor.Process(
							this._currentMapper,
							rule,
							this._mapperContext.CurrentXPathElement,
							this._mappingResult.InputDocument,
							this._targetFileName,
							this._dictionaryOfValues,
							this._mapperContext.ResultMessage);

						if (_ruleInterpretor.StopOfMapping)
						{
							return targetDocument;
						}

						// When the rule's CreateOnlyChildren is set,
						// AddXmlWithChildrenInTargetDocumentByRule leaves out the group's own
						// opening and closing tags.
						currentXmlTargetElement.NotCreateGroupTagOnlyChilds = rule.CreateOnlyChildren;
						this.PopulateTargetElements(rule);

						var previousLength = targetDocument.Length;

						targetDocument = ProcessByTargetElements(targetDocument, currentXmlTargetElement, parentXPath);

						// Even though it is required, the group written here is removed again by
						// the empty-group check unless a child writes a value or the group starts
						// at position 0.
						if (previousLength.Equals(targetDocument.Length) && targetElement.IsRequired)
						{
							targetDocument = AddXmlWithChildrenInTargetDocumentByRule(targetDocument, currentXmlTargetElement, 1);
						}
					}
					else
					{
						var previousLength = targetDocument.Length;

						targetDocument = ProcessByTargetElements(targetDocument, currentXmlTargetElement, parentXPath);

						if (previousLength.Equals(targetDocument.Length) && targetElement.IsRequired)
						{
							// LastIndexMapping is set before writing, so OrganizeTargetDocument
							// can cut this group back out if a rule inside it stops mapping.
							currentXmlTargetElement.LastIndexMapping = targetDocument.Length;
							targetDocument = AddXmlWithChildrenInTargetDocumentByRule(targetDocument, currentXmlTargetElement, 1);
							targetDocument = OrganizeTargetDocument(targetDocument, currentXmlTargetElement);

							if (_ruleInterpretor.StopOfMapping)
							{
								return targetDocument;
							}
						}
					}
				}

				if (previousNotEmptyWithChildrenElementVo != null && !previousNotEmptyWithChildrenElementVo.WrittedAnyValuedElement)
				{
					previousNotEmptyWithChildrenElementVo.WrittedAnyValuedElement = currentXmlTargetElement.WrittedAnyValuedElement;
				}

				_mapperContext.CurrentWithChildrenElement = previousNotEmptyWithChildrenElementVo;
			}

			return targetDocument;
		}

		/// <summary>
		/// Finds the link mapping's input element and writes one group per input occurrence.
		/// IsValidateWithCompleteXPath decides which writer is used, and SetInitialXPath may switch
		/// it off.
		/// </summary>
		private StringBuilder ProcessGroupTagByLinkMapping(StringBuilder targetDocument, int currentOcurrence, LinkMappingItemVO currentMappingItem, GroupTagElementVO groupTagElement, string parentXPath)
		{
			var inputElement = currentMappingItem.InputElement(_currentMapper.InputElements);

			if (inputElement != null)
			{
				// Sets the path only when it is still empty or when the input element has no
				// parent.
				this.SetInitialXPath(inputElement);

				targetDocument = (_mapperContext.IsValidateWithCompleteXPath) ?
					ProcessWithCompleteXPathValidate(targetDocument, currentOcurrence, inputElement, groupTagElement, currentMappingItem) :
					ProcessWithoutCompleteXPathValidate(targetDocument, inputElement, parentXPath, groupTagElement, currentMappingItem);
			}

			return targetDocument;
		}

		/// <summary>
		/// Writes a group tag whose children come from rule target values. The group is skipped
		/// when only its children are to be created.
		/// </summary>
		private StringBuilder AddXmlWithChildrenInTargetDocumentByRule(StringBuilder targetDocument, WithChildrenElementVO withChildrenElement, int currentOccurrence = -1, bool isSequence = false)
		{
			var currentGroupTagElement = withChildrenElement as GroupTagElementVO;

			// A failed cast means the container is not a group tag, for example the choice case in
			// ProcessByTargetElements, and only its children are written.
			if (currentGroupTagElement != null && !currentGroupTagElement.NotCreateGroupTagOnlyChilds)
			{
				withChildrenElement.WrittedAnyValuedElement = false;
				// Remembers where the group opened so that an empty group can be removed after
				// closing.
				withChildrenElement.LastIndexElement = targetDocument.Length;
				withChildrenElement.IsNotToValidateInParser = true;

				targetDocument = targetDocument.Append('<').Append(withChildrenElement.Name).Append('>');
			}

			// When no rule target values exist, only the plain child walk runs.
			if (_mapperContext.TargetElements != null)
			{
				var groupTagsToClose = new List<string>();
				// The depth of this element's layout path. It is compared with each entry key's
				// depth to find entries that lie more than one level below.
				var splittedFullXPath = withChildrenElement.FullXPath.Split(new[] { '/' });

				var groupTagCreated = false;
				var isToProcessWithrChildrenElements = true;

				if (withChildrenElement.Elements.Count > 0)
				{
					// Only target-value entries strictly below this element, with a value under
					// the current input path or no path at all, take the rule-driven path. When
					// any such entry exists, the plain child walk at the end is skipped.
					foreach (var pairTargetElement in _mapperContext.TargetElements)
					{
						// Contains is a substring test. Example: for FullXPath "Doc/Order", the
						// key "Doc/Order/Item" qualifies and "Doc/Order" itself does not.
						if (pairTargetElement.Key.Contains(withChildrenElement.FullXPath) &&
							pairTargetElement.Value.Any(x => x.XPath == null || x.XPath.StartsWith(_mapperContext.CurrentXPathElement, StringComparison.Ordinal)) &&
							!pairTargetElement.Key.Equals(withChildrenElement.FullXPath, StringComparison.Ordinal))
						{
							isToProcessWithrChildrenElements = false;

							var completeTargetElementXPathSplit = pairTargetElement.Key.Split(new[] { '/' });
							var currentFullXPathWhenGroupTagCreated = string.Empty;
							var currentTargetElementXPathToFindInDocument = string.Empty;

							// When the value lies more than one level below, intermediate wrapper
							// names are accumulated. Levels that are not group tags or tags are
							// left out.
							if ((completeTargetElementXPathSplit.Length - splittedFullXPath.Length) > 1)
							{
								// Example: element "Doc/Order" and key "Doc/Order/Items/Item" end
								// with the wrapper path "Items" and the accumulated path
								// "Items/Item".
								for (int i = splittedFullXPath.Length; i < completeTargetElementXPathSplit.Length; i++)
								{
									currentTargetElementXPathToFindInDocument = currentFullXPathWhenGroupTagCreated;
									var xpathOfTest = currentFullXPathWhenGroupTagCreated;

									currentFullXPathWhenGroupTagCreated = string.IsNullOrEmpty(currentFullXPathWhenGroupTagCreated) ?
										completeTargetElementXPathSplit[i] :
										string.Concat(currentFullXPathWhenGroupTagCreated, '/', completeTargetElementXPathSplit[i]);

									var targetTestElement = this.GetCurrentTargetElementByXPath(withChildrenElement.FullXPath + '/' + currentFullXPathWhenGroupTagCreated);

									if (targetTestElement != null && !(targetTestElement is GroupTagElementVO) && !(targetTestElement is TagElementVO))
									{
										currentFullXPathWhenGroupTagCreated = xpathOfTest;
									}
								}
							}
							else
							{
								// One level below, the accumulated path is just the key's last
								// segment and the wrapper path stays empty.
								currentFullXPathWhenGroupTagCreated = completeTargetElementXPathSplit[completeTargetElementXPathSplit.Length - 1];
							}

							if (pairTargetElement.Value.Count > 0)
							{
								// The layout element at the entry key decides how the values are
								// written: as a group tag, a tag or an attribute.
								var grandChildElement = this.GetCurrentTargetElementByXPath(pairTargetElement.Key);

								if (grandChildElement != null)
								{
									// Links the element to this container, so a tag written for it
									// marks the container as non-empty and keeps it from being
									// removed at the end.
									grandChildElement.ParentWithChildrenElementEmptyElements = withChildrenElement;

									if (grandChildElement is GroupTagElementVO)
									{
										var currentOccurence = currentOccurrence + 1;

										for (int i = 0; i < pairTargetElement.Value.Count; i++)
										{
											var elementXPathValue = pairTargetElement.Value[i];

											if (elementXPathValue.IsInstanceForThis)
											{
												// Wrapper tags are opened only for values whose
												// sequence numbers include this occurrence.
												// currentOccurrence is 0-based here, hence the +1.
												foreach (var sequenceValue in elementXPathValue.SequenceInstanceNumber[pairTargetElement.Key].Values)
												{
													for (int j = 0; j < sequenceValue.Count; j++)
													{
														if (sequenceValue[j] == currentOccurence)
														{
															// An empty wrapper path splits into a single empty
															// segment, and that segment opens a tag named after
															// the element itself.
															var currentTargetElementXPathSplitedToFindInDocument = currentTargetElementXPathToFindInDocument.Split(new[] { '/' });

															if (currentTargetElementXPathSplitedToFindInDocument.Length == 0)
															{
																break;
															}

															// Recording that wrappers were opened turns off the
															// wrapper opening for tags and the plain child walk,
															// and makes the closing loop run.
															groupTagCreated = true;

															for (int k = 0; k < currentTargetElementXPathSplitedToFindInDocument.Length; k++)
															{
																var currentSplitedTargetElementXPath = currentTargetElementXPathSplitedToFindInDocument[k];

																if (string.IsNullOrEmpty(currentSplitedTargetElementXPath))
																{
																	targetDocument = targetDocument.Append('<').Append(grandChildElement.Name).Append('>');
																	// Each opened name is recorded so that the same list
																	// can close it after the values are written.
																	groupTagsToClose.Add(grandChildElement.Name);
																}
																else if (currentSplitedTargetElementXPath != grandChildElement.Name)
																{
																	targetDocument = targetDocument.Append('<').Append(currentSplitedTargetElementXPath).Append('>');
																	groupTagsToClose.Add(currentSplitedTargetElementXPath);
																}
															}

															break;
														}
													}
												}
											}
										}
									}
									else if (grandChildElement is TagElementVO)
									{
										var currentTagElementXPathSplitedToFindInDocument = currentTargetElementXPathToFindInDocument.Split(new[] { '/' });

										// Wrappers for a tag are opened only when no group wrapper
										// was opened earlier for this container.
										if (!groupTagCreated)
										{
											for (int i = 0; i < currentTagElementXPathSplitedToFindInDocument.Length; i++)
											{
												var currentSplitedTagElementXPath = currentTagElementXPathSplitedToFindInDocument[i];

												// Segments equal to the tag's own name are skipped,
												// because AddTagInTargetDocumentByRule writes that
												// tag itself.
												if (!string.IsNullOrEmpty(currentSplitedTagElementXPath) && !string.Equals(currentSplitedTagElementXPath, grandChildElement.Name, StringComparison.Ordinal))
												{
													targetDocument = targetDocument.Append('<').Append(currentSplitedTagElementXPath).Append('>');
												}
											}
										}

										// In sequence mode only values whose sequence numbers
										// include this occurrence are written. Otherwise every
										// value is written with occurrence 1.
										if (isSequence)
										{
											// Example: occurrence 0 from an instance caller
											// becomes 1 here for the sequence match.
											var currentOccurence = currentOccurrence + 1;
											var valuesCount = pairTargetElement.Value.Count;

											for (int i = 0; i < valuesCount; i++)
											{
												var elementXPathValue = pairTargetElement.Value[i];

												foreach (var occurence in elementXPathValue.SequenceInstanceNumber)
												{
													// A sequence entry counts when it is keyed by this
													// entry's path, or when the value has no FullXPath
													// but still records a sequence for this path.
													if (occurence.Key.Equals(pairTargetElement.Key, StringComparison.Ordinal) ||
														(string.IsNullOrEmpty(elementXPathValue.FullXPath) && occurence.Value.ContainsKey(pairTargetElement.Key)))
													{
														if (occurence.Value[pairTargetElement.Key].Contains(currentOccurence))
														{
															for (int j = 0; j < elementXPathValue.Values.Count; j++)
															{
																// The 1-based occurrence is passed with isInstance
																// false, so AddTagInTargetDocumentByRule matches
																// attribute sequences against it directly.
																targetDocument = AddTagInTargetDocumentByRule(targetDocument, grandChildElement, elementXPathValue.Values[j].ToString(), currentOccurence);
															}
														}
													}
												}

												// Writing a tag can remove the consumed entry from
												// this list. When the count changes, the index is
												// stepped back so the entry that moved into this
												// slot is not skipped. Example: with 3 entries and
												// item 0 consumed, the count becomes 2 and i is run
												// again as 0.
												var newCount = pairTargetElement.Value.Count;

												if (valuesCount != newCount)
												{
													valuesCount = newCount;
													i--;
												}
											}
										}
										else
										{
											var valuesCount = pairTargetElement.Value.Count;

											for (int i = 0; i < valuesCount; i++)
											{
												var elementXPathValue = pairTargetElement.Value[i];

												for (int j = 0; j < elementXPathValue.Values.Count; j++)
												{
													// Outside sequence mode every value is written with
													// occurrence 1, so attribute entries whose sequences
													// contain 1 can be added to each of these tags.
													targetDocument = AddTagInTargetDocumentByRule(
														targetDocument,
														grandChildElement,
														elementXPathValue.Values[j]?.ToString(),
														1);
												}

												var newCount = pairTargetElement.Value.Count;

												if (valuesCount != newCount)
												{
													valuesCount = newCount;
													i--;
												}
											}
										}

										// Closes the wrappers opened above in reverse order. This
										// happens only when no group tag was created for them.
										if (!groupTagCreated && currentTagElementXPathSplitedToFindInDocument.Length != 0)
										{
											foreach (var currentSplitedTagElementXPath in Enumerable.Reverse(currentTagElementXPathSplitedToFindInDocument)
																														.Where(currentSplitedTagElementXPath => !string.Equals(currentSplitedTagElementXPath, grandChildElement.Name, StringComparison.Ordinal) &&
																															!string.IsNullOrEmpty(currentSplitedTagElementXPath)))
											{
												targetDocument = targetDocument.Append("</").Append(currentSplitedTagElementXPath).Append('>');
											}
										}
									}
									else if (grandChildElement is AttributeElementVO)
									{
										// GetValueToWork treats the occurrence as 0-based in
										// sequence mode and 1-based otherwise.
										var currentValue = this.GetValueToWork(currentOccurrence, isSequence, pairTargetElement);

										if (currentValue != null)
										{
											// The attribute is addressed by the accumulated path
											// relative to this container. For an entry one level
											// below, that path is just the attribute's name.
											targetDocument = this.AddAttributeInTargetDocument(targetDocument, currentFullXPathWhenGroupTagCreated, currentValue, _mapperContext.InStartingOfMapping, grandChildElement);
										}
									}
								}
							}
						}
					}
				}

				// Wrapper tags opened for group values are closed in the order they were opened.
				if (groupTagCreated)
				{
					for (int i = 0; i < groupTagsToClose.Count; i++)
					{
						targetDocument = targetDocument.Append("</").Append(groupTagsToClose[i]).Append('>');
					}
				}
				else if (isToProcessWithrChildrenElements && withChildrenElement.Elements.Count > 0)
				{
					targetDocument = this.ProcessXmlElements(withChildrenElement.Elements, targetDocument);
				}
			}
			else if (withChildrenElement.Elements.Count > 0)
			{
				// Without rule values, the children are walked with the default occurrence of -1.
				targetDocument = this.ProcessXmlElements(withChildrenElement.Elements, targetDocument);
			}

			if (currentGroupTagElement != null && !currentGroupTagElement.NotCreateGroupTagOnlyChilds)
			{
				targetDocument = targetDocument.Append("</").Append(withChildrenElement.Name).Append('>');
				// Holds the same StringBuilder instance as targetDocument, not a copy of its text.
				var previousDocument = targetDocument;

				try
				{
					// A group that got no valued child is removed again, from its opening position
					// to the end. A group opened at position 0 is never removed.
					if (!withChildrenElement.WrittedAnyValuedElement && withChildrenElement.LastIndexElement > 0)
					{
						// Example: a group opened at position 40 in a 100-character text with
						// nothing valued inside removes characters 40 to 99.
						targetDocument = targetDocument.Remove(withChildrenElement.LastIndexElement, targetDocument.Length - withChildrenElement.LastIndexElement);
					}
				}
				catch (Exception)
				{
					targetDocument = previousDocument;
				}
			}

			return targetDocument;
		}

		/// <summary>
		/// Picks the value an attribute should take for an occurrence. In sequence mode
		/// currentOccurrence is a 0-based list index, with a fallback search by sequence number.
		/// Otherwise it is 1-based: 1 reads entry 0.
		/// </summary>
		private string GetValueToWork(int currentOccurrence, bool isSequence, KeyValuePair<string, List<ElementXPathValueVO>> element)
		{
			string currentValue = null;

			if (isSequence)
			{
				// Example: with three entries and occurrence 1, entry 1 is read directly, and only
				// the first of its Values is used.
				if (element.Value.Count > currentOccurrence)
				{
					var currentXPathElementValue = element.Value[currentOccurrence];

					if (currentXPathElementValue.Values.Count > 0)
					{
						currentValue = currentXPathElementValue.Values[0]?.ToString();
					}
				}
				else
				{
					// When the index lies past the list, the entries are scanned for a nested
					// sequence under this key that lists the occurrence. The last match wins, and
					// its Value rather than its Values is returned. No match returns null.
					for (int j = 0; j < element.Value.Count; j++)
					{
						var currentElementValue = element.Value[j];

						if (currentElementValue.SequenceInstanceNumber.ContainsKey(element.Key) &&
							currentElementValue.SequenceInstanceNumber[element.Key].ContainsKey(element.Key) &&
							currentElementValue.SequenceInstanceNumber[element.Key][element.Key].Count > 0)
						{
							var sequences = currentElementValue.SequenceInstanceNumber[element.Key][element.Key];

							for (int k = 0; k < sequences.Count; k++)
							{
								if (sequences[k] == currentOccurrence)
								{
									currentValue = currentElementValue.Value.ToString();
								}
							}
						}
					}
				}
			}
			else
			{
				// Example: occurrence 2 with two entries reads entry 1. With only one entry
				// nothing is read and null is returned.
				if (element.Value.Count > currentOccurrence - 1)
				{
					currentValue = element.Value[currentOccurrence - 1].Values[0]?.ToString();
				}
			}

			return currentValue;
		}

		/// <summary>
		/// Asks each top-level target element in turn and returns the first non-null match. It
		/// returns null when no element matches.
		/// </summary>
		private ElementVO GetCurrentTargetElementByXPath(string xpath, List<ElementVO> targetElements = null)
		{
			if (targetElements == null)
			{
				targetElements = _currentMapper.TargetElements;
			}

			for (int i = 0; i < targetElements.Count; i++)
			{
				var result = targetElements[i].GetElementByFullXPath(xpath);

				if (result != null)
				{
					return result;
				}
			}

			return null;
		}

		/// <summary>
		/// Writes one occurrence of a link-mapped group by walking its children under the current
		/// path, wrapped in the group's tags unless only the children are to be created. Unlike the
		/// rule writer, it does not remove an empty group.
		/// </summary>
		private StringBuilder AddGroupTagInTargetDocument(StringBuilder targetDocument, GroupTagElementVO groupTagElement, int currentOccurrence = -1)
		{
			if (!groupTagElement.NotCreateGroupTagOnlyChilds)
			{
				targetDocument = targetDocument.Append('<').Append(groupTagElement.Name).Append('>');

				targetDocument = ProcessXmlElements(
					groupTagElement.Elements,
					targetDocument,
					currentOccurrence);

				targetDocument = targetDocument.Append("</").Append(groupTagElement.Name).Append('>');
			}
			else
			{
				targetDocument = ProcessXmlElements(
					groupTagElement.Elements,
					targetDocument,
					currentOccurrence);
			}

			return targetDocument;
		}

		private StringBuilder ProcessTags(StringBuilder targetDocument, ElementVO targetElement, int currentOcurrence)
		{
			var currentXmlTargetElement = targetElement as TagElementVO;
			var parentXPath = _mapperContext.CurrentXPathElement;

			if (currentXmlTargetElement != null)
			{
				if (_mapperContext.CurrentWithChildrenElement != null)
				{
					currentXmlTargetElement.ParentWithChildrenElementEmptyElements = _mapperContext.CurrentWithChildrenElement;
				}

				// Tags are resolved in the same order as attributes: link mapping, then rule
				// values, then a sequential or static fallback for required tags.
				var linkMapping = targetElement.TargetLinkMapping(this._currentMapper.LinkMappings.LinkMappingItens);

				if (linkMapping != null)
				{
					targetDocument = this.ProcessByLinkMapping(targetDocument, currentOcurrence, linkMapping, parentXPath, currentXmlTargetElement);
				}
				else
				{
					var rule = targetElement.Rule(this._currentMapper.Rules);

					if (rule != null)
					{
						this._ruleInterpretor.Process(
							this._currentMapper,
							rule,
							this._mapperContext.CurrentXPathElement,
							this._mappingResult.InputDocument,
							this._targetFileName,
							this._dictionaryOfValues,
							this._mapperContext.ResultMessage);

						if (this._ruleInterpretor.StopOfMapping)
						{
							return targetDocument;
						}

						this.PopulateTargetElements(rule);
						targetDocument = this.ProcessByTargetElements(targetDocument, currentXmlTargetElement, parentXPath);
					}
					else
					{
						var previousOcurrence = targetDocument.Length;

						targetDocument = this.ProcessByTargetElements(targetDocument, currentXmlTargetElement, parentXPath);

						// ProcessBySequentialNumber writes a tag only when it is sequential or has
						// a static value, so a required tag can still be missing.
						if (previousOcurrence.Equals(targetDocument.Length) && targetElement.IsRequired)
						{
							targetDocument = this.ProcessBySequentialNumber(targetDocument, currentXmlTargetElement);
						}
					}
				}
			}

			return targetDocument;
		}

		/// <summary>
		/// Resets the rule target values for the current rule.
		/// </summary>
		private void PopulateTargetElements(RuleVO currentRule)
		{
			// A new dictionary for each rule drops the previous rule's values. Elements without a
			// rule of their own then see only this rule's values.
			_mapperContext.TargetElements = new Dictionary<string, List<ElementXPathValueVO>>();

			if (currentRule.TargetElements.Count > 0)
			{
				foreach (var ruleTargetElement in currentRule.TargetElements)
				{
					// When a key is already present, each new value is appended to every stored
					// entry with the same XPath. Values with no matching XPath are not added.
					if (_mapperContext.TargetElements.TryGetValue(ruleTargetElement.Key, out var values))
					{
						for (int j = 0; j < ruleTargetElement.Value.Count; j++)
						{
							var ruleTargetElementValue = ruleTargetElement.Value[j];

							for (int k = 0; k < values.Count; k++)
							{
								var valueElement = values[k];

								if (string.Equals(valueElement.XPath, ruleTargetElementValue.XPath, StringComparison.Ordinal))
								{
									valueElement.Values.Add(ruleTargetElementValue.Value);
								}
							}
						}
					}
					else
					{
						for (int j = 0; j < ruleTargetElement.Value.Count; j++)
						{
							var ruleTargetElementValue = ruleTargetElement.Value[j];

							// Plain values are wrapped into a one-item Values list so that later
							// loops treat single and multiple values alike. Instance markers keep
							// their own list.
							if (!ruleTargetElementValue.IsInstanceForThis)
							{
								ruleTargetElementValue.Values = new List<object> { ruleTargetElementValue.Value };
							}
						}

						// The rule's own lists are stored, not copies, so the removals in
						// AddTagInTargetDocumentByRule also shrink the rule's lists.
						_mapperContext.TargetElements.Add(ruleTargetElement.Key, ruleTargetElement.Value);
					}
				}
			}
		}

		/// <summary>
		/// Writes one tag from a rule value. For instances the value is not written; only
		/// attributes whose sequence contains the occurrence are added. Callers pass a 0-based
		/// occurrence for instances, hence the +1.
		/// </summary>
		private StringBuilder AddTagInTargetDocumentByRule(StringBuilder targetDocument, ElementVO targetElement, string currentInputValue, int currenceOcurrence, bool isInstance = false)
		{
			// A direct cast, so callers must pass a TagElementVO.
			var tagElement = (TagElementVO)targetElement;

			targetDocument = targetDocument.Append('<').Append(targetElement.Name).Append('>');

			// Entries below the tag's path are written through AddAttributeInTargetDocument after
			// the opening tag has been appended.
			if (tagElement.Elements.Count > 0)
			{
				var clearDictionary = new Dictionary<string, List<int>>();

				foreach (var pairOfXPathAndValue in _mapperContext.TargetElements)
				{
					if (pairOfXPathAndValue.Key.Contains(targetElement.FullXPath) &&
						pairOfXPathAndValue.Key != targetElement.FullXPath)
					{
						var putAttribute = false;
						// Example: the tag "Doc/Item" and the key "Doc/Item/code" give the
						// relative name "code".
						var xpathToPutAttribute = pairOfXPathAndValue.Key.Replace(targetElement.FullXPath + "/", string.Empty);

						for (int i = 0; i < pairOfXPathAndValue.Value.Count; i++)
						{
							var elementXPathValue = pairOfXPathAndValue.Value[i];

							foreach (var sequenceXPathValue in elementXPathValue.SequenceInstanceNumber)
							{
								foreach (var sequenceValue in sequenceXPathValue.Value)
								{
									if (sequenceValue.Key.Equals(pairOfXPathAndValue.Key, StringComparison.Ordinal))
									{
										if (isInstance && sequenceValue.Value.Contains(currenceOcurrence + 1))
										{
											targetDocument = this.AddAttributeInTargetDocument(
												targetDocument,
												xpathToPutAttribute,
												elementXPathValue.Values[0].ToString(),
												_mapperContext.InStartingOfMapping,
												targetElement);

											if (!clearDictionary.ContainsKey(pairOfXPathAndValue.Key))
											{
												clearDictionary.Add(pairOfXPathAndValue.Key, new List<int>());
											}

											putAttribute = true;

											// Only the first matching sequence per value is used,
											// and putAttribute then ends the scan of this key's
											// values. Each key adds at most one attribute to the
											// tag.
											break;
										}

										if (!isInstance && sequenceValue.Value.Contains(currenceOcurrence))
										{
											targetDocument = this.AddAttributeInTargetDocument(
												targetDocument,
												xpathToPutAttribute,
												elementXPathValue.Values[0].ToString(),
												_mapperContext.InStartingOfMapping,
												targetElement);

											if (!clearDictionary.ContainsKey(pairOfXPathAndValue.Key))
											{
												clearDictionary.Add(pairOfXPathAndValue.Key, new List<int>());
											}

											putAttribute = true;

											break;
										}
									}
								}
							}

							if (putAttribute)
							{
								break;
							}
						}
					}
				}

				foreach (var valueToLimpar in clearDictionary)
				{
					for (int i = 0; i < valueToLimpar.Value.Count; i++)
					{
						_mapperContext.TargetElements[valueToLimpar.Key][valueToLimpar.Value[i]].Values.RemoveAt(0);
					}
				}
			}

			// The consumed rule value is removed from the target list after writing. That removal
			// is what the count checks in the calling loops react to.
			if (!isInstance)
			{
				targetDocument = targetDocument.Append(currentInputValue);

				// Marks the enclosing container as written, so the empty-group removal keeps it.
				if (tagElement.ParentWithChildrenElementEmptyElements != null)
				{
					tagElement.ParentWithChildrenElementEmptyElements.WrittedAnyValuedElement = true;
				}

				// A value is removed only when the tag's FullXPath has a target entry.
				if (_mapperContext.TargetElements.TryGetValue(targetElement.FullXPath, out var xpathElementValueVos))
				{
					// Example: occurrence 2 removes the first entry that has no sequences or whose
					// sequence lists contain 2.
					var xpathElementValueVo = xpathElementValueVos.FirstOrDefault(x => x.SequenceInstanceNumber.Count == 0 || x.SequenceInstanceNumber.Any(y => y.Value.Any(z => z.Value.Contains(currenceOcurrence))));

					if (xpathElementValueVo != null)
					{
						xpathElementValueVos.Remove(xpathElementValueVo);
					}
				}
			}

			targetDocument = targetDocument.Append("</").Append(targetElement.Name).Append('>');

			return targetDocument;
		}

		/// <summary>
		/// Writes a tag whose value comes from a link mapping. Children are processed first, so
		/// attributes are added inside the opening tag before the value.
		/// </summary>
		private StringBuilder AddTagInTargetDocument(StringBuilder targetDocument, ElementVO targetElement, string currentInputValue, int currenceOcurrence)
		{
			var tagElement = targetElement as TagElementVO;

			targetDocument = targetDocument.Append('<').Append(targetElement.Name).Append('>');

			if (tagElement.Elements.Count > 0)
			{
				var previousXmlXPath = _mapperContext.CurrentXPathElement;
				// The tag's own trailing name is cut from the current path while its children run.
				// The previous path is restored afterwards.
				var lastIndexOfCurrentEntityName = _mapperContext.CurrentXPathElement.LastIndexOf(('/' + tagElement.Name), StringComparison.Ordinal);

				if (lastIndexOfCurrentEntityName > -1)
				{
					_mapperContext.CurrentXPathElement = _mapperContext.CurrentXPathElement.Remove(lastIndexOfCurrentEntityName);
				}

				// The children are walked with the tag's occurrence while the shortened path is
				// active.
				targetDocument = ProcessXmlElements(tagElement.Elements, targetDocument, currenceOcurrence);

				_mapperContext.CurrentXPathElement = previousXmlXPath;
			}

			if (tagElement.IsUseCData)
			{
				if (currentInputValue.Contains('<') || currentInputValue.Contains('<'))
				{
					// Existing CDATA markers are kept. The wrapper is only added where the value
					// does not already start or end with one.
					if (!currentInputValue.StartsWith("<![CDATA[", StringComparison.Ordinal))
					{
						// Example: the value "a<b" gives "<![CDATA[a<b]]>".
						targetDocument = targetDocument.Append("<![CDATA[");
					}

					targetDocument = targetDocument.Append(currentInputValue);

					if (!currentInputValue.EndsWith("]]>", StringComparison.Ordinal))
					{
						targetDocument = targetDocument.Append("]]>");
					}
				}
				else
				{
					targetDocument = targetDocument.Append(currentInputValue);
				}
			}
			else
			{
				targetDocument = targetDocument.Append(currentInputValue);
			}

			// Marks the enclosing group as non-empty so it survives the empty-group removal.
			if (tagElement.ParentWithChildrenElementEmptyElements != null)
			{
				tagElement.ParentWithChildrenElementEmptyElements.WrittedAnyValuedElement = true;
			}

			targetDocument = targetDocument.Append("</").Append(targetElement.Name).Append('>');

			return targetDocument;
		}

		/// <summary>
		/// Handles with-children targets that are not group tags or tags. A rule writes them from
		/// its target values, and otherwise their children are walked at the same path.
		/// </summary>
		private StringBuilder ProcessXmlWithChildrenElements(StringBuilder targetDocument, ElementVO targetElement, int currentOcurrence)
		{
			var currentXmlTargetElement = targetElement as WithChildrenElementVO;

			if (currentXmlTargetElement != null)
			{
				var rule = targetElement.Rule(this._currentMapper.Rules);

				if (rule != null)
				{
					this._ruleInterpretor.Process(
						this._currentMapper,
						rule,
						this._mapperContext.CurrentXPathElement,
						this._mappingResult.InputDocument,
						this._targetFileName,
						this._dictionaryOfValues,
						this._mapperContext.ResultMessage);

					if (this._ruleInterpretor.StopOfMapping)
					{
						return targetDocument;
					}

					this.PopulateTargetElements(rule);
					// The current path is passed as the parent, because no path was captured on
					// entry.
					targetDocument = this.ProcessByTargetElements(targetDocument, currentXmlTargetElement, this._mapperContext.CurrentXPathElement);
				}
				else
				{
					targetDocument = this.ProcessXmlElements(currentXmlTargetElement.Elements, targetDocument, currentOcurrence);
				}
			}

			return targetDocument;
		}

		/// <summary>
		/// A delimiter is applied only for delimited target layouts. When verified is true, the
		/// extracted-key check is skipped.
		/// </summary>
		private StringBuilder ProcessTextElements(List<ElementVO> targetElements, StringBuilder targetDocument, int currentOcurrence = -1, bool verified = false)
		{
			// A null delimiter, as for positional layouts, makes VerifyAndInsertValue append
			// values without separators.
			char? delimiter = null;

			if (_currentMapper.TargetLayout.LayoutType == LayoutTypeEnum.TextDelimited)
			{
				delimiter = ((TextLayoutVO)_currentMapper.TargetLayout).Delimiter;
			}

			var parentXPath = _mapperContext.CurrentXPathElement;

			// Callers that have already placed the path on a checked occurrence pass verified as
			// true.
			if (verified || _mapperContext.ExtratedValues.Keys.Any(key => key.StartsWith(parentXPath, StringComparison.Ordinal)))
			{
				for (int j = 0; j < targetElements.Count; j++)
				{
					var targetElement = targetElements[j];

					try
					{
						if (_ruleInterpretor.StopOfMapping)
						{
							break;
						}

						_mapperContext.CurrentXPathElement = parentXPath;

						// Lines and repeaters are passed where with-children elements are
						// expected, so they are tested before the general with-children case.
						if (targetElement is FieldElementVO)
						{
							targetDocument = this.ProcessFields(targetDocument, targetElement, delimiter, currentOcurrence);
						}
						else if (targetElement is LineElementVO)
						{
							targetDocument = this.ProcessLines(targetDocument, targetElement, currentOcurrence, delimiter);
						}
						else if (targetElement is RepeaterGroupElementVO)
						{
							targetDocument = this.ProcessRepeaterGroups(targetDocument, targetElement, currentOcurrence);
						}
						else if (targetElement is WithChildrenElementVO)
						{
							targetDocument = this.ProcessTextWithChildren(targetDocument, targetElement, currentOcurrence);
						}
						else if (targetElement is CharacterIgnoreGroupElementVO)
						{
							targetDocument = this.ProcessCharacterIgnoreGroups(targetDocument, targetElement, currentOcurrence);
						}
					}
					catch (Exception)
					{
						// As in the XML walk, a thrown element is skipped, and it counts as a
						// mapping error only when error messages already exist.
						if (_mapperContext.ResultMessage.GetTransformationResultMessages().Count > 0)
						{
							_mapperContext.IsErrorOccurred = true;
						}
					}
				}
			}

			return targetDocument;
		}

		private StringBuilder ProcessFields(StringBuilder targetDocument, ElementVO targetElement, char? delimiter, int currentOcurrence)
		{
			var fieldElement = targetElement as FieldElementVO;
			var parentXPath = _mapperContext.CurrentXPathElement;

			if (fieldElement != null)
			{
				var linkMapping = targetElement.TargetLinkMapping(this._currentMapper.LinkMappings.LinkMappingItens);

				if (linkMapping != null)
				{
					targetDocument = ProcessByLinkMapping(targetDocument, currentOcurrence, linkMapping, parentXPath, fieldElement, delimiter);
				}
				else
				{
					var rule = targetElement.Rule(this._currentMapper.Rules);

					if (rule != null)
					{
						this._ruleInterpretor.Process(
							this._currentMapper,
							rule,
							this._mapperContext.CurrentXPathElement,
							this._mappingResult.InputDocument,
							this._targetFileName,
							this._dictionaryOfValues,
							this._mapperContext.ResultMessage);

						if (_ruleInterpretor.StopOfMapping)
						{
							return targetDocument;
						}

						this.PopulateTargetElements(rule);

						var previousLength = targetDocument.Length;
						targetDocument = this.ProcessByTargetElements(targetDocument, fieldElement, parentXPath, delimiter);

						// Fields fall back to a sequential number even when they are not required,
						// unlike tags and attributes.
						if (previousLength.Equals(targetDocument.Length))
						{
							targetDocument = this.ProcessBySequentialNumber(targetDocument, fieldElement, delimiter);
						}
					}
					else
					{
						var previousLength = targetDocument.Length;

						targetDocument = this.ProcessByTargetElements(targetDocument, fieldElement, parentXPath, delimiter);

						if (previousLength.Equals(targetDocument.Length))
						{
							targetDocument = this.ProcessBySequentialNumber(targetDocument, fieldElement, delimiter);
						}
					}
				}
			}

			return targetDocument;
		}

		private StringBuilder ProcessLines(StringBuilder targetDocument, ElementVO targetElement, int currentOcurrence, char? delimiter = null)
		{
			var currentTextTargetLineElement = targetElement as LineElementVO;
			var parentXPath = _mapperContext.CurrentXPathElement;

			if (currentTextTargetLineElement != null)
			{
				// Reset on each visit, because a rule may have set it during an earlier
				// occurrence.
				currentTextTargetLineElement.CreateOnlyChildren = false;

				var currentTargetLayout = _currentMapper.TargetLayout as TextLayoutVO;
				var linkMapping = targetElement.TargetLinkMapping(this._currentMapper.LinkMappings.LinkMappingItens);

				if (linkMapping != null)
				{
					var inputElement = linkMapping.InputElement(this._currentMapper.InputElements);

					if (inputElement != null)
					{
						this.SetInitialXPath(inputElement);

						if (_mapperContext.IsValidateWithCompleteXPath)
						{
							targetDocument = this.ProcessWithCompleteXPathValidate(
								targetDocument,
								currentOcurrence,
								inputElement,
								currentTextTargetLineElement,
								linkMapping,
								currentTargetLayout,
								delimiter);
						}
						else
						{
							targetDocument = this.ProcessWithoutCompleteXPathValidate(
								targetDocument,
								inputElement,
								parentXPath,
								currentTextTargetLineElement,
								linkMapping,
								currentTargetLayout,
								delimiter);
						}
					}
				}
				else
				{
					var rule = targetElement.Rule(this._currentMapper.Rules);

					if (rule != null)
					{
						this._ruleInterpretor.Process(
							this._currentMapper,
							rule,
							parentXPath,
							this._mappingResult.InputDocument,
							this._targetFileName,
							this._dictionaryOfValues,
							this._mapperContext.ResultMessage);

						if (_ruleInterpretor.StopOfMapping)
						{
							return targetDocument;
						}

						// When the rule's CreateOnlyChildren is set, AddLineTargetDocumentByRule
						// skips the line's own prefix and finisher.
						currentTextTargetLineElement.CreateOnlyChildren = rule.CreateOnlyChildren;
						this.PopulateTargetElements(rule);
						targetDocument = ProcessByTargetElements(targetDocument, currentTextTargetLineElement, parentXPath, delimiter);
					}
					else
					{
						var previousLength = targetDocument.Length;

						targetDocument = this.ProcessByTargetElements(targetDocument, currentTextTargetLineElement, parentXPath, delimiter);

						if (previousLength.Equals(targetDocument.Length) && targetElement.IsRequired)
						{
							// The mark is set before writing so a stop inside the line rolls back
							// only this line.
							currentTextTargetLineElement.LastIndexMapping = targetDocument.Length;
							targetDocument = this.AddLineTargetDocumentByRule(targetDocument, delimiter, currentTargetLayout, currentTextTargetLineElement, 1);
							targetDocument = this.OrganizeTargetDocument(targetDocument, currentTextTargetLineElement);
						}
					}
				}
			}

			return targetDocument;
		}

		/// <summary>
		/// Sets the starting path from the input element's ancestry when no path is set yet. A
		/// single-level parent becomes Name[1]; a choice parent gets no index. Deeper parents
		/// switch to the path-without-occurrences mode.
		/// </summary>
		private void SetInitialXPath(ElementVO currentElement)
		{
			if (string.IsNullOrEmpty(_mapperContext.CurrentXPathElement) && currentElement.ParentWithChildrenElement != null)
			{
				if (currentElement.ParentWithChildrenElement.ParentWithChildrenElement == null)
				{
					if (currentElement.ParentWithChildrenElement is ChoiceElementVO)
					{
						_mapperContext.CurrentXPathElement = currentElement.ParentWithChildrenElement.Name;
					}
					else
					{
						_mapperContext.CurrentXPathElement = currentElement.ParentWithChildrenElement.Name + "[1]";
					}
				}
				else
				{
					// For a nested parent, the path is rebuilt from the ancestor chain without
					// occurrences, and the extracted values are re-keyed to match it in
					// AdjustExtratedValues.
					SetAdjustCurrentXPath(currentElement);
					LoadAdjustExtractedNodes();

					_mapperContext.IsValidateWithCompleteXPath = false;
				}

				return;
			}

			if (currentElement.ParentWithChildrenElement == null)
			{
				// A root element resets the path to its own first occurrence, even when a path was
				// already set. Example: Doc gives "Doc[1]".
				_mapperContext.CurrentXPathElement = currentElement.Name + "[1]";
			}
		}

		/// <summary>
		/// An occurrence of -1 counts the instances from the element's values. Any other value
		/// probes the occurrences 1, 2, … until no value starts with the computed path.
		/// </summary>
		private StringBuilder ProcessWithCompleteXPathValidate(StringBuilder targetDocument, int currentOcurrence, ElementVO currentElement, WithChildrenElementVO withChildrenElement, LinkMappingItemVO currentMappingItem, TextLayoutVO targetLayout = null, char? delimiter = null)
		{
			var classType = withChildrenElement.GetType();

			var parentXPath = _mapperContext.CurrentXPathElement;

			// Tags and repeatable containers get an occurrence in the path. Other input elements,
			// such as fields, do not.
			var xpathWithOccurrence = currentElement is GroupTagElementVO ||
									  currentElement is LineElementVO ||
									  currentElement is RepeaterGroupElementVO ||
									  currentElement is TagElementVO;

			var isLineElement = classType == LineElementVO.Type;
			var isGroupTagElement = classType == GroupTagElementVO.Type;
			var isRepeaterGroupElement = classType == RepeaterGroupElementVO.Type;

			var currentLineTargetElement = isLineElement ? withChildrenElement as LineElementVO : null;
			var currentGroupTagTargetElement = isGroupTagElement ? withChildrenElement as GroupTagElementVO : null;
			var currentRepeaterGroupTargetElement = isRepeaterGroupElement ? withChildrenElement as RepeaterGroupElementVO : null;

			if (currentOcurrence == -1)
			{
				// Example: an input element with five values, three of them under the current
				// path, runs occurrences 1 to 3. A root element counts all of its values.
				var countPossibleInstances = currentElement.ParentWithChildrenElement == null ? 
					currentElement.CurrentValues.Count :
					currentElement.CurrentValues.Count(x => x.XPath == null || x.XPath.StartsWith(_mapperContext.CurrentXPathElement, StringComparison.Ordinal));

				for (int i = 1; i <= countPossibleInstances; i++)
				{
					// CreateElementXPath rewrites CurrentXPathElement for occurrence i, and the
					// following check uses that path.
					this.CreateElementXPath(parentXPath, xpathWithOccurrence, currentElement, i);

					if (currentElement.CurrentValues.Any(x => x.XPath == null || x.XPath.StartsWith(_mapperContext.CurrentXPathElement, StringComparison.Ordinal)))
					{
						withChildrenElement.LastIndexMapping = targetDocument.Length;

						if (isLineElement)
						{
							currentLineTargetElement.CreateOnlyChildren = currentMappingItem.CreateOnlyChildren;
							targetDocument = this.AddLineTargetDocument(targetDocument, delimiter, targetLayout, currentLineTargetElement, 1);
							targetDocument = this.OrganizeTargetDocument(targetDocument, currentLineTargetElement);

							if (_ruleInterpretor.StopOfMapping)
							{
								return targetDocument;
							}
						}
						else if (isGroupTagElement)
						{
							currentGroupTagTargetElement.NotCreateGroupTagOnlyChilds = currentMappingItem.CreateOnlyChildren;
							targetDocument = this.AddGroupTagInTargetDocument(targetDocument, currentGroupTagTargetElement, 1);
							targetDocument = this.OrganizeTargetDocument(targetDocument, currentGroupTagTargetElement);

							if (_ruleInterpretor.StopOfMapping)
							{
								return targetDocument;
							}
						}
						else if (isRepeaterGroupElement)
						{
							targetDocument = this.ProcessTextElements(currentRepeaterGroupTargetElement.Elements, targetDocument, i, true);
							targetDocument = this.OrganizeTargetDocument(targetDocument, currentRepeaterGroupTargetElement);

							if (_ruleInterpretor.StopOfMapping)
							{
								return targetDocument;
							}
						}
					}
				}
			}
			else
			{
				// This loop ends when a computed path matches no value or repeats the previous one.
				var i = 0;
				string previousXPath = null;

				while (true)
				{
					i++;

					this.CreateElementXPath(parentXPath, xpathWithOccurrence, currentElement, i);

					// Example: values under "Doc[1]/Item[1]" and "Doc[1]/Item[2]" run i = 1 and 2,
					// and i = 3 ends the loop. Unlike the counting branch, values with a null
					// XPath never match here.
					if (string.Equals(previousXPath, _mapperContext.CurrentXPathElement, StringComparison.Ordinal) ||
						!currentElement.CurrentValues.Any(x => x.XPath != null && x.XPath.StartsWith(_mapperContext.CurrentXPathElement, StringComparison.Ordinal)))
					{
						break;
					}

					previousXPath = _mapperContext.CurrentXPathElement;

					withChildrenElement.LastIndexMapping = targetDocument.Length;

					if (isLineElement)
					{
						currentLineTargetElement.CreateOnlyChildren = currentMappingItem.CreateOnlyChildren;
						targetDocument = this.AddLineTargetDocument(targetDocument, delimiter, targetLayout, currentLineTargetElement, 1);
						targetDocument = this.OrganizeTargetDocument(targetDocument, currentLineTargetElement);

						if (_ruleInterpretor.StopOfMapping)
						{
							return targetDocument;
						}
					}
					else if (isGroupTagElement)
					{
						currentGroupTagTargetElement.NotCreateGroupTagOnlyChilds = currentMappingItem.CreateOnlyChildren;
						targetDocument = this.AddGroupTagInTargetDocument(targetDocument, currentGroupTagTargetElement, 1);
						targetDocument = this.OrganizeTargetDocument(targetDocument, currentGroupTagTargetElement);

						if (_ruleInterpretor.StopOfMapping)
						{
							return targetDocument;
						}
					}
					else if (isRepeaterGroupElement)
					{
						targetDocument = this.ProcessTextElements(currentRepeaterGroupTargetElement.Elements, targetDocument, 1, true);
						targetDocument = this.OrganizeTargetDocument(targetDocument, currentRepeaterGroupTargetElement);

						if (_ruleInterpretor.StopOfMapping)
						{
							return targetDocument;
						}
					}
				}
			}

			return targetDocument;
		}

		/// <summary>
		/// An empty parent path means a top-level element; otherwise paths are limited to those
		/// under the parent.
		/// </summary>
		private StringBuilder ProcessWithoutCompleteXPathValidate(StringBuilder targetDocument, ElementVO currentElement, string parentXPath, WithChildrenElementVO withChildrenElement, LinkMappingItemVO currentMappingItem, TextLayoutVO targetLayout = null, char? delimiter = null)
		{
			// Rebuilds the bracket-free path from the input element's ancestors before choosing a
			// branch. parentXPath is the path from before that rebuild.
			SetAdjustCurrentXPath(currentElement);

			if (string.IsNullOrEmpty(parentXPath))
			{
				return ExecuteWhenIsFirst(targetDocument, currentElement, withChildrenElement, currentMappingItem, targetLayout, delimiter);
			}

			return ExecuteWhenNotFirst(targetDocument, currentElement, parentXPath, withChildrenElement, currentMappingItem, targetLayout, delimiter);
		}

		private StringBuilder ExecuteWhenIsFirst(StringBuilder targetDocument, ElementVO currentElement, WithChildrenElementVO withChildrenElement, LinkMappingItemVO currentMappingItem, TextLayoutVO targetLayout = null, char? delimiter = null)
		{
			// The containment check must run before CreateElementXPath replaces the current path.
			var isContainsCurrentXPath = _mapperContext.AdjustExtratedValues.ContainsKey(_mapperContext.CurrentXPathElement);

			// withOccurrence is false, so the name is appended without brackets and matches the
			// bracket-free adjusted keys.
			CreateElementXPath(_mapperContext.CurrentXPathElement, false, currentElement);

			List<string> innerXPaths = null;

			if (isContainsCurrentXPath)
			{
				// Re-keys the extracted values against the new path. When no key lies below it,
				// nothing is written.
				LoadAdjustExtractedNodes();

				if (_mapperContext.AdjustExtratedValues.Count > 0)
				{
					// LoadXPaths turns the adjusted keys into concrete occurrence paths, one for
					// each repetition to be written.
					innerXPaths = LoadXPaths();
				}
				else
				{
					return targetDocument;
				}
			}
			else
			{
				return targetDocument;
			}

			// The mark is set once before the loop. Unless a nested step moves it, a rollback in
			// any repetition cuts back to the start of the first repetition.
			withChildrenElement.LastIndexMapping = targetDocument.Length;

			if (withChildrenElement is LineElementVO currentLineTargetElement)
			{
				currentLineTargetElement.CreateOnlyChildren = currentMappingItem.CreateOnlyChildren;
				var innerXPathsCount = innerXPaths.Count;

				for (int i = 0; i < innerXPathsCount; i++)
				{
					targetDocument = VerifyAndProcessLine(targetDocument, delimiter, targetLayout, currentLineTargetElement, innerXPaths[i]);
					targetDocument = this.OrganizeTargetDocument(targetDocument, currentLineTargetElement);

					if (_ruleInterpretor.StopOfMapping)
					{
						return targetDocument;
					}
				}
			}
			else if (withChildrenElement is GroupTagElementVO currentGroupTagElement)
			{
				var innerXPathsCount = innerXPaths.Count;

				for (int i = 0; i < innerXPathsCount; i++)
				{
					currentGroupTagElement.NotCreateGroupTagOnlyChilds = currentMappingItem.CreateOnlyChildren;
					targetDocument = VerifyAndProcessGroupTag(targetDocument, currentGroupTagElement, innerXPaths[i]);
					targetDocument = this.OrganizeTargetDocument(targetDocument, currentGroupTagElement);

					if (_ruleInterpretor.StopOfMapping)
					{
						return targetDocument;
					}
				}
			}
			else if (withChildrenElement is RepeaterGroupElementVO currentRepeaterTargetElement)
			{
				var innerXPathsCount = innerXPaths.Count;

				for (int i = 0; i < innerXPathsCount; i++)
				{
					var currentXPath = innerXPaths[i];

					// Repeaters are written only for paths that have extracted values beneath
					// them. Lines and groups run the same check inside their Verify helpers.
					if (_mapperContext.ExtratedValues.Keys.Any(key => key.StartsWith(currentXPath, StringComparison.Ordinal)))
					{
						_mapperContext.CurrentXPathElement = currentXPath;
						targetDocument = this.ProcessTextElements(currentRepeaterTargetElement.Elements, targetDocument, 1, true);
						targetDocument = this.OrganizeTargetDocument(targetDocument, currentRepeaterTargetElement);

						if (_ruleInterpretor.StopOfMapping)
						{
							return targetDocument;
						}
					}
				}
			}

			return targetDocument;
		}

		/// <summary>
		/// Rolls back what an element wrote when a rule asked to stop mapping. Everything after
		/// element.LastIndexMapping is cut. Callers must set LastIndexMapping before appending, or
		/// the cut removes the wrong text.
		/// </summary>
		private StringBuilder OrganizeTargetDocument(StringBuilder targetDocument, ElementVO element)
		{
			if (_ruleInterpretor.StopOfMapping)
			{
				// Example: with a mark of 120 and a length of 180, the last 60 characters are
				// removed. A length at or below the mark removes nothing.
				if (targetDocument.Length > element.LastIndexMapping)
				{
					targetDocument = targetDocument.Remove(element.LastIndexMapping, targetDocument.Length - element.LastIndexMapping);
				}

				// The stop flag is cleared here, so only the current element is discarded and the
				// siblings keep mapping. Callers test StopOfMapping right after this call. That
				// test only sees a stop raised again.
				_ruleInterpretor.StopOfMapping = false;
			}

			return targetDocument;
		}

		/// <summary>
		/// Works like ExecuteWhenIsFirst without the containment check. Each generated path must
		/// also start with the parent path, so only repetitions inside the current parent are
		/// written.
		/// </summary>
		private StringBuilder ExecuteWhenNotFirst(StringBuilder targetDocument, ElementVO currentElement, string parentXPath, WithChildrenElementVO withChildrenElement, LinkMappingItemVO currentMappingItem, TextLayoutVO targetLayout = null, char? delimiter = null)
		{
			CreateElementXPath(_mapperContext.CurrentXPathElement, false, currentElement);
			LoadAdjustExtractedNodes();

			if (_mapperContext.AdjustExtratedValues.Count > 0)
			{
				var innerXPaths = LoadXPaths();
				withChildrenElement.LastIndexMapping = targetDocument.Length;

				if (withChildrenElement is LineElementVO currentLineTargetElement)
				{
					currentLineTargetElement.CreateOnlyChildren = currentMappingItem.CreateOnlyChildren;
					var innerXPathsCount = innerXPaths.Count;

					for (int i = 0; i < innerXPathsCount; i++)
					{
						var currentXPath = innerXPaths[i];

						if (currentXPath.StartsWith(parentXPath, StringComparison.Ordinal))
						{
							targetDocument = VerifyAndProcessLine(targetDocument, delimiter, targetLayout, currentLineTargetElement, currentXPath);
							targetDocument = this.OrganizeTargetDocument(targetDocument, currentLineTargetElement);

							if (_ruleInterpretor.StopOfMapping)
							{
								return targetDocument;
							}
						}
					}
				}
				else if (withChildrenElement is GroupTagElementVO currentGroupTagElement)
				{
					var innerXPathsCount = innerXPaths.Count;

					for (int i = 0; i < innerXPathsCount; i++)
					{
						var currentXPath = innerXPaths[i];

						if (currentXPath.StartsWith(parentXPath, StringComparison.Ordinal))
						{
							currentGroupTagElement.NotCreateGroupTagOnlyChilds = currentMappingItem.CreateOnlyChildren;
							targetDocument = VerifyAndProcessGroupTag(targetDocument, currentGroupTagElement, currentXPath);
							targetDocument = this.OrganizeTargetDocument(targetDocument, currentGroupTagElement);

							if (_ruleInterpretor.StopOfMapping)
							{
								return targetDocument;
							}
						}
					}
				}
				else if (withChildrenElement is RepeaterGroupElementVO currentRepeaterTargetElement)
				{
					var innerXPathsCount = innerXPaths.Count;

					for (int i = 0; i < innerXPathsCount; i++)
					{
						var currentXPath = innerXPaths[i];

						if (currentXPath.StartsWith(parentXPath, StringComparison.Ordinal) &&
							_mapperContext.ExtratedValues.Keys.Any(key => key.StartsWith(currentXPath, StringComparison.Ordinal)))
						{
							_mapperContext.CurrentXPathElement = currentXPath;
							targetDocument = this.ProcessTextElements(currentRepeaterTargetElement.Elements, targetDocument, 1, true);
							targetDocument = this.OrganizeTargetDocument(targetDocument, currentRepeaterTargetElement);

							if (_ruleInterpretor.StopOfMapping)
							{
								return targetDocument;
							}
						}
					}
				}
			}

			return targetDocument;
		}

		/// <summary>
		/// Writes the line for one concrete path, only when some extracted key starts with that
		/// path. The path stays set for the line's children.
		/// </summary>
		private StringBuilder VerifyAndProcessLine(StringBuilder targetDocument, char? delimiter, TextLayoutVO targetLayout, LineElementVO lineElement, string currentXPath)
		{
			if (_mapperContext.ExtratedValues.Keys.Any(key => key.StartsWith(currentXPath, StringComparison.Ordinal)))
			{
				_mapperContext.CurrentXPathElement = currentXPath;
				targetDocument = this.AddLineTargetDocument(targetDocument, delimiter, targetLayout, lineElement, 1);
			}

			return targetDocument;
		}

		/// <summary>
		/// Writes the group for one concrete path, only when some extracted key starts with it. The
		/// path stays set for the group's children.
		/// </summary>
		private StringBuilder VerifyAndProcessGroupTag(StringBuilder targetDocument, GroupTagElementVO groupTagElement, string currentXPath)
		{
			if (_mapperContext.ExtratedValues.Keys.Any(key => key.StartsWith(currentXPath, StringComparison.Ordinal)))
			{
				_mapperContext.CurrentXPathElement = currentXPath;
				targetDocument = this.AddGroupTagInTargetDocument(targetDocument, groupTagElement, 1);
			}

			return targetDocument;
		}

		/// <summary>
		/// Builds a bracket-free path from the element's ancestors, outermost first. Example: a
		/// field in line Item inside line Doc gives "Doc/Item".
		/// </summary>
		private void SetAdjustCurrentXPath(ElementVO currentElement)
		{
			_mapperContext.CurrentXPathElement = string.Empty;

			var elementsToAddInPath = new List<ElementToAddInXPathVO>();
			var isLastElement = GetElementsToAddInPath(elementsToAddInPath, currentElement);

			if (elementsToAddInPath.Count > 0)
			{
				elementsToAddInPath.Reverse();

				if (!isLastElement)
				{
					_mapperContext.CurrentXPathElement = string.Empty;
				}

				for (int i = 0; i < elementsToAddInPath.Count; i++)
				{
					if (string.IsNullOrEmpty(_mapperContext.CurrentXPathElement))
					{
						_mapperContext.CurrentXPathElement = elementsToAddInPath[i].Name;
					}
					else
					{
						_mapperContext.CurrentXPathElement = string.Concat(_mapperContext.CurrentXPathElement, '/', elementsToAddInPath[i].Name);
					}
				}
			}
		}

		/// <summary>
		/// Rebuilds AdjustExtratedValues from ExtratedValues. A key is kept only if it is deeper
		/// than the current path and its leading segments match the current path by name. Brackets
		/// are stripped from those leading segments. Example: current "Doc/Item" and key
		/// "Doc[1]/Item[2]/Name" give "Doc/Item/Name".
		/// </summary>
		private void LoadAdjustExtractedNodes()
		{
			_mapperContext.AdjustExtratedValues.Clear();

			var currentXPathElementSplited = _mapperContext.CurrentXPathElement.Split(new[] { '/' });

			if (currentXPathElementSplited.Length != 0)
			{
				foreach (var extractedValue in _mapperContext.ExtratedValues)
				{
					var splittedKey = extractedValue.Key.Split(new[] { '/' });
					var isToInsert = true;

					// Keys at the same depth as the current path or shallower are always excluded.
					if (splittedKey.Length > currentXPathElementSplited.Length)
					{
						for (int i = 0; i < currentXPathElementSplited.Length; i++)
						{
							// A bracketed segment only has to match the name before its bracket. A
							// segment without a bracket must match exactly.
							if (splittedKey[i].Contains('['))
							{
								if (!splittedKey[i].StartsWith(currentXPathElementSplited[i] + '[', StringComparison.Ordinal))
								{
									isToInsert = false;

									break;
								}

								var indexOfBracket = splittedKey[i].IndexOf('[');

								if (indexOfBracket > -1)
								{
									splittedKey[i] = splittedKey[i].Remove(indexOfBracket);
								}
							}
							else if (splittedKey[i].Equals(currentXPathElementSplited[i], StringComparison.Ordinal))
							{
								var indexOfBracket = splittedKey[i].IndexOf('[');

								if (indexOfBracket > -1)
								{
									splittedKey[i] = splittedKey[i].Remove(indexOfBracket);
								}
							}
							else
							{
								isToInsert = false;

								break;
							}
						}
					}
					else
					{
						isToInsert = false;
					}

					if (isToInsert)
					{
						// Segments beyond the current depth keep their brackets. Example: key
						// "Doc[1]/Item[2]/Sub[3]/Name" with current path "Doc/Item" gives
						// "Doc/Item/Sub[3]/Name".
						var xpathJoin = string.Join("/", splittedKey);

						if (!_mapperContext.AdjustExtratedValues.ContainsKey(xpathJoin))
						{
							_mapperContext.AdjustExtratedValues.Add(xpathJoin, extractedValue.Value);
						}
						else
						{
							// Keys that differ only in their stripped brackets collapse into one,
							// and the value enumerated last wins.
							_mapperContext.AdjustExtratedValues[xpathJoin] = extractedValue.Value;
						}
					}
				}
			}
		}

		/// <summary>
		/// Turns AdjustExtratedValues into concrete occurrence paths in three steps: the highest
		/// index per segment, the product of those indexes as the path count, then the expanded
		/// path list.
		/// </summary>
		private List<string> LoadXPaths()
		{
			var elementsNameOcurrences = this.GetElementsNameOcurrences();
			var numberXPathForCreate = this.GetNumberXPathsForCreate(elementsNameOcurrences);

			var executedXPaths = this.CreateXPathsToExecute(elementsNameOcurrences, numberXPathForCreate);

			return executedXPaths;
		}

		/// <summary>
		/// Every segment of the current path starts at zero. Add throws if the same segment name
		/// appears twice in the path.
		/// </summary>
		private Dictionary<string, int> GetElementsNameOcurrences()
		{
			var contextCurrentXpath = _mapperContext.CurrentXPathElement.Split(new[] { '/' });
			var elementsNameOcurrences = new Dictionary<string, int>();

			for (int i = 0; i < contextCurrentXpath.Length; i++)
			{
				elementsNameOcurrences.Add(contextCurrentXpath[i], 0);
			}

			foreach (var valueXpath in _mapperContext.AdjustExtratedValues)
			{
				// Only keys under the current path and deeper than it are counted, and only their
				// leading segments are inspected.
				if (valueXpath.Key.StartsWith(_mapperContext.CurrentXPathElement, StringComparison.Ordinal))
				{
					var splittedValueXpath = valueXpath.Key.Split(new[] { '/' });

					if (splittedValueXpath.Length > contextCurrentXpath.Length)
					{
						for (int i = 0; i < contextCurrentXpath.Length; i++)
						{
							var indexOfInitialBracket = splittedValueXpath[i].IndexOf('[');

							if (indexOfInitialBracket > -1)
							{
								var indexOfFinalBracket = splittedValueXpath[i].IndexOf(']', indexOfInitialBracket);

								if (indexOfFinalBracket > -1)
								{
									// The text between '[' and ']' must be numeric or
									// Convert.ToInt32 throws. The indexer on the next line throws
									// if the bracketed name is not one of the seeded segments.
									var okcurrence = Convert.ToInt32(splittedValueXpath[i].Substring(indexOfInitialBracket + 1, indexOfFinalBracket - indexOfInitialBracket - 1));
									var xpath = splittedValueXpath[i].Substring(0, indexOfInitialBracket);

									// Only the highest index seen for each name is kept. Example:
									// Item[1] and Item[3] leave Item = 3.
									if (elementsNameOcurrences[xpath] < okcurrence)
									{
										elementsNameOcurrences[xpath] = okcurrence;
									}
								}
							}
						}
					}
				}
			}

			return elementsNameOcurrences;
		}

		/// <summary>
		/// The result is the product of every non-zero occurrence count. Example: {A:2, B:0, C:3}
		/// gives 6. When all counts are zero the result is 1.
		/// </summary>
		private int GetNumberXPathsForCreate(Dictionary<string, int> elementsNameOcurrences)
		{
			int numberXPathForCreate = 1;

			foreach (var elementNameOcurrence in elementsNameOcurrences)
			{
				if (elementNameOcurrence.Value > 0)
				{
					numberXPathForCreate *= elementNameOcurrence.Value;
				}
			}

			return numberXPathForCreate;
		}

		/// <summary>
		/// Builds the concrete occurrence paths from the per-name maximum counts. Example: with
		/// {A:2, B:3} and a product of 6, the first key gives A[1],A[2],A[1],A[2],A[1],A[2].
		/// Sorting then groups them as three A[1] followed by three A[2]. Appending B[1..3] in
		/// blocks of three gives A[1]/B[1], A[1]/B[2], A[1]/B[3], A[2]/B[1], A[2]/B[2], A[2]/B[3].
		/// </summary>
		private List<string> CreateXPathsToExecute(Dictionary<string, int> elementsNameOcurrences, int numberXPathForCreate)
		{
			var executedXPaths = new List<string>();
			var isFirstSearch = true;

			// The result depends on the order in which the dictionary yields its keys. The first
			// key seeds the list and every later key only appends segments.
			foreach (var elementNameOcurrence in elementsNameOcurrences)
			{
				if (isFirstSearch)
				{
					if (elementNameOcurrence.Value > 0)
					{
						// Example: a count of 2 and a product of 6 add A[1], A[2] three times, as
						// i steps through 1, 3 and 5.
						var i = 1;

						while (i <= numberXPathForCreate)
						{
							for (int j = 1; j <= elementNameOcurrence.Value; j++)
							{
								executedXPaths.Add(elementNameOcurrence.Key + '[' + j + ']');
							}

							i += elementNameOcurrence.Value;
						}
					}
					else
					{
						// A name with no counted occurrence is still emitted as Name[1], once per
						// path to be created.
						for (int i = 1; i <= numberXPathForCreate; i++)
						{
							executedXPaths.Add(elementNameOcurrence.Key + "[1]");
						}
					}

					isFirstSearch = false;
				}
				else
				{
					var isFirstOccurrence = true;
					var i = 1;

					// A name with no counted occurrence is appended as Name[1] to every path.
					if (elementNameOcurrence.Value == 0)
					{
						for (int j = 0; j < executedXPaths.Count; j++)
						{
							executedXPaths[j] += '/' + elementNameOcurrence.Key + "[1]";
						}

						continue;
					}

					while (i <= executedXPaths.Count)
					{
						if (isFirstOccurrence)
						{
							// With a count of exactly 1 only the first path gets the segment. The
							// later iterations take the else branch.
							if (elementNameOcurrence.Value == 1)
							{
								for (int j = 1; j <= elementNameOcurrence.Value; j++)
								{
									executedXPaths[j - 1] += '/' + elementNameOcurrence.Key + '[' + j + ']';
								}

								isFirstOccurrence = false;
								i += elementNameOcurrence.Value;
							}
							else
							{
								// A count above 1 is spread evenly. numberXPathForCreate / count
								// is the number of blocks. Example: 6 / 3 = 2 blocks of three.
								var innerLoop = numberXPathForCreate / elementNameOcurrence.Value;

								// Sorting groups paths that share the same leading segments, so
								// the appended indexes cycle within each group.
								executedXPaths.Sort();

								for (int j = 1; j <= innerLoop; j++)
								{
									for (int k = 1; k <= elementNameOcurrence.Value; k++)
									{
										// Example: with six paths and a count of 3, innerLoop is
										// 2. B[1], B[2] and B[3] are appended to paths 1 to 3 and
										// again to paths 4 to 6, and then i exceeds the count and
										// the while loop ends.
										executedXPaths[i - 1] += '/' + elementNameOcurrence.Key + '[' + k + ']';
										i++;
									}
								}
							}
						}
						else
						{
							// Appends 1 to count to the next block of paths. This branch is
							// reached only after the single-path case above.
							for (int j = 1; j <= elementNameOcurrence.Value; j++)
							{
								executedXPaths[i - 1] += '/' + elementNameOcurrence.Key + '[' + j + ']';
								i++;
							}
						}
					}
				}
			}

			return executedXPaths;
		}

		/// <summary>
		/// Writes a text line from rule target values. With CreateOnlyChildren set, the line's own
		/// prefix and finisher are left out and only rules and child lines run.
		/// </summary>
		private StringBuilder AddLineTargetDocumentByRule(StringBuilder targetDocument, char? delimiter, TextLayoutVO targetLayout, LineElementVO lineElement, int currentOccurrence)
		{
			var lineChilds = lineElement.Elements;

			if (lineElement.CreateOnlyChildren)
			{
				lineChilds = new List<ElementVO>();

				for (int i = 0; i < lineElement.Elements.Count; i++)
				{
					var element = lineElement.Elements[i];

					if (element is LineElementVO)
					{
						lineChilds.Add(element);
					}
					else
					{
						// Non-line children are not written here, but their rules still run. A
						// stop from any of them ends the line.
						var rule = element.Rule(_currentMapper.Rules);

						if (rule != null)
						{
							this._ruleInterpretor.Process(
								this._currentMapper,
								rule,
								this._mapperContext.CurrentXPathElement,
								this._mappingResult.InputDocument,
								this._targetFileName,
								this._dictionaryOfValues,
								this._mapperContext.ResultMessage);

							if (_ruleInterpretor.StopOfMapping)
							{
								return targetDocument;
							}
						}
					}
				}
			}
			else
			{
				// A break line is added only between lines, never before the first one.
				if (targetDocument.Length > 0 && targetLayout.WithBreakLines)
				{
					targetDocument = targetDocument.AppendLine();
				}

				// A line's text comes in this order: break line, initializer, ignore-group filler,
				// the line's InitialValue, its children, then the layout's finisher.
				targetDocument = this.VerifyAndInsertInitializerLine(targetDocument, targetLayout);
				targetDocument = this.VerifyAndInsertCharacterIgnoreGroupValue(targetDocument);
				targetDocument = this.VerifyAndInsertValue(targetDocument, delimiter, lineElement.InitialValue);
			}

			if (_mapperContext.TargetElements != null)
			{
				if (lineChilds.Count > 0)
				{
					var isToExecuteAutomatic = false;

					foreach (var pairOfXPathAndValue in _mapperContext.TargetElements)
					{
						// Example: line "Doc/Item" takes the entry "Doc/Item/Code" but not
						// "Doc/Item" itself.
						if (pairOfXPathAndValue.Key.Contains(lineElement.FullXPath) &&
							!pairOfXPathAndValue.Key.Equals(lineElement.FullXPath, StringComparison.Ordinal))
						{
							isToExecuteAutomatic = true;

							var xpathPairSplitted = pairOfXPathAndValue.Key.Split(new[] { '/' });
							var xpathLineSplitted = lineElement.FullXPath.Split(new[] { '/' });

							// Entries two or more levels below are nested lines. Each intermediate
							// level must be a line, or the walk stops.
							if ((xpathPairSplitted.Length - xpathLineSplitted.Length) > 1)
							{
								var xpathToSearch = lineElement.FullXPath;

								for (int i = xpathLineSplitted.Length; i < xpathPairSplitted.Length; i++)
								{
									xpathToSearch += '/' + xpathPairSplitted[i];

									var currentTargetElement = this.GetCurrentTargetElementByXPath(xpathToSearch);

									if (!(currentTargetElement is LineElementVO))
									{
										break;
									}

									// currentOccurrence is 1-based here, hence the -1.
									for (int j = 0; j < pairOfXPathAndValue.Value[currentOccurrence - 1].Values.Count; j++)
									{
										// The parent line's mark is moved before each child line,
										// so a stop rolls back only that child line.
										lineElement.LastIndexMapping = targetDocument.Length;

										targetDocument = this.AddLineTargetDocumentByRule(
											targetDocument,
											delimiter,
											targetLayout,
											currentTargetElement as LineElementVO,
											1);

										targetDocument = OrganizeTargetDocument(targetDocument, lineElement);

										if (_ruleInterpretor.StopOfMapping)
										{
											return targetDocument;
										}
									}
								}
							}
							else
							{
								if (pairOfXPathAndValue.Value.Count > 0)
								{
									for (int i = 0; i < pairOfXPathAndValue.Value.Count; i++)
									{
										var elementXPathValue = pairOfXPathAndValue.Value[i];

										// The value's FullXPath must have a nested sequence entry
										// keyed by itself, or these indexers throw.
										if (elementXPathValue.SequenceInstanceNumber[elementXPathValue.FullXPath][elementXPathValue.FullXPath].Contains(currentOccurrence))
										{
											var currentTargetElement = this.GetCurrentTargetElementByXPath(pairOfXPathAndValue.Key);

											// A field writes all of its values and ends the scan
											// of this entry. A line writes one child line per
											// value. Any other element ends the scan.
											if (currentTargetElement is FieldElementVO)
											{
												for (int j = 0; j < elementXPathValue.Values.Count; j++)
												{
													targetDocument = this.AddFieldInTargetDocument(
														targetDocument,
														delimiter,
														elementXPathValue.Values[j]?.ToString(),
														currentTargetElement);
												}

												break;
											}

											if (!(currentTargetElement is LineElementVO))
											{
												break;
											}

											for (int j = 0; j < elementXPathValue.Values.Count; j++)
											{
												lineElement.LastIndexMapping = targetDocument.Length;

												targetDocument = this.AddLineTargetDocumentByRule(
													targetDocument,
													delimiter,
													targetLayout,
													currentTargetElement as LineElementVO,
													1);

												targetDocument = this.OrganizeTargetDocument(targetDocument, lineElement);

												if (_ruleInterpretor.StopOfMapping)
												{
													return targetDocument;
												}
											}

											break;
										}
									}
								}
							}
						}
					}

					// The children are walked plainly only when no entry below the line was found.
					if (!isToExecuteAutomatic)
					{
						targetDocument = this.ProcessTextElements(lineChilds, targetDocument);
					}
				}
			}
			else if (lineChilds.Count > 0)
			{
				targetDocument = this.ProcessTextElements(lineChilds, targetDocument);
			}

			if (!lineElement.CreateOnlyChildren)
			{
				targetDocument = this.VerifyAndInsertValue(targetDocument, delimiter, targetLayout.FinisherLine);
			}

			// Recorded even when only the children were written.
			_mapperContext.PreviousLineElement = lineElement;

			return targetDocument;
		}

		/// <summary>
		/// Writes one link-mapped line. Unlike the rule writer, it walks the children with verified
		/// set to true, so the extracted-key check is skipped.
		/// </summary>
		private StringBuilder AddLineTargetDocument(StringBuilder targetDocument, char? delimiter, TextLayoutVO targetLayout, LineElementVO lineElement, int currentOccurrence)
		{
			if (lineElement.CreateOnlyChildren)
			{
				var lineChilds = new List<ElementVO>();

				for (int i = 0; i < lineElement.Elements.Count; i++)
				{
					var element = lineElement.Elements[i];

					if (element is LineElementVO)
					{
						lineChilds.Add(element);
					}
					else
					{
						var rule = element.Rule(_currentMapper.Rules);

						if (rule != null)
						{
							this._ruleInterpretor.Process(
								this._currentMapper,
								rule,
								this._mapperContext.CurrentXPathElement,
								this._mappingResult.InputDocument,
								this._targetFileName,
								this._dictionaryOfValues,
								this._mapperContext.ResultMessage);

							if (_ruleInterpretor.StopOfMapping)
							{
								return targetDocument;
							}
						}
					}
				}

				targetDocument = this.ProcessTextElements(lineChilds, targetDocument, currentOccurrence, true);
			}
			else
			{
				if ((targetDocument?.Length > 0) && targetLayout.WithBreakLines)
				{
					targetDocument = targetDocument.AppendLine();
				}

				targetDocument = this.VerifyAndInsertInitializerLine(targetDocument, targetLayout);
				targetDocument = this.VerifyAndInsertCharacterIgnoreGroupValue(targetDocument);
				targetDocument = this.VerifyAndInsertValue(targetDocument, delimiter, lineElement.InitialValue);
				targetDocument = this.ProcessTextElements(lineElement.Elements, targetDocument, currentOccurrence, true);
				targetDocument = this.VerifyAndInsertValue(targetDocument, delimiter, targetLayout.FinisherLine);
			}

			_mapperContext.PreviousLineElement = lineElement;

			return targetDocument;
		}

		private StringBuilder VerifyAndInsertInitializerLine(StringBuilder targetDocument, TextLayoutVO targetLayout)
		{
			if (!string.IsNullOrEmpty(targetLayout.InitializerLine))
			{
				targetDocument = targetDocument.Append(targetLayout.InitializerLine);
			}

			return targetDocument;
		}

		/// <summary>
		/// Repeats the mapping character to fill the ignored positions. Example: a count of 3 with
		/// '0' gives "000".
		/// </summary>
		private StringBuilder VerifyAndInsertCharacterIgnoreGroupValue(StringBuilder targetDocument)
		{
			if (_mapperContext.StayInsideCharacterIgnoreGroup &&
				_mapperContext.CurrentNumberCharactersOfIgnore > 0)
			{
				for (int i = 1; i <= _mapperContext.CurrentNumberCharactersOfIgnore; i++)
				{
					targetDocument = targetDocument.Append(_mapperContext.CurrentCharacterMapping);
				}
			}

			return targetDocument;
		}

		/// <summary>
		/// A value is preceded by the delimiter unless it is the first text or follows a CRLF.
		/// Empty values add nothing, not even a delimiter.
		/// </summary>
		private StringBuilder VerifyAndInsertValue(StringBuilder targetDocument, char? delimiter, string value)
		{
			if (!string.IsNullOrEmpty(value))
			{
				// Example: with ';' and the text "A", the value "B" gives "A;B". After "A\r\n" it
				// gives "A\r\nB".
				if ((delimiter.HasValue) && (targetDocument.Length > 0) && !targetDocument.EndsWith("\r\n", StringComparison.Ordinal))
				{
					targetDocument = targetDocument.Append(delimiter);
				}

				targetDocument = targetDocument.Append(value);
			}

			return targetDocument;
		}

		private StringBuilder ProcessRepeaterGroups(StringBuilder targetDocument, ElementVO targetElement, int currentOcurrence, char? delimiter = null)
		{
			var currentTextTargetRepeaterGroupElement = targetElement as RepeaterGroupElementVO;

			var parentXPath = _mapperContext.CurrentXPathElement;

			if (currentTextTargetRepeaterGroupElement != null)
			{
				var currentTargetLayout = _currentMapper.TargetLayout as TextLayoutVO;
				var linkMapping = targetElement.TargetLinkMapping(this._currentMapper.LinkMappings.LinkMappingItens);

				if (linkMapping != null)
				{
					var inputElement = linkMapping.InputElement(this._currentMapper.InputElements);

					if (inputElement != null)
					{
						this.SetInitialXPath(inputElement);

						if (_mapperContext.IsValidateWithCompleteXPath)
						{
							targetDocument = this.ProcessWithCompleteXPathValidate(
								targetDocument,
								currentOcurrence,
								inputElement,
								currentTextTargetRepeaterGroupElement,
								linkMapping,
								currentTargetLayout,
								delimiter);
						}
						else
						{
							targetDocument = this.ProcessWithoutCompleteXPathValidate(
								targetDocument,
								inputElement,
								parentXPath,
								currentTextTargetRepeaterGroupElement,
								linkMapping,
								currentTargetLayout,
								delimiter);
						}
					}
				}
				else
				{
					var rule = targetElement.Rule(this._currentMapper.Rules);

					if (rule != null)
					{
						this._ruleInterpretor.Process(
							this._currentMapper,
							rule,
							this._mapperContext.CurrentXPathElement,
							this._mappingResult.InputDocument,
							this._targetFileName,
							this._dictionaryOfValues,
							this._mapperContext.ResultMessage);

						if (_ruleInterpretor.StopOfMapping)
						{
							return targetDocument;
						}

						this.PopulateTargetElements(rule);
						targetDocument = this.ProcessByTargetElements(targetDocument, currentTextTargetRepeaterGroupElement, parentXPath, delimiter);
					}
					else
					{
						var previousLength = targetDocument.Length;

						targetDocument = this.ProcessByTargetElements(targetDocument, currentTextTargetRepeaterGroupElement, parentXPath, delimiter);

						if (previousLength.Equals(targetDocument.Length) && targetElement.IsRequired)
						{
							currentTextTargetRepeaterGroupElement.LastIndexMapping = targetDocument.Length;
							// A required repeater with no values walks its children once with
							// occurrence -1, so field children fall back to their sequential or
							// empty values.
							targetDocument = this.ProcessTextElements(currentTextTargetRepeaterGroupElement.Elements, targetDocument, -1);
							targetDocument = this.OrganizeTargetDocument(targetDocument, currentTextTargetRepeaterGroupElement);
						}
					}
				}
			}

			return targetDocument;
		}

		/// <summary>
		/// Plain containers in text layouts: their children are written in place, with the
		/// extracted-key check skipped.
		/// </summary>
		private StringBuilder ProcessTextWithChildren(StringBuilder targetDocument, ElementVO targetElement, int currentOcurrence)
		{
			var currentTextChildrenTargetElement = targetElement as WithChildrenElementVO;

			if (currentTextChildrenTargetElement != null)
			{
				targetDocument = this.ProcessTextElements(currentTextChildrenTargetElement.Elements, targetDocument, currentOcurrence, true);
			}

			return targetDocument;
		}

		/// <summary>
		/// The ignore-group state is active only while its children are written.
		/// </summary>
		private StringBuilder ProcessCharacterIgnoreGroups(StringBuilder targetDocument, ElementVO targetElement, int currentOcurrence)
		{
			var currentTargetCharElement = targetElement as CharacterIgnoreGroupElementVO;

			if (currentTargetCharElement != null)
			{
				// While the flag is set, each line started by the line writers is prefixed with
				// CurrentNumberCharactersOfIgnore copies of CharacterInMapping.
				_mapperContext.StayInsideCharacterIgnoreGroup = true;
				_mapperContext.CurrentCharacterMapping = currentTargetCharElement.CharacterInMapping;
				_mapperContext.CurrentNumberCharactersOfIgnore = currentTargetCharElement.NumbersCharactersToIgnore;

				targetDocument = this.ProcessTextElements(currentTargetCharElement.Elements, targetDocument, currentOcurrence, true);

				_mapperContext.StayInsideCharacterIgnoreGroup = false;
			}

			return targetDocument;
		}

		/// <summary>
		/// Writes a link-mapped value. The order is: a value found at the current path, then the
		/// default value, then an empty field so that field positions stay aligned.
		/// </summary>
		private StringBuilder ProcessByLinkMapping(StringBuilder targetDocument, int currentOcurrence, LinkMappingItemVO currentMappingItem, string parentXPath, ElementVO targetElement, char? delimiter = null)
		{
			// XML inputs yield only tags and attributes, and text inputs use the link's own
			// element lookup.
			var currentElement = this.GetCurrentElement(currentMappingItem);

			if (currentElement != null)
			{
				var targetElementType = targetElement.GetType();

				var xpathWithOccurrence = currentElement is TagElementVO;
				// Stored in a field because CreateElementXPath reads it.
				this._isValidateDirectByTag = currentMappingItem.CreateValuesDirectBySourceElement;

				// Computes the input path for this occurrence, which the value lookup below
				// compares against exactly.
				this.CreateElementXPath(parentXPath, xpathWithOccurrence, currentElement, currentOcurrence);

				// In direct-by-tag mode the tag is written once, for the first source value that
				// is not empty. The flag is cleared afterwards so later paths are built normally.
				if (_isValidateDirectByTag && currentElement is ValuedElementVO && targetElementType == TagElementVO.Type)
				{
					var currentValuedElement = currentElement as ValuedElementVO;

					for (int i = 0; i < currentValuedElement.CurrentValues.Count; i++)
					{
						var currentXPathElementValue = currentValuedElement.CurrentValues[i];

						// A source value whose path is not in ExtratedValues is skipped.
						if (_mapperContext.ExtratedValues.TryGetValue(currentXPathElementValue.XPath, out var valueOfElement))
						{
							if (!string.IsNullOrEmpty(valueOfElement))
							{
								targetDocument = this.ProcessTargetElementTag(targetDocument, currentOcurrence, currentMappingItem, parentXPath, targetElement, currentElement, xpathWithOccurrence);

								break;
							}
						}
					}

					_isValidateDirectByTag = false;
				}
				else
				{
					// An exact ordinal match: a value recorded under "Doc[1]/Item[2]" is not found
					// for "Doc[1]/Item[1]".
					var currentXPathElementValue = currentElement.CurrentValues.FirstOrDefault(x => x.XPath.Equals(_mapperContext.CurrentXPathElement, StringComparison.Ordinal));

					if (currentXPathElementValue != null)
					{
						var currentValue = currentXPathElementValue.Value?.ToString();

						// An empty value is still written when the target is required, so that
						// validation can report it.
						if (!string.IsNullOrEmpty(currentValue) || targetElement.IsRequired)
						{
							// Fields and attributes run the link validations here. Tags run them
							// inside the tag writers.
							if (targetElementType == FieldElementVO.Type)
							{
								currentValue = this.ExecuteLinkMappingValidations(currentMappingItem, currentValue, targetElement, currentOcurrence);
								targetDocument = this.AddFieldInTargetDocument(targetDocument, delimiter, currentValue, targetElement);
							}
							else if (targetElementType == AttributeElementVO.Type)
							{
								currentValue = this.ExecuteLinkMappingValidations(currentMappingItem, currentValue, targetElement, currentOcurrence);
								targetDocument = this.AddAttributeInTargetDocument(targetDocument, targetElement.Name, currentValue, _mapperContext.InStartingOfMapping, targetElement);
							}
							else if (targetElementType == TagElementVO.Type)
							{
								targetDocument = this.ProcessTargetElementTag(targetDocument, currentOcurrence, currentMappingItem, parentXPath, targetElement, currentElement, xpathWithOccurrence);
							}
						}
					}
					else if (!string.IsNullOrEmpty(currentMappingItem.DefaultValue))
					{
						if (targetElementType == AttributeElementVO.Type)
						{
							targetDocument = this.AddAttributeInTargetDocument(targetDocument, targetElement.Name, currentMappingItem.DefaultValue, _mapperContext.InStartingOfMapping, targetElement);
						}
						else if (targetElementType == TagElementVO.Type)
						{
							targetDocument = this.AddTagInTargetDocument(targetDocument, targetElement, currentMappingItem.DefaultValue, currentOcurrence);
						}
						else if (targetElementType == FieldElementVO.Type)
						{
							targetDocument = this.AddFieldInTargetDocument(targetDocument, delimiter, currentMappingItem.DefaultValue, targetElement);
						}
					}
					else if (targetElementType == FieldElementVO.Type)
					{
						targetDocument = this.AddFieldInTargetDocument(targetDocument, delimiter, string.Empty, targetElement);
					}
				}
			}

			return targetDocument;
		}

		/// <summary>
		/// Picks the tag writer by the kind of input element. Tags are walked by occurrence, fields
		/// by line occurrence, and any other input reads the current path once.
		/// </summary>
		private StringBuilder ProcessTargetElementTag(StringBuilder targetDocument, int currentOcurrence, LinkMappingItemVO currentMappingItem, string parentXPath, ElementVO targetElement, ElementVO currentElement, bool xpathWithOccurrence)
		{
			if (currentElement is TagElementVO)
			{
				targetDocument = ProcessTagWhenTagInputElement(targetDocument, currentMappingItem, parentXPath, targetElement, currentElement, xpathWithOccurrence);
			}
			else if (currentElement is FieldElementVO)
			{
				targetDocument = ProcessTagWhenFieldInputElement(targetDocument, currentOcurrence, currentMappingItem, parentXPath, targetElement, currentElement);
			}
			else
			{
				targetDocument = ProcessSimpleTagTargetDocument(targetDocument, currentOcurrence, currentMappingItem, targetElement);
			}

			return targetDocument;
		}

		/// <summary>
		/// The parent occurrence i and the tag occurrence c are walked. Each c runs until no
		/// extracted value exists. The outer loop ends when nothing is extracted under the parent
		/// path. The current path is restored to parentXPath at that point.
		/// </summary>
		private StringBuilder ProcessTagWhenTagInputElement(StringBuilder targetDocument, LinkMappingItemVO currentMappingItem, string parentXPath, ElementVO targetElement, ElementVO currentElement, bool xpathWithOccurrence)
		{
			var currentTagElement = currentElement as TagElementVO;

			LinkMappingItemVO linkMappingVo = null;

			// A complete link on the parent means that mapping already fixed the parent's
			// occurrence, so the parent path is not rebuilt inside the loop.
			if (currentTagElement.ParentWithChildrenElement != null)
			{
				linkMappingVo = this.GetCurrentSourceLinkMapping(currentTagElement.ParentWithChildrenElement);
			}

			var i = 1;

			while (i > 0)
			{
				var c = 1;

				if (linkMappingVo == null)
				{
					if (currentTagElement.ParentWithChildrenElement is GroupTagElementVO)
					{
						// Example: parent group Order with i = 2 ends the path in "Order[2]".
						this.CreateElementXPath(parentXPath, true, currentTagElement.ParentWithChildrenElement, i);
					}
					else if (currentTagElement.ParentWithChildrenElement is ChoiceElementVO)
					{
						this.CreateElementXPath(parentXPath, false, currentTagElement.ParentWithChildrenElement, i);
					}
				}

				if (_mapperContext.ExtratedValues.Keys.Any(key => key.StartsWith(_mapperContext.CurrentXPathElement, StringComparison.Ordinal)))
				{
					for (; c > 0; c++)
					{
						// Each c builds on the previous path. CreateElementXPath replaces a
						// trailing segment of the same name, so "Order[2]/Item[1]" becomes
						// "Order[2]/Item[2]".
						this.CreateElementXPath(_mapperContext.CurrentXPathElement, xpathWithOccurrence, currentElement, c);

						if (_mapperContext.ExtratedValues.TryGetValue(_mapperContext.CurrentXPathElement, out string valueOfElement))
						{
							valueOfElement = this.ExecuteLinkMappingValidations(currentMappingItem, valueOfElement, targetElement, c);
							targetDocument = this.AddTagInTargetDocument(targetDocument, targetElement, valueOfElement, c);
						}
						else
						{
							// c = -1 followed by the loop's c++ gives 0 and ends the inner loop.
							c = -1;
						}
					}

					i++;
				}
				else
				{
					i = -1;
					_mapperContext.CurrentXPathElement = parentXPath;
				}
			}

			return targetDocument;
		}

		private StringBuilder ProcessTagWhenFieldInputElement(StringBuilder targetDocument, int currentOcurrence, LinkMappingItemVO currentMappingItem, string parentXPath, ElementVO targetElement, ElementVO currentElement)
		{
			var currentFieldElement = currentElement as FieldElementVO;

			LinkMappingItemVO linkMappingVo = null;

			if (currentFieldElement.ParentWithChildrenElement != null)
			{
				linkMappingVo = this.GetCurrentSourceLinkMapping(currentFieldElement.ParentWithChildrenElement);
			}

			// Without a complete link on the parent line, the lines are walked by occurrence and
			// the field is read once per line.
			if (linkMappingVo == null)
			{
				var i = 1;

				while (i > 0)
				{
					if (currentFieldElement.ParentWithChildrenElement is LineElementVO)
					{
						this.CreateElementXPath(parentXPath, true, currentFieldElement.ParentWithChildrenElement, i);
					}
					else if (currentFieldElement.ParentWithChildrenElement is ChoiceElementVO)
					{
						this.CreateElementXPath(parentXPath, false, currentFieldElement.ParentWithChildrenElement, i);
					}

					if (_mapperContext.ExtratedValues.Keys.Any(key => key.StartsWith(_mapperContext.CurrentXPathElement, StringComparison.Ordinal)))
					{
						// Fields carry no occurrence, so the path is the line path followed by the
						// field name.
						this.CreateElementXPath(_mapperContext.CurrentXPathElement, false, currentElement, 1);

						if (_mapperContext.ExtratedValues.TryGetValue(_mapperContext.CurrentXPathElement, out string valueOfElement))
						{
							valueOfElement = this.ExecuteLinkMappingValidations(currentMappingItem, valueOfElement, targetElement, 1);
							targetDocument = this.AddTagInTargetDocument(targetDocument, targetElement, valueOfElement, 1);
						}
						else
						{
							// A path without brackets does not change with i. Stopping here keeps
							// the same path from being probed forever.
							if (i > 1 && !_mapperContext.CurrentXPathElement.Contains('['))
							{
								break;
							}
						}

						i++;
					}
					else
					{
						i = -1;
						_mapperContext.CurrentXPathElement = parentXPath;
					}
				}
			}
			else
			{
				targetDocument = ProcessSimpleTagTargetDocument(targetDocument, currentOcurrence, currentMappingItem, targetElement);
			}

			return targetDocument;
		}

		/// <summary>
		/// Expects the current path to exist in ExtratedValues; the indexer throws otherwise.
		/// </summary>
		private StringBuilder ProcessSimpleTagTargetDocument(StringBuilder targetDocument, int currentOcurrence, LinkMappingItemVO currentMappingItem, ElementVO targetElement)
		{
			var currentValue = _mapperContext.ExtratedValues[_mapperContext.CurrentXPathElement];

			currentValue = this.ExecuteLinkMappingValidations(currentMappingItem, currentValue, targetElement, currentOcurrence);
			targetDocument = this.AddTagInTargetDocument(targetDocument, targetElement, currentValue, currentOcurrence);

			return targetDocument;
		}

		/// <summary>
		/// Writes a target element from the current rule target values. Returns the document
		/// unchanged when the rule gave none.
		/// </summary>
		private StringBuilder ProcessByTargetElements(StringBuilder targetDocument, ElementVO targetElement, string parentXPath, char? delimiter = null)
		{
			var targetElementType = targetElement.GetType();

			if (_mapperContext.TargetElements != null)
			{
				var isLineElement = targetElementType == LineElementVO.Type;
				var isGroupTagElement = targetElementType == GroupTagElementVO.Type;
				var isRepeaterElement = targetElementType == RepeaterGroupElementVO.Type;
				var isTagElement = targetElementType == TagElementVO.Type;
				var isAttributeElement = targetElementType == AttributeElementVO.Type;
				var isfieldElement = targetElementType == FieldElementVO.Type;

				var currentLineTargetElement = isLineElement ? targetElement as LineElementVO : null;
				var currentGroupTagTargetElement = isGroupTagElement ? targetElement as GroupTagElementVO : null;
				var currentRepeaterTargetElement = isRepeaterElement ? targetElement as RepeaterGroupElementVO : null;

				// Entries keyed by this element's own path write the element directly. Otherwise
				// an entry below it makes the element a container.
				if (_mapperContext.TargetElements.TryGetValue(targetElement.FullXPath, out List<ElementXPathValueVO> targetElementVos))
				{
					// The first entry decides between plain values and instance markers. The list
					// is expected to be non-empty.
					if (!targetElementVos[0].IsInstanceForThis)
					{
						foreach (var pairOfTargetElement in _mapperContext.TargetElements)
						{
							if (string.Equals(pairOfTargetElement.Key, targetElement.FullXPath, StringComparison.Ordinal))
							{
								if (pairOfTargetElement.Value.Count > 0)
								{
									var valuesCount = pairOfTargetElement.Value.Count;

									for (int i = 0; i < valuesCount; i++)
									{
										var elementXPathValue = pairOfTargetElement.Value[i];

										if (isTagElement)
										{
											var currentInputElementByFullXpath = GetCurrentInputElementByFullXPath(elementXPathValue.FullXPath);

											// A value with an input XPath is walked against the
											// input occurrences. A value without one is written
											// directly with occurrence 1.
											if (!string.IsNullOrEmpty(elementXPathValue.XPath))
											{
												targetDocument = this.ProcessTagWhenTagInputElementByRule(
													elementXPathValue,
													targetDocument,
													parentXPath,
													targetElement,
													currentInputElementByFullXpath,
													false);
											}
											else
											{
												for (int j = 0; j < elementXPathValue.Values.Count; j++)
												{
													var valueToWork = elementXPathValue.Values[j];

													if (valueToWork != null)
													{
														targetDocument = this.AddTagInTargetDocumentByRule(targetDocument, targetElement, valueToWork?.ToString(), 1);
													}
												}
											}
										}
										else if (isGroupTagElement)
										{
											for (int j = 0; j < elementXPathValue.Values.Count; j++)
											{
												var valueToWork = elementXPathValue.Values[j];

												if (valueToWork != null)
												{
													currentGroupTagTargetElement.LastIndexMapping = targetDocument.Length;
													targetDocument = AddXmlWithChildrenInTargetDocumentByRule(targetDocument, currentGroupTagTargetElement, 1);
													targetDocument = this.OrganizeTargetDocument(targetDocument, currentGroupTagTargetElement);

													if (_ruleInterpretor.StopOfMapping)
													{
														return targetDocument;
													}
												}
											}
										}
										else if (isLineElement)
										{
											for (int j = 0; j < elementXPathValue.Values.Count; j++)
											{
												var valueToWork = elementXPathValue.Values[j];

												if (valueToWork != null)
												{
													currentLineTargetElement.LastIndexMapping = targetDocument.Length;

													targetDocument = this.AddLineTargetDocumentByRule(
														targetDocument,
														delimiter,
														_currentMapper.TargetLayout as TextLayoutVO,
														currentLineTargetElement,
														1);

													targetDocument = this.OrganizeTargetDocument(targetDocument, currentLineTargetElement);

													if (_ruleInterpretor.StopOfMapping)
													{
														return targetDocument;
													}
												}
											}
										}
										else if (isAttributeElement)
										{
											// Attributes and fields take only the last value and
											// return at once. Later entries for the same path are
											// not written.
											if (elementXPathValue.Values.Count > 0)
											{
												var attributeValue = elementXPathValue.Values[elementXPathValue.Values.Count - 1]?.ToString();

												targetDocument = this.AddAttributeInTargetDocument(
													targetDocument,
													targetElement.Name,
													attributeValue,
													_mapperContext.InStartingOfMapping,
													targetElement);

												return targetDocument;
											}
										}
										else if (isfieldElement)
										{
											if (elementXPathValue.Values.Count > 0)
											{
												var fieldValue = elementXPathValue.Values[elementXPathValue.Values.Count - 1]?.ToString();

												targetDocument = this.AddFieldInTargetDocument(
													targetDocument,
													delimiter,
													fieldValue,
													targetElement);

												return targetDocument;
											}
										}
										else if (isRepeaterElement)
										{
											for (int j = 0; j < elementXPathValue.Values.Count; j++)
											{
												var valueToWork = elementXPathValue.Values[j];

												if (valueToWork != null)
												{
													currentRepeaterTargetElement.LastIndexMapping = targetDocument.Length;

													targetDocument = this.ProcessTextElements(currentRepeaterTargetElement.Elements, targetDocument);
													targetDocument = this.OrganizeTargetDocument(targetDocument, currentRepeaterTargetElement);

													if (_ruleInterpretor.StopOfMapping)
													{
														return targetDocument;
													}
												}
											}
										}

										// The tag and group writers can remove consumed entries
										// from this list, so the index steps back when the count
										// shrinks.
										var newCount = pairOfTargetElement.Value.Count;

										if (valuesCount != newCount)
										{
											valuesCount = newCount;
											i--;
										}
									}
								}

								break;
							}
						}
					}
					else
					{
						// The highest occurrence is the last sequence number of the last entry.
						// Occurrences 1 through that number are then walked in order.
						var instanceSequences = targetElementVos[targetElementVos.Count - 1].SequenceInstanceNumber[targetElement.FullXPath][targetElement.FullXPath];
						var maxInstanceSequences = instanceSequences[instanceSequences.Count - 1];

						int maxOccurrence = maxInstanceSequences;

						// Example: a last sequence list of [1, 3] walks occurrences 1, 2 and 3.
						for (int i = 1; i <= maxOccurrence; i++)
						{
							foreach (var pairOfTargetElement in _mapperContext.TargetElements)
							{
								var breakLoop = false;

								// Only entries strictly below this element are scanned for each
								// occurrence. The first key that writes anything ends the scan for
								// that occurrence.
								if (pairOfTargetElement.Key.Contains(targetElement.FullXPath) && !pairOfTargetElement.Key.Equals(targetElement.FullXPath, StringComparison.Ordinal))
								{
									var valuesCount = pairOfTargetElement.Value.Count;

									for (int j = 0; j < valuesCount; j++)
									{
										var elementXPathValue = pairOfTargetElement.Value[j];
										var xpathToWork = elementXPathValue.XPath == null;

										foreach (var elementSequenceXPathValue in elementXPathValue.SequenceInstanceNumber)
										{
											// A value qualifies when it has no XPath, when the
											// sequence is keyed by its own FullXPath, or when it
											// has no FullXPath.
											if (xpathToWork ||
												elementSequenceXPathValue.Key.Equals(elementXPathValue.FullXPath, StringComparison.Ordinal) ||
												string.IsNullOrEmpty(elementXPathValue.FullXPath))
											{
												var sequencesOfValue = elementSequenceXPathValue.Value;

												if (sequencesOfValue.ContainsKey(pairOfTargetElement.Key) && sequencesOfValue[pairOfTargetElement.Key].Contains(i))
												{
													if (targetElementType == TagElementVO.Type)
													{
														var currentInputElementoByFullXPath = GetCurrentInputElementByFullXPath(elementXPathValue.FullXPath);

														if (!string.IsNullOrEmpty(elementXPathValue.XPath))
														{
															targetDocument = this.ProcessTagWhenTagInputElementByRule(
																elementXPathValue,
																targetDocument,
																parentXPath,
																targetElement,
																currentInputElementoByFullXPath,
																true,
																i - 1);
														}
														else
														{
															for (int k = 0; k < elementXPathValue.Values.Count; k++)
															{
																// Instance occurrences are passed 0-based (i - 1)
																// with an empty value, so only the tag and its
																// attributes are written.
																targetDocument = this.AddTagInTargetDocumentByRule(targetDocument, targetElement, string.Empty, i - 1, true);
															}
														}
													}
													else if (targetElementType == GroupTagElementVO.Type)
													{
														for (int k = 0; k < elementXPathValue.Values.Count; k++)
														{
															var valueToWork = elementXPathValue.Values[k];

															if (valueToWork != null)
															{
																targetDocument = AddXmlWithChildrenInTargetDocumentByRule(targetDocument, (GroupTagElementVO)targetElement, i - 1, true);
															}
														}
													}
													else if (targetElementType == LineElementVO.Type)
													{
														for (int k = 0; k < elementXPathValue.Values.Count; k++)
														{
															var valueToWork = elementXPathValue.Values[k];

															if (valueToWork != null)
															{
																// Lines take the 1-based occurrence i, while tags
																// and groups take i - 1.
																targetDocument = this.AddLineTargetDocumentByRule(
																	targetDocument,
																	delimiter,
																	(TextLayoutVO)_currentMapper.TargetLayout,
																	(LineElementVO)targetElement,
																	i);
															}
														}
													}
													else if (targetElementType == AttributeElementVO.Type)
													{
														if (elementXPathValue.Values.Count > 0)
														{
															var currentValue = elementXPathValue.Values[elementXPathValue.Values.Count - 1].ToString();

															targetDocument = AddAttributeInTargetDocument(
																targetDocument,
																targetElement.Name,
																currentValue,
																_mapperContext.InStartingOfMapping,
																targetElement);
														}
													}
													else if (targetElementType == FieldElementVO.Type)
													{
														if (elementXPathValue.Values.Count > 0)
														{
															var currentValue = elementXPathValue.Values[elementXPathValue.Values.Count - 1].ToString();

															targetDocument = this.AddFieldInTargetDocument(
																targetDocument,
																delimiter,
																currentValue,
																targetElement);
														}
													}

													breakLoop = true;
												}
											}
										}

										// Same step-back as above, because writing can remove the
										// entry just used.
										var newCount = pairOfTargetElement.Value.Count;

										if (valuesCount != newCount)
										{
											valuesCount = newCount;
											j--;
										}
									}
								}

								if (breakLoop)
								{
									break;
								}
							}
						}
					}
				}
				else
				{
					// Without values for the element itself, a value anywhere below it under the
					// parent path makes the element be written once, as a container.
					foreach (var pairOfTargetElement in _mapperContext.TargetElements)
					{
						if (pairOfTargetElement.Key.Contains(targetElement.FullXPath) &&
							pairOfTargetElement.Value.Any(x => x.XPath == null || x.XPath.StartsWith(parentXPath, StringComparison.Ordinal)))
						{
							if (isTagElement)
							{
								// A tag container is written with an empty value. Its attributes
								// come from the entries below it.
								targetDocument = this.AddTagInTargetDocumentByRule(targetDocument, targetElement, string.Empty, 1);
							}
							else if (isGroupTagElement)
							{
								currentGroupTagTargetElement.LastIndexMapping = targetDocument.Length;
								targetDocument = this.AddXmlWithChildrenInTargetDocumentByRule(targetDocument, currentGroupTagTargetElement, 1);
								targetDocument = this.OrganizeTargetDocument(targetDocument, currentGroupTagTargetElement);

								if (_ruleInterpretor.StopOfMapping)
								{
									return targetDocument;
								}
							}
							else if (isLineElement)
							{
								currentLineTargetElement.LastIndexMapping = targetDocument.Length;

								targetDocument = this.AddLineTargetDocumentByRule(
									targetDocument,
									delimiter,
									_currentMapper.TargetLayout as TextLayoutVO,
									currentLineTargetElement,
									1);

								targetDocument = this.OrganizeTargetDocument(targetDocument, currentLineTargetElement);

								if (_ruleInterpretor.StopOfMapping)
								{
									return targetDocument;
								}
							}
							else if (targetElementType == ChoiceElementVO.Type)
							{
								targetDocument = this.AddXmlWithChildrenInTargetDocumentByRule(targetDocument, targetElement as WithChildrenElementVO, 1);
							}
							else if (isRepeaterElement)
							{
								currentRepeaterTargetElement.LastIndexMapping = targetDocument.Length;
								targetDocument = this.ProcessTextElements(currentRepeaterTargetElement.Elements, targetDocument, -1, true);
								targetDocument = this.OrganizeTargetDocument(targetDocument, currentRepeaterTargetElement);

								if (_ruleInterpretor.StopOfMapping)
								{
									return targetDocument;
								}
							}

							break;
						}
					}
				}
			}

			return targetDocument;
		}

		/// <summary>
		/// Writes tags for one rule value by walking the input occurrences until the computed path
		/// differs from the value's path.
		/// </summary>
		private StringBuilder ProcessTagWhenTagInputElementByRule(ElementXPathValueVO elementXPathValue, StringBuilder targetDocument, string parentXPath, ElementVO targetElement, ElementVO currentElement, bool isInstance, int currentOccurrence = -1)
		{
			var currentValuedElement = currentElement as ValuedElementVO;

			var xpathWithOccurrence = currentElement is TagElementVO;

			LinkMappingItemVO linkMappingVo = null;

			if (currentValuedElement.ParentWithChildrenElement != null)
			{
				linkMappingVo = this.GetCurrentSourceLinkMapping(currentValuedElement.ParentWithChildrenElement);
			}

			// i walks the parent occurrences and c walks the tag's occurrences inside each of
			// them.
			for (int i = 1; i > 0; i++)
			{
				var c = 1;

				if (linkMappingVo == null)
				{
					if (currentValuedElement.ParentWithChildrenElement is GroupTagElementVO)
					{
						this.CreateElementXPath(parentXPath, true, currentValuedElement.ParentWithChildrenElement, i);
					}
					else if (currentValuedElement.ParentWithChildrenElement is ChoiceElementVO)
					{
						this.CreateElementXPath(parentXPath, false, currentValuedElement.ParentWithChildrenElement, i);
					}
				}

				while (c > 0)
				{
					this.CreateElementXPath(_mapperContext.CurrentXPathElement, xpathWithOccurrence, currentElement, c);

					bool continueToSearch = false;

					// Example: the value path "Doc[1]/Item[1]" matches at i = 1 and c = 1. Then c
					// = 2 gives "Doc[1]/Item[2]", which ends both loops.
					if (string.Equals(elementXPathValue.XPath, _mapperContext.CurrentXPathElement, StringComparison.Ordinal))
					{
						var currentOccurenceToWorkFinal = 0;

						// Only the first entry of Values is considered, and nothing is written
						// when it is null.
						while (currentOccurenceToWorkFinal < elementXPathValue.Values.Count)
						{
							var valueToWork = elementXPathValue.Values[currentOccurenceToWorkFinal];

							if (valueToWork != null)
							{
								// Instance callers pass a 0-based occurrence. Otherwise the probe
								// count c is used.
								targetDocument = AddTagInTargetDocumentByRule(targetDocument, targetElement, valueToWork.ToString(), currentOccurrence > -1 ? currentOccurrence : c, isInstance);
							}

							continueToSearch = true;

							break;
						}
					}
					else
					{
						// Setting i to -1 ends the outer loop: the for-increment makes it 0, which
						// fails the condition.
						i = -1;
						break;
					}

					// Elements without occurrences match only one path, so the probe stops after
					// the first check.
					if (!xpathWithOccurrence)
					{
						break;
					}

					if (!continueToSearch)
					{
						c = -1;
					}

					c++;
				}
			}

			return targetDocument;
		}

		/// <summary>
		/// Asks each top-level input element in turn and returns the first non-null match, or null.
		/// </summary>
		private ElementVO GetCurrentInputElementByFullXPath(string currentFullXPath, List<ElementVO> inputElements = null)
		{
			if (inputElements == null)
			{
				inputElements = _currentMapper.InputElements;
			}

			for (int i = 0; i < inputElements.Count; i++)
			{
				var result = inputElements[i].GetElementByFullXPath(currentFullXPath);

				if (result != null)
				{
					return result;
				}
			}

			return null;
		}

		/// <summary>
		/// Fields always take a generated or extracted number here, even when they are not marked
		/// sequential. Other elements need IsSequential or a non-empty static value.
		/// </summary>
		private StringBuilder ProcessBySequentialNumber(StringBuilder targetDocument, ValuedElementVO valuedElement, char? delimiter = null)
		{
			var classType = valuedElement.GetType();

			if (valuedElement.IsSequential || classType == FieldElementVO.Type)
			{
				var extratedValue = ExtractCurrentSequentialNumber(valuedElement);

				if (classType == FieldElementVO.Type)
				{
					targetDocument = this.AddFieldInTargetDocument(targetDocument, delimiter, extratedValue, valuedElement);
				}
				else if (classType == AttributeElementVO.Type)
				{
					targetDocument = this.AddAttributeInTargetDocument(targetDocument, valuedElement.Name, extratedValue, _mapperContext.InStartingOfMapping, valuedElement);
				}
				else if (classType == TagElementVO.Type)
				{
					targetDocument = this.AddTagInTargetDocument(targetDocument, valuedElement, extratedValue, 1);
				}
			}
			else if (valuedElement.IsStaticValue && !string.IsNullOrEmpty(valuedElement.StaticValue))
			{
				if (classType == FieldElementVO.Type)
				{
					targetDocument = this.AddFieldInTargetDocument(targetDocument, delimiter, valuedElement.StaticValue, valuedElement);
				}
				else if (classType == AttributeElementVO.Type)
				{
					targetDocument = this.AddAttributeInTargetDocument(targetDocument, valuedElement.Name, valuedElement.StaticValue, _mapperContext.InStartingOfMapping, valuedElement);
				}
				else if (classType == TagElementVO.Type)
				{
					targetDocument = this.AddTagInTargetDocument(targetDocument, valuedElement, valuedElement.StaticValue, 1);
				}
			}

			return targetDocument;
		}

		private bool IsTextLayout(LayoutVO layout)
		{
			return layout is TextLayoutVO;
		}

		private bool IsXmlLayout(LayoutVO layout)
		{
			return layout is XmlLayoutVO;
		}

		/// <summary>
		/// Computes the input path for an element and stores it in CurrentXPathElement. Example:
		/// parent "Doc[1]", element Item with occurrence 2 and FullXPath "Doc/Item" gives
		/// "Doc[1]/Item[2]".
		/// </summary>
		private void CreateElementXPath(string parentXPath, bool withOccurrence, ElementVO element, int currentOccurrence = -1)
		{
			string resultXpath;

			// With no parent path outside the start phase, the path is just the element name, with
			// an occurrence when one is requested. When validating directly by tag, the full
			// layout path is used instead of the bare name.
			if (string.IsNullOrEmpty(parentXPath) && !_mapperContext.InStartingOfMapping)
			{
				// Example: element Item with occurrence 2 gives "Item[2]". In direct-by-tag mode
				// with no occurrence, the layout FullXPath such as "Doc/Item" is used.
				if (!_isValidateDirectByTag)
				{
					resultXpath = withOccurrence ? element.Name + '[' + currentOccurrence + ']' : element.Name;
				}
				else
				{
					resultXpath = withOccurrence ? element.Name + '[' + currentOccurrence + ']' : element.FullXPath;
				}
			}
			else
			{
				// Missing ancestors are filled in first, so the parent path ends at the element's
				// layout parent or at the element itself.
				parentXPath = AdjustParentXPath(parentXPath, element);
				var isValidateXPath = true;

				var parentXPathSplited = parentXPath.Split('/');

				var parentXPathLastElementName = parentXPathSplited[parentXPathSplited.Length - 1];
				var indexOfBracket = parentXPathLastElementName.IndexOf('[');

				// If the parent path already ends in this element with an occurrence, that bracket
				// is replaced in place rather than nested. Example: "Doc[1]/Item[1]" with
				// occurrence 2 becomes "Doc[1]/Item[2]".
				if (indexOfBracket > -1)
				{
					var parentXpathLastElementNameWithoutBracket = parentXPathLastElementName.Remove(indexOfBracket);

					if (string.Equals(parentXpathLastElementNameWithoutBracket, element.Name, StringComparison.Ordinal))
					{
						var canReplace = false;

						// Replacement is allowed for a root element, for an element whose parent
						// has another name, or when the unbracketed names of the whole path equal
						// the element's FullXPath.
						if (element.ParentWithChildrenElement == null)
						{
							canReplace = true;
						}
						else if (string.Equals(parentXpathLastElementNameWithoutBracket, element.ParentWithChildrenElement.Name, StringComparison.Ordinal))
						{
							var currentXpathElements = string.Empty;

							for (int i = 0; i < parentXPathSplited.Length; i++)
							{
								var currentXPathToAnalyze = parentXPathSplited[i];

								var indexOfCurrentBracket = currentXPathToAnalyze.IndexOf('[');

								if (indexOfCurrentBracket > -1)
								{
									var currentXPathWithoutBracket = currentXPathToAnalyze.Remove(indexOfCurrentBracket);
									currentXpathElements += '/' + currentXPathWithoutBracket;
								}
							}

							currentXpathElements = currentXpathElements.Length > 0 ? currentXpathElements.Substring(1) : currentXpathElements;

							if (string.Equals(element.FullXPath, currentXpathElements, StringComparison.Ordinal))
							{
								canReplace = true;
							}
						}
						else
						{
							canReplace = true;
						}

						if (canReplace)
						{
							isValidateXPath = false;
							var elementNameTorRemove = parentXPathLastElementName.Substring(indexOfBracket);
							var elementNameToReplace = '[' + currentOccurrence.ToString() + ']';

							parentXPathSplited[parentXPathSplited.Length - 1] = parentXPathLastElementName.Replace(elementNameTorRemove, elementNameToReplace);
							parentXPath = string.Join("/", parentXPathSplited);
						}
					}
					else if ((element is ChoiceElementVO) && string.Equals(parentXpathLastElementNameWithoutBracket, element.ParentWithChildrenElement.Name, StringComparison.Ordinal))
					{
						var elementNameTorRemove = parentXPathLastElementName.Substring(indexOfBracket);
						var elementNameToReplace = '[' + currentOccurrence.ToString() + ']';

						parentXPathSplited[parentXPathSplited.Length - 1] = parentXPathLastElementName.Replace(elementNameTorRemove, elementNameToReplace);
						parentXPath = string.Join("/", parentXPathSplited);
					}
				}

				// A root element whose name equals the whole parent path keeps that path
				// unchanged.
				if ((element.ParentWithChildrenElement == null) &&
					 string.Equals(parentXPath, element.Name, StringComparison.Ordinal))
				{
					isValidateXPath = false;
				}

				if (isValidateXPath)
				{
					// An occurrence of -1 means unspecified and is written as [1].
					if (currentOccurrence == -1)
					{
						currentOccurrence = 1;
					}

					if (withOccurrence)
					{
						resultXpath = parentXPath + '/' + element.Name + '[' + currentOccurrence + ']';
					}
					else
					{
						resultXpath = parentXPath + '/' + element.Name;
					}

					var resultXpathSplieted = resultXpath.Split(new[] { '/' });
					var elementFullXpathSplited = element.FullXPath.Split(new[] { '/' });

					// A result whose depth differs from the layout FullXPath is reset to an empty
					// string. Lookups with that path then match nothing.
					if (resultXpathSplieted.Length != elementFullXpathSplited.Length)
					{
						// Example: FullXPath "Doc/Item" against the result "Doc[1]/X[1]/Item[1]"
						// compares depth 2 with depth 3 and gives an empty path.
						resultXpath = string.Empty;
					}
				}
				else
				{
					resultXpath = parentXPath;
				}
			}

			_mapperContext.CurrentXPathElement = resultXpath;
		}

		/// <summary>
		/// When the last segment of the parent path is not the element's layout parent, the missing
		/// ancestors are filled in. Each is written with [1] where occurrences apply.
		/// </summary>
		private string AdjustParentXPath(string parentXPath, ElementVO element)
		{
			// Example: parent "Doc[1]" and a field in line Item under line Doc give
			// "Doc[1]/Item[1]".
			var parentXPathSplited = parentXPath.Split('/');
			var parentXPathLastElementName = parentXPathSplited[parentXPathSplited.Length - 1];

			var indexParenthesis = parentXPathLastElementName.IndexOf('[');

			if (indexParenthesis > -1)
			{
				parentXPathLastElementName = parentXPathLastElementName.Remove(indexParenthesis);
			}

			if (element.ParentWithChildrenElement != null &&
				!string.Equals(parentXPathLastElementName, element.ParentWithChildrenElement.Name, StringComparison.Ordinal))
			{
				var elementsToAddInPath = new List<ElementToAddInXPathVO>();
				var isLastElement = GetElementsToAddInPath(elementsToAddInPath, element, parentXPathLastElementName);

				if (elementsToAddInPath.Count > 0)
				{
					elementsToAddInPath.Reverse();

					// If the walk did not reach the parent path's last segment, the ancestor chain
					// replaces the parent path instead of extending it.
					if (!isLastElement)
					{
						parentXPath = string.Empty;
					}

					var elementsToAddInPathCount = elementsToAddInPath.Count;

					for (int i = 0; i < elementsToAddInPathCount; i++)
					{
						var currentElementToAddInXPath = elementsToAddInPath[i];

						if (string.IsNullOrEmpty(parentXPath))
						{
							if (currentElementToAddInXPath.WithOccurrence)
							{
								parentXPath = currentElementToAddInXPath.Name + "[1]";
							}
							else
							{
								parentXPath = currentElementToAddInXPath.Name;
							}
						}
						else
						{
							if (currentElementToAddInXPath.WithOccurrence)
							{
								parentXPath += '/' + currentElementToAddInXPath.Name + "[1]";
							}
							else
							{
								parentXPath += '/' + currentElementToAddInXPath.Name;
							}
						}
					}
				}
			}

			return parentXPath;
		}

		/// <summary>
		/// Collects the ancestors that become path segments, innermost first. Lines, group tags and
		/// tags get an occurrence; choices do not. Returns true when the walk stops at
		/// lastElementName and false when it reaches the root.
		/// </summary>
		private bool GetElementsToAddInPath(List<ElementToAddInXPathVO> elementsToAddInPath, ElementVO element, string lastElementName = null)
		{
			if (lastElementName != null)
			{
				if (string.Equals(element.Name, lastElementName, StringComparison.Ordinal))
				{
					return true;
				}

				// This reads the parent's name and so expects the element to have a parent. The
				// recursive call only passes elements that have one.
				if (string.Equals(element.ParentWithChildrenElement.Name, lastElementName, StringComparison.Ordinal))
				{
					return true;
				}
			}

			var parentElement = element.ParentWithChildrenElement;

			if (parentElement is LineElementVO ||
				parentElement is GroupTagElementVO ||
				parentElement is TagElementVO)
			{
				// Lines, group tags and tags are recorded with an occurrence, so AdjustParentXPath
				// writes them as Name[1].
				elementsToAddInPath.Add(new ElementToAddInXPathVO { Name = parentElement.Name, WithOccurrence = true });
			}
			else if (parentElement is ChoiceElementVO)
			{
				elementsToAddInPath.Add(new ElementToAddInXPathVO { Name = parentElement.Name, WithOccurrence = false });
			}

			if (parentElement?.ParentWithChildrenElement != null)
			{
				return GetElementsToAddInPath(elementsToAddInPath, parentElement, lastElementName);
			}

			// At the root the element itself is added when it is a path-bearing type.
			if (parentElement == null)
			{
				if (element is LineElementVO ||
					element is GroupTagElementVO ||
					element is TagElementVO)
				{
					elementsToAddInPath.Add(new ElementToAddInXPathVO { Name = element.Name, WithOccurrence = true });
				}
				else if (element is ChoiceElementVO)
				{
					elementsToAddInPath.Add(new ElementToAddInXPathVO { Name = element.Name, WithOccurrence = false });
				}
			}

			return false;
		}

		/// <summary>
		/// The steps run in this order: whitespace removal, truncation, data type conversion, empty
		/// check. With BothSide trimming, a value of "   " counts as empty.
		/// </summary>
		private string ExecuteLinkMappingValidations(LinkMappingItemVO currentMappingItem, string currentInputValue, ElementVO element, int currentOccurrence)
		{
			if (currentMappingItem.RemoveWhiteSpaceType != RemoveWhiteSpaceTypeEnum.NotApply)
			{
				currentInputValue = VerifyAndRemoveWhiteSpaces(currentMappingItem, currentInputValue);
			}

			var currentFieldElement = element as FieldElementVO;

			if (currentMappingItem.IsToTruncateValue && currentFieldElement != null)
			{
				currentInputValue = TruncateFieldValue(currentInputValue, currentFieldElement);
			}

			var currentValuedElement = element as ValuedElementVO;

			// Conversion runs only for valued elements with a data type Guid, and it uses the data
			// types given to this factory.
			if (!string.IsNullOrEmpty(currentValuedElement?.DataTypeGuid))
			{
				currentInputValue = this.ChangeContentByDataType(currentMappingItem, currentInputValue, currentValuedElement, this._dataTypes);
			}

			if (!currentMappingItem.AllowEmpty)
			{
				ValidateValueIsEmpty(currentInputValue, element, currentOccurrence);
			}

			return currentInputValue;
		}

		private string VerifyAndRemoveWhiteSpaces(LinkMappingItemVO linkMappingItem, string value)
		{
			switch (linkMappingItem.RemoveWhiteSpaceType)
			{
				// NotApply and any other value fall through the switch and return the value
				// unchanged.
				case RemoveWhiteSpaceTypeEnum.BothSide:
					{
						value = value.TrimStart().TrimEnd();
					}
					break;
				case RemoveWhiteSpaceTypeEnum.End:
					{
						value = value.TrimEnd();
					}
					break;
				case RemoveWhiteSpaceTypeEnum.Initial:
					{
						value = value.TrimStart();
					}
					break;
			}

			return value;
		}

		/// <summary>
		/// A length of 0 or less means no limit. Example: LengthField 5 and "ABCDEFG" give "ABCDE".
		/// </summary>
		private string TruncateFieldValue(string currentInputValue, FieldElementVO fieldElement)
		{
			if (fieldElement.LengthField > 0 && currentInputValue.Length > fieldElement.LengthField)
			{
				currentInputValue = currentInputValue.Substring(0, fieldElement.LengthField);
			}

			return currentInputValue;
		}

		/// <summary>
		/// An empty value raises an error naming the element path and occurrence. It also sets the
		/// flag that blocks re-parsing of the result.
		/// </summary>
		private void ValidateValueIsEmpty(string currentInputValue, ElementVO element, int currentOccurrence)
		{
			if (string.IsNullOrEmpty(currentInputValue))
			{
				_mapperContext.ResultMessage.WriteErrorMessage(
					ValidationKindErrorEnum.Undefined,
					"O link de mapeamento vinculado ao elemento: '{0}', na ocorrência: '{1}' está vazio e foi configurado para não aceitar valores vazio, documento inválido",
					element.FullXPath,
					currentOccurrence);

				// IsErrorOccurred also makes MapperExecute mark the result as MappingNotSuccess.
				_mapperContext.IsErrorOccurred = true;
			}
		}

		/// <summary>
		/// Only XML and text input layouts yield an element. Any other layout gives null, and
		/// ProcessByLinkMapping then writes nothing.
		/// </summary>
		private ElementVO GetCurrentElement(LinkMappingItemVO currentMappingItem)
		{
			ElementVO result = null;
			var inputLayout = _currentMapper.InputLayout;

			if (IsXmlLayout(inputLayout))
			{
				result = this.GetXmlInputElement(currentMappingItem);
			}
			else if (IsTextLayout(inputLayout))
			{
				result = currentMappingItem.InputElement(_currentMapper.InputElements);
			}

			return result;
		}

		/// <summary>
		/// Only tag and attribute elements qualify as XML sources; the first match wins.
		/// </summary>
		private ElementVO GetXmlInputElement(LinkMappingItemVO currentMappingItem, List<ElementVO> inputElements = null)
		{
			ElementVO result = null;

			if (inputElements == null)
			{
				inputElements = _currentMapper.InputElements;
			}

			var sourceElementGuid = currentMappingItem.SourceElementGuid;

			for (int i = 0; i < inputElements.Count; i++)
			{
				var element = inputElements[i].GetElementByGuid(sourceElementGuid);

				if (element is TagElementVO || element is AttributeElementVO)
				{
					result = element;
					break;
				}
			}

			return result;
		}

		/// <summary>
		/// Finds a complete link mapping whose source is the given element. Such a mapping means
		/// the element's own mapping already controls the parent occurrences.
		/// </summary>
		private LinkMappingItemVO GetCurrentSourceLinkMapping(ElementVO targetElement)
		{
			LinkMappingItemVO result = null;

			var linkMappingItensCount = this._currentMapper.LinkMappings.LinkMappingItens.Count;

			for (int i = 0; i < linkMappingItensCount; i++)
			{
				var linkMappingItenVo = this._currentMapper.LinkMappings.LinkMappingItens[i];

				// Example: a link with an empty target Guid is not complete and is skipped.
				if (IsContainsCompleteLinkMapping(linkMappingItenVo) &&
					string.Equals(linkMappingItenVo.SourceElementGuid, targetElement.ElementGuid, StringComparison.Ordinal))
				{
					result = linkMappingItenVo;
					break;
				}
			}

			return result;
		}

		private bool IsContainsCompleteLinkMapping(LinkMappingItemVO linkMappingItemVo)
		{
			return !string.IsNullOrEmpty(linkMappingItemVo.SourceElementGuid) &&
				   !string.IsNullOrEmpty(linkMappingItemVo.TargetElementGuid);
		}

		/// <summary>
		/// Replaces the data types used from then on. The parsers are created for each call, so the
		/// next call picks up the new list.
		/// </summary>
		public void SetDataTypes(List<DataTypeVO> dataTypes)
		{
			_dataTypes = dataTypes;
		}

		#endregion
	}
}
