/*
 * Turns parser, mapper, rule-loading and database-command events into formatted log entries. Each
 * public method writes one to three messages through a shared LogFactory. Every public method
 * checks LogFactory for null, by a null-conditional call or an explicit guard, so a manager built
 * without a factory does nothing. Methods given transformation result messages log success when
 * the collection is empty, and otherwise join the messages through PopulateTransformationErrors.
 * Command-logging methods flatten parameter dictionaries into one string, and the
 * connection-failure method masks passwords through HidePassword. No state is kept besides the
 * factory reference, and calls need no order.
 */
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Others;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.SmartDbInput;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.SmartDbInput.Layout;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.SmartDbInput.Others;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.SmartDbOutput.Element;
using ObvoNo.Map4Connect.Logger.Service;
using System.Collections.Generic;
using System.Linq;
using System.Data.Common;
using System.Text;

namespace ObvoNo.ConnectUs.Core.Util.Logger
{
    /// <summary>
    /// Wraps a LogFactory with one method per event. Callers pass the value objects that describe
    /// the event, and each method picks guid, name and other fields out of them for the message
    /// text, so callers never format messages themselves.
    /// </summary>
    public class LogManager
    {
        #region Constructor

        /// <summary>
        /// Set once by the constructor and may be null. With the null-conditional calls below, the
        /// arguments, such as currentLayout.LayoutGuid, are not evaluated when it is null, so null
        /// value objects then cause no exception.
        /// </summary>
        public readonly LogFactory LogFactory;

        /// <summary>
        /// Accepts a null factory, and the instance then acts as a no-op logger instead of failing.
        /// </summary>
        public LogManager(LogFactory logFactory)
        {
            this.LogFactory = logFactory;
        }

        #endregion Constructor

        /// <summary>
        /// Error entry for a layout handed to a parser of another type. layoutTypeName is the
        /// expected type, which the message says the layout is not.
        /// </summary>
        public void LogLayoutNoTypeParser(LayoutVO currentLayout, string layoutTypeName)
        {
            LogFactory?.Error("O Layout com guid: '{0}' e nome: '{1}', não é do tipo: '{2}' e não será processado",
                currentLayout.LayoutGuid, currentLayout.Name, layoutTypeName);
        }

        /// <summary>
        /// Logs document.Length against currentLayout.LimitOfCaracters instead of the document
        /// itself, so an oversized document never lands in the log. The document must be non-null
        /// when a factory is present, because Length is read.
        /// </summary>
        public void LogLayoutDocumentExcededLimitOfCaracters(LayoutVO currentLayout, string layoutTypeName, string document)
        {
            LogFactory?.Error("O documento possui: '{0}' caracters e é maior que: '{1}', configurado para o Layout '{2}' com guid: '{3}' e nome '{4}'",
                document.Length, currentLayout.LimitOfCaracters, layoutTypeName, currentLayout.LayoutGuid, currentLayout.Name);
        }

        /// <summary>
        /// Logged at Info, unlike the Error entry for an exceeded character limit, because the
        /// message reports possible slowness, not rejection.
        /// </summary>
        public void LogLayoutDocumentGreaterThan3MB(LayoutVO currentLayout, string layoutTypeName)
        {
            LogFactory?.Info("O documento possui tamanho grande, estando sujeito a lentidão no processamento, referente ao Layout do tipo: '{0}' com guid: '{1}' e nome '{2}'",
                layoutTypeName, currentLayout.LayoutGuid, currentLayout.Name);
        }

        /// <summary>
        /// Info records only the layout type, guid and name. The full document text goes to a
        /// separate Debug entry, which keeps the possibly large body at the lower level.
        /// </summary>
        public void LogInitializingParser(LayoutVO currentLayout, string layoutTypeName, string document)
        {
            if (LogFactory != null)
            {
                LogFactory.Info("Iniciando execução de parser do Layout '{0}' com guid: '{1}' e nome: '{2}'",
                    layoutTypeName, currentLayout.LayoutGuid, currentLayout.Name);

                LogFactory.Debug("Será parseado o Layout '{0}' com guid: '{1}' e nome: '{2}', com o seguinte documento: '{3}'",
                    layoutTypeName, currentLayout.LayoutGuid, currentLayout.Name, document);
            }
        }

        /// <summary>
        /// Records the .xsd schema file name alongside the layout guid and name for XML layouts
        /// parsed through schema validation.
        /// </summary>
        public void LogSchemaXmlParser(LayoutVO currentLayout, string xmlSchemaFileName)
        {
            LogFactory?.Info("Iniciando execução de parser do Layout Xml com guid: '{0}' e nome: '{1}', via validação de schema (.xsd): '{2}'",
                currentLayout.LayoutGuid, currentLayout.Name, xmlSchemaFileName);
        }

        /// <summary>
        /// Closing counterpart of LogInitializingParser, taking the same layout and type arguments.
        /// </summary>
        public void LogEndingParser(LayoutVO currentLayout, string layoutTypeName)
        {
            LogFactory?.Info("Execução do parser para o Layout '{0}' com guid: '{1}' e nome: '{2}', concluida com sucesso",
                layoutTypeName, currentLayout.LayoutGuid, currentLayout.Name);
        }

        /// <summary>
        /// Only the guid is logged here, while the other layout methods also include the name.
        /// </summary>
        public void LogInvalidTextLayoutType(LayoutVO currentLayout)
        {
            LogFactory?.Error("O tipo de layout especificado para o layout texto com guid: '{0}', é inválido", currentLayout.LayoutGuid);
        }

        /// <summary>
        /// An empty collection logs a single success entry and returns. Otherwise the messages are
        /// numbered and logged together in one Info entry, not an Error entry. A null collection
        /// throws on Count when a factory is present.
        /// </summary>
        public void LogResultParser(LayoutVO currentLayout, ICollection<TransformationResultMessageVO> transformationResultMessages, string layoutTypeName)
        {
            if (LogFactory != null)
            {
                if (transformationResultMessages.Count == 0)
                {
                    LogFactory.Info("O documento parseado para o Layout '{0}' com guid: '{1}' e nome: '{2}', foi realizado com sucesso",
                        layoutTypeName, currentLayout.LayoutGuid, currentLayout.Name);

                    return;
                }

                // Example: messages 'Missing field' and 'Bad date' become '1 - Missing field' and
                // '2 - Bad date', each on its own line.
                StringBuilder transformationErrors = PopulateTransformationErrors(transformationResultMessages);

                LogFactory.Info("O documento parseado para o Layout '{0}' com guid: '{1}' e nome: '{2}', encontrou alguns problemas de validação. Falhas: '{3}'",
                    layoutTypeName, currentLayout.LayoutGuid, currentLayout.Name, transformationErrors.ToString());
            }
        }

        /// <summary>
        /// Counterpart of LogInvalidDocumentContentParser. Both log at Info with only the layout
        /// guid and name.
        /// </summary>
        public void LogValidDocumentContentParser(LayoutVO currentLayout)
        {
            LogFactory?.Info("O documento de xml enviado para execução de parser do Layout Xml com guid: '{0}' e nome: '{1}' está bem formado e será realizado o Parser.",
                    currentLayout.LayoutGuid, currentLayout.Name);
        }

        public void LogInvalidDocumentContentParser(LayoutVO currentLayout)
        {
            LogFactory?.Info("O documento de xml enviado para execução de parser do Layout Xml com guid: '{0}' e nome: '{1}' é inválido, será rastreado qual seu problema",
                    currentLayout.LayoutGuid, currentLayout.Name);
        }

        /// <summary>
        /// Splits the exception across levels: Message goes to Info and StackTrace to Debug. Each
        /// entry carries the layout type, guid and name so the two can be matched.
        /// </summary>
        public void LogExceptionParser(LayoutVO currentLayout, string layoutTypeName, System.Exception exception)
        {
            if (LogFactory != null)
            {
                LogFactory.Info("Ocorreu uma falha durante a execução de parser do Layout '{0}' com guid: '{1}' e nome: '{2}'. Mensagem: '{3}'",
                    layoutTypeName, currentLayout.LayoutGuid, currentLayout.Name, exception.Message);

                LogFactory.Debug("Ocorreu uma falha durante a execução de parser do Layout '{0}' com guid: '{1}' e nome: '{2}'. StackTrace: '{3}'",
                    layoutTypeName, currentLayout.LayoutGuid, currentLayout.Name, exception.StackTrace);
            }
        }

        /// <summary>
        /// Error entry for a mapper lacking an input or output layout, identified by mapper guid
        /// and name only.
        /// </summary>
        public void LogMapperWithoutBothLayouts(MapperVO currentMapper)
        {
            LogFactory?.Error("Mapeamento com guid: '{0}' e nome: '{1}' inválido, é necessário possuir um layout de entrada e saída",
                    currentMapper.MapperGuid, currentMapper.Name);
        }

        public void LogInitializingMapper(MapperVO currentMapper)
        {
            LogFactory?.Info("Iniciando execução do Mapeamento com guid: '{0}' e nome: '{1}'",
                    currentMapper.MapperGuid, currentMapper.Name);
        }

        /// <summary>
        /// Overload that also takes the transformed document. On success it adds a Debug entry with
        /// the full document, which the two-argument overload further down omits. On failure it
        /// logs the numbered errors without the document.
        /// </summary>
        public void LogAfterTransformationMapper(MapperVO currentMapper, ICollection<TransformationResultMessageVO> transformationResultMessages, string transformedDocument)
        {
            if (LogFactory != null)
            {
                if (transformationResultMessages.Count == 0)
                {
                    LogFactory.Info("Execução do Mapeamento com guid: '{0}' e nome: '{1}', foi realizado com sucesso e caso configurado o mesmo será parseado",
                        currentMapper.MapperGuid, currentMapper.Name);

                    LogFactory.Debug("Resultado da conversão do Mapeamento com guid: '{0}' e nome: '{1}'. Documento transformado: {2}",
                        currentMapper.MapperGuid, currentMapper.Name, transformedDocument);

                    return;
                }

                StringBuilder transformationErrors = PopulateTransformationErrors(transformationResultMessages);

                LogFactory.Info("Não foi possivel realizar o Mapeamento com guid: '{0}' e nome: '{1}', foram encontrados problemas durante a conversão. Erros: '{2}'",
                        currentMapper.MapperGuid, currentMapper.Name, transformationErrors.ToString());
            }
        }

        /// <summary>
        /// Info entry stating that the mapper is set not to parse its transformed output.
        /// </summary>
        public void LogNotConfiguredTargedParserMapper(MapperVO currentMapper)
        {
            LogFactory?.Info("Está configurado para não executar o Parser no documento transformado, do Mapeamento com guid: '{0}' e nome: '{1}'",
                    currentMapper.MapperGuid, currentMapper.Name);
        }

        /// <summary>
        /// Same empty-means-success branching as LogResultParser, worded for the output-layout
        /// parse that follows a mapping.
        /// </summary>
        public void LogLastParserResultMapper(MapperVO currentMapper, ICollection<TransformationResultMessageVO> transformationResultMessages)
        {
            if (LogFactory != null)
            {
                if (transformationResultMessages.Count == 0)
                {
                    LogFactory.Info("Execução do parser do layout de saída referente ao documento transformado realizado com sucesso, do Mapeamento com guid: '{0}' e nome: '{1}'",
                        currentMapper.MapperGuid, currentMapper.Name);

                    return;
                }

                StringBuilder transformationErrors = PopulateTransformationErrors(transformationResultMessages);

                LogFactory.Info("Não foi possivel realizar o parser do layout de saída referente ao documento transformado, do Mapeamento com guid: '{0}' e nome: '{1}', foram encontrados problemas durante a conversão. Erros: '{2}'",
                        currentMapper.MapperGuid, currentMapper.Name, transformationErrors.ToString());
            }
        }

        /// <summary>
        /// Explains that the mapper does not run because its input document failed the input parse.
        /// </summary>
        public void LogNotPassInputParserMapper(MapperVO currentMapper)
        {
            LogFactory?.Info("Devido ao documento de entrada não passar no parseamento de entrada o Mapeamento com guid: '{0}' e nome: '{1}', não será executado",
                    currentMapper.MapperGuid, currentMapper.Name);
        }

        public void LogEndingMapper(MapperVO currentMapper)
        {
            LogFactory?.Info("Execução do Mapeamento com guid: '{0}' e nome: '{1}', concluida com sucesso",
                    currentMapper.MapperGuid, currentMapper.Name);
        }

        /// <summary>
        /// Formats the text once with string.Format, so the Info and Error entries carry identical
        /// wording. The exception text comes from GetMessageComplete, not exception.Message.
        /// </summary>
        public void LogExceptionMapper(MapperVO currentMapper, System.Exception exception)
        {
            if (LogFactory != null)
            {
                string messageSimple = string.Format("Ocorreu uma falha durante a execução do Mapeamento com guid: '{0}' e nome: '{1}'. Mensagem: '{2}'",
                    currentMapper.MapperGuid, currentMapper.Name, exception.GetMessageComplete());

                LogFactory.Info(messageSimple);
                LogFactory.Error(messageSimple);

                LogFactory.Error("Ocorreu uma falha durante a execução do Mapeamento com guid: '{0}' e nome: '{1}'. StackTrace: '{2}'",
                    currentMapper.MapperGuid, currentMapper.Name, exception.GetMessageComplete());
            }
        }

        public void LogInitializingRule()
        {
            LogFactory?.Info("Iniciando carregamento das funções das regras");
        }

        /// <summary>
        /// Includes the missing directory path, so the entry shows which location was searched.
        /// </summary>
        public void LogNotFoundRepositoryFunctionsRule(string directoryPath)
        {
            LogFactory?.Info("Não foi encontrado o diretório: '{0}', as funções das regras não serão carregadas", directoryPath);
        }

        public void LogNativeEndingRule()
        {
            LogFactory?.Info("Carregamento das funções nativas das regras do Map4Connect, realizado com sucesso");
        }

        public void LogRepositoryEndingRule()
        {
            LogFactory?.Info("Carregamento das funções do diretório de funções das regras, realizado com sucesso");
        }

        /// <summary>
        /// Message to Info and StackTrace to Debug, as in LogExceptionParser.
        /// </summary>
        public void LogLoadExceptionRule(System.Exception exception)
        {
            if (LogFactory != null)
            {
                LogFactory.Info("Ocorreu uma falha durante o carregamento das funções das regras. Mensagem: '{0}'", exception.Message);
                LogFactory.Debug("Ocorreu uma falha durante o carregamento das das funções das regras. StackTrace: '{0}'", exception.StackTrace);
            }
        }

        public void LogInvalidDataMappingSmartDbInput()
        {
            LogFactory?.Info("O mapeamento de dados é inválido, o processo não será executado");
        }

        /// <summary>
        /// Logs the command text at Info. The message states that processing continues, which is
        /// why this is not an Error entry.
        /// </summary>
        public void LogErrorInExecutionOfCommand(string commandText)
        {
            LogFactory?.Info("Não foi possível executar o comando: '{0}', mas o fluxo de processamento continuará normalmente", commandText);
        }

        public void LogNotPassInPreExecution()
        {
            LogFactory?.Info("O pré-comando de verificação retornou falso e os comandos não serão executados");
        }

        /// <summary>
        /// Writes two Debug entries: first the command's Name, SqlCommand and CurrentNodeNumber,
        /// then the flattened parameter list. Both are Debug, so SQL text and parameter values stay
        /// at that level.
        /// </summary>
        public void LogCommandItemToExecute(CommandItemElementVO commandItemElement, Dictionary<string, ParameterDBVO> commandParameters)
        {
            if (LogFactory != null)
            {
                LogFactory.Debug("Será executado o comando com nome: '{0}', e comando SQL: '{1}', na ocorrência de execução Nº: {2}",
                    commandItemElement.Name, commandItemElement.SqlCommand, commandItemElement.CurrentNodeNumber);

                // Starts empty, which lets the loop tell the first parameter from later ones.
                string paramsList = string.Empty;
                foreach (KeyValuePair<string, ParameterDBVO> parameter in commandParameters)
                {
                    // The first parameter is formatted without a separator and each later one gets
                    // a '; ' prefix, since paramsList is empty only before the first append. A
                    // null Value prints as an empty string. Example: @id with 5, then @name with
                    // null, give ['@id' : 'Int32' = '5']; ['@name' : 'String' = '']. An empty
                    // dictionary leaves the list empty.
                    string paramMessage = string.Format(string.IsNullOrEmpty(paramsList) ? "['{0}' : '{1}' = '{2}']" : "; ['{0}' : '{1}' = '{2}']", parameter.Key, parameter.Value.ParamType, parameter.Value.Value ?? string.Empty);
                    paramsList += paramMessage;
                }

                LogFactory.Debug("Lista de Parâmetros a ser executada com o comando de nome: '{0}', Parâmetros: '{1}'",
                    commandItemElement.Name, paramsList);
            }
        }

        /// <summary>
        /// Same two Debug entries and parameter format as LogCommandItemToExecute, but for a
        /// pre-execution command, whose SQL is read from CommandText.
        /// </summary>
        public void LogPreCommandItemToExecute(ExecuteCommandVO prePosExecuteCommand, Dictionary<string, ParameterDBVO> commandParameters)
        {
            if (LogFactory != null)
            {
                LogFactory.Debug("Será executado o comando de pré-execução com nome: '{0}', e comando SQL: '{1}'",
                    prePosExecuteCommand.Name, prePosExecuteCommand.CommandText);

                string paramsList = string.Empty;
                foreach (KeyValuePair<string, ParameterDBVO> parameter in commandParameters)
                {
                    string paramMessage = string.Format(string.IsNullOrEmpty(paramsList) ? "['{0}' : '{1}' = '{2}']" : "; ['{0}' : '{1}' = '{2}']", parameter.Key, parameter.Value.ParamType, parameter.Value.Value ?? string.Empty);
                    paramsList += paramMessage;
                }

                LogFactory.Debug("Lista de Parâmetros a ser executada com o comando de pré-execução de nome: '{0}', Parâmetros: '{1}'",
                    prePosExecuteCommand.Name, paramsList);
            }
        }

        /// <summary>
        /// Mirror of LogPreCommandItemToExecute for a post-execution command, with the same
        /// parameter format.
        /// </summary>
        public void LogPosCommandItemToExecute(ExecuteCommandVO prePosExecuteCommand, Dictionary<string, ParameterDBVO> commandParameters)
        {
            if (LogFactory != null)
            {
                LogFactory.Debug("Será executado o comando de pós-execução com nome: '{0}', e comando SQL: '{1}'",
                    prePosExecuteCommand.Name, prePosExecuteCommand.CommandText);

                string paramsList = string.Empty;
                foreach (KeyValuePair<string, ParameterDBVO> parameter in commandParameters)
                {
                    string paramMessage = string.Format(string.IsNullOrEmpty(paramsList) ? "['{0}' : '{1}' = '{2}']" : "; ['{0}' : '{1}' = '{2}']", parameter.Key, parameter.Value.ParamType, parameter.Value.Value ?? string.Empty);
                    paramsList += paramMessage;
                }

                LogFactory.Debug("Lista de Parâmetros a ser executada com o comando de pós-execução de nome: '{0}', Parâmetros: '{1}'",
                    prePosExecuteCommand.Name, paramsList);
            }
        }

        /// <summary>
        /// Two-argument overload that logs success or numbered failures like the one above, but
        /// never logs a transformed document. Its failure list is labelled 'Falhas' instead of
        /// 'Erros'.
        /// </summary>
        public void LogAfterTransformationMapper(MapperVO currentMapper, ICollection<TransformationResultMessageVO> transformationResultMessages)
        {
            if (LogFactory != null)
            {
                if (transformationResultMessages.Count == 0)
                {
                    LogFactory.Info("Execução do Mapeamento com guid: '{0}' e nome: '{1}', foi realizado com sucesso",
                        currentMapper.MapperGuid, currentMapper.Name);

                    return;
                }

                StringBuilder transformationErrors = PopulateTransformationErrors(transformationResultMessages);

                LogFactory.Info("Não foi possivel realizar o Mapeamento com guid: '{0}' e nome: '{1}', foram encontrados problemas durante a conversão. Falhas: '{2}'",
                        currentMapper.MapperGuid, currentMapper.Name, transformationErrors.ToString());
            }
        }

        /// <summary>
        /// isPreExecutionValidation picks the wording. True says the pre-execution command failed
        /// but processing continues; false says the validation query failed and the command will
        /// not run. In both branches Info carries name, guid and exception message, while the SQL
        /// text appears only in the Debug entry.
        /// </summary>
        public void LogErrorExecuteQueryValidationSmartDbInput(string command, string elementName, string elementGuid, bool isPreExecutionValidation, System.Exception exception)
        {
            if (LogFactory != null)
            {
                if (isPreExecutionValidation)
                {
                    LogFactory.Info("Não foi possível executar o comando de pré-execução com nome: '{0}' e guid: '{1}', mas o fluxo de processamento continuará normalmente. Mensagem: '{2}'",
                        elementName, elementGuid, exception.Message);

                    LogFactory.Debug("Não foi possível executar o comando: '{0}', do comando de pré-execução com nome: '{1}' e guid: '{2}', mas o fluxo de processamento continuará normalmente. Mensagem: '{3}'",
                        command, elementName, elementGuid, exception.Message);

                    return;
                }

                LogFactory.Info("Não foi possível executar a query de validação de execução, do comando com nome: '{0}' e guid: '{1}', o comando não será executado. Mensagem: '{2}'",
                    elementName, elementGuid, exception.Message);

                LogFactory.Debug("Não foi possível executar o Sql: '{0}', da query de validação de execução, do comando com nome: '{1}' e guid: '{2}', o comando não será executado. Mensagem: '{3}'",
                    command, elementName, elementGuid, exception.Message);
            }
        }

        /// <summary>
        /// Debug level, unlike LogDontHaveParametersSmartDbInput, which logs the same text at Info.
        /// </summary>
        public void LogNotPossibleToLoadParametersSmartDbInput()
        {
            LogFactory?.Debug("Não foi possível carregar os parametros, o comando não será executado");
        }

        /// <summary>
        /// Logged at Debug when no way of loading parameters is configured.
        /// </summary>
        public void LogNotInformedWayToLoadParametersSmartDbInput()
        {
            LogFactory?.Debug("Não foi configurada nenhuma forma de carregamento de paramêtros, o comando não será executado");
        }

        /// <summary>
        /// Info receives the message, Error receives it again, and a further Error entry carries
        /// the StackTrace. All three include the SQL text and command name.
        /// </summary>
        public void LogErrorExecuteQuerySmartDbInput(CommandItemElementVO commandItemElement, System.Exception exception)
        {
            if (LogFactory != null)
            {
                LogFactory.Info("Ocorreu uma falha ao executar a query: '{0}', do comando com nome: '{1}'. Mensagem: '{2}'",
                    commandItemElement.SqlCommand, commandItemElement.Name, exception.Message);

                LogFactory.Error("Ocorreu uma falha ao executar a query: '{0}', do comando com nome: '{1}'. Mensagem: '{2}'",
                    commandItemElement.SqlCommand, commandItemElement.Name, exception.Message);

                LogFactory.Error("Ocorreu uma falha ao executar a query: '{0}', do comando com nome: '{1}'. StackTrace: '{2}'",
                    commandItemElement.SqlCommand, commandItemElement.Name, exception.StackTrace);
            }
        }

        /// <summary>
        /// Sends the same text to Info and Error, identified by the layout guid and name.
        /// </summary>
        public void LogRollBackSmartDbInput(SmartDbInputLayoutVO smartDbInputLayout)
        {
            if (LogFactory != null)
            {
                LogFactory.Info("O processamento do 'Banco de Dados - Entrada' com guid: '{0}' e nome: '{1}' foi interrompido através de funções, caso possua controle de transação será dado roolback nas alterações",
                        smartDbInputLayout.LayoutGuid, smartDbInputLayout.Name);
                LogFactory.Error("O processamento do 'Banco de Dados - Entrada' com guid: '{0}' e nome: '{1}' foi interrompido através de funções, caso possua controle de transação será dado roolback nas alterações",
                        smartDbInputLayout.LayoutGuid, smartDbInputLayout.Name);
            }
        }

        /// <summary>
        /// Exception Message goes to Debug and Info, and StackTrace to Error, all with the layout
        /// guid and name.
        /// </summary>
        public void LogErrorInProcessSmartDbInput(SmartDbInputLayoutVO smartDbInputLayout, System.Exception exception)
        {
            if (LogFactory != null)
            {
                LogFactory.Debug("Ocorreu uma falha durante o processamento do 'Banco de Dados - Entrada' com guid: '{0}' e nome: '{1}', caso possua controle de transação será dado roolback nas alterações. Mensagem: '{2}'",
                    smartDbInputLayout.LayoutGuid, smartDbInputLayout.Name, exception.Message);

                LogFactory.Info("Ocorreu uma falha durante o processamento do 'Banco de Dados - Entrada' com guid: '{0}' e nome: '{1}', caso possua controle de transação será dado roolback nas alterações. Mensagem: '{2}'",
                    smartDbInputLayout.LayoutGuid, smartDbInputLayout.Name, exception.Message);

                LogFactory.Error("Ocorreu uma falha durante o processamento do 'Banco de Dados - Entrada' com guid: '{0}' e nome: '{1}', caso possua controle de transação será dado roolback nas alterações. StackTrace: '{2}'",
                    smartDbInputLayout.LayoutGuid, smartDbInputLayout.Name, exception.StackTrace);
            }
        }

        /// <summary>
        /// The caller formats both texts. errorMessage goes to Debug and Info and stackTraceMessage
        /// to Error, following the level split of LogErrorInProcessSmartDbInput.
        /// </summary>
        public void LogErrorInProcessPrePosSmartDbInput(string errorMessage, string stackTraceMessage)
        {
            if (LogFactory != null)
            {
                LogFactory.Debug(errorMessage);

                LogFactory.Info(errorMessage);

                LogFactory.Error(stackTraceMessage);
            }
        }

        /// <summary>
        /// Logs ElementGuid and Name when a pre-execution command is stopped by a function call.
        /// </summary>
        public void LogInterruptPreSmartDbInput(ExecuteCommandVO prePosExecuteCommand)
        {
            LogFactory?.Info("Execução do comando de pré-execução com guid: '{0}' e nome: '{1}', interrompido através da chamada via função", prePosExecuteCommand.ElementGuid, prePosExecuteCommand.Name);
        }

        /// <summary>
        /// Post-execution counterpart of LogInterruptPreSmartDbInput.
        /// </summary>
        public void LogInterruptPosSmartDbInput(ExecuteCommandVO prePosExecuteCommand)
        {
            LogFactory?.Info("Execução do comando de pós-execução com guid: '{0}' e nome: '{1}', interrompido através da chamada via função", prePosExecuteCommand.ElementGuid, prePosExecuteCommand.Name);
        }

        public void LogSuccessInProcessSmartDbInput(SmartDbInputLayoutVO smartDbInputLayout)
        {
            LogFactory?.Info("Execução do 'Banco de Dados - Entrada' com guid: '{0}' e nome: '{1}' realizado com sucesso'",
                smartDbInputLayout.LayoutGuid, smartDbInputLayout.Name);
        }

        public void LogNotProcessSmartDbInput(SmartDbInputLayoutVO smartDbInputLayout)
        {
            LogFactory?.Info("Não foi possível realizar a execução do 'Banco de Dados - Entrada' com guid: '{0}' e nome: '{1}'",
                smartDbInputLayout.LayoutGuid, smartDbInputLayout.Name);
        }

        /// <summary>
        /// Info-level twin of LogNotPossibleToLoadParametersSmartDbInput, with identical text.
        /// </summary>
        public void LogDontHaveParametersSmartDbInput()
        {
            LogFactory?.Info("Não foi possível carregar os parametros, o comando não será executado");
        }

        /// <summary>
        /// Includes the parameter name at which rules stopped the command, together with its
        /// ElementGuid and Name.
        /// </summary>
        public void LogStopMappingSmartDbInput(CommandItemElementVO commandItemElement, string parameterName)
        {
            LogFactory?.Info("Execução do execução Comando com guid: '{0}' e nome: '{1}', foi interrompida através de Regras no parametro: '{2}'",
                commandItemElement.ElementGuid, commandItemElement.Name, parameterName);
        }

        /// <summary>
        /// Layout-level stop, as opposed to the command-level stop logged by
        /// LogStopMappingSmartDbInput.
        /// </summary>
        public void LogInterruptMappingSmartDbInput(SmartDbInputLayoutVO smartDbInputLayout)
        {
            LogFactory?.Info("Foi chamada a função para interrupção do mapeamento, para o layout com guid: '{0}' e nome: '{1}', caso possua controle de transação será realizado rollback nas alterações",
                smartDbInputLayout.LayoutGuid, smartDbInputLayout.Name);
        }

        /// <summary>
        /// Like the three-argument LogAfterTransformationMapper, but the success text says the
        /// result will be parsed with no condition attached. The full transformed document again
        /// goes only to Debug.
        /// </summary>
        public void LogSmartDbOutputAfterTransformation(MapperVO currentMapper, ICollection<TransformationResultMessageVO> transformationResultMessages, string transformedDocument)
        {
            if (LogFactory != null)
            {
                if (transformationResultMessages.Count == 0)
                {
                    LogFactory.Info("Execução do Mapeamento com guid: '{0}' e nome: '{1}', foi realizado com sucesso e o mesmo será parseado",
                        currentMapper.MapperGuid, currentMapper.Name);

                    LogFactory.Debug("Resultado da conversão do Mapeamento com guid: '{0}' e nome: '{1}'. Documento transformado: {2}",
                        currentMapper.MapperGuid, currentMapper.Name, transformedDocument);

                    return;
                }

                StringBuilder transformationErrors = PopulateTransformationErrors(transformationResultMessages);

                LogFactory.Info("Não foi possivel realizar o Mapeamento com guid: '{0}' e nome: '{1}', foram encontrados problemas durante a conversão. Erros: '{2}'",
                        currentMapper.MapperGuid, currentMapper.Name, transformationErrors.ToString());
            }
        }

        /// <summary>
        /// The Info entry names the command without its SQL; the Debug entry adds CommandText.
        /// </summary>
        public void LogErrorExecuteQuerySmartDbOutput(QueryElementVO currentQueryElement, System.Exception exception)
        {
            if (LogFactory != null)
            {
                LogFactory.Info("Ocorreu uma falha ao executar o comando com nome: '{0}'. Mensagem: '{1}'",
                    currentQueryElement.Name, exception.Message);

                LogFactory.Debug("Ocorreu uma falha ao executar a query: '{0}', do comando com nome: '{1}'. Mensagem: '{2}'",
                    currentQueryElement.CommandText, currentQueryElement.Name, exception.Message);
            }
        }

        public void LogSmartDbDataBaseConnected(MapperVO currentMapper)
        {
            LogFactory?.Info("A conexão ao banco de dados do Mapeamento com guid: '{0}' e nome: '{1}', foi realizada com sucesso",
                    currentMapper.MapperGuid, currentMapper.Name);
        }

        /// <summary>
        /// The connection string goes through HidePassword once, and that result is used for both
        /// the Info and the Error entry.
        /// </summary>
        public void LogSmartDbDataBaseNotConnected(MapperVO currentMapper, string connectionString)
        {
            if (LogFactory != null)
            {
                // If the string cannot be parsed, HidePassword returns an empty string, so the
                // entries then show '' in place of the raw text.
                string safeConnectionString = HidePassword(connectionString);

                LogFactory.Info("String de conexão: '{0}' inválida ou banco de dados indisponível, não foi possível conectar ao banco de dados, para o Mapeamento com guid: '{1}' e nome: '{2}'",
                        safeConnectionString, currentMapper.MapperGuid, currentMapper.Name);

                LogFactory.Error("String de conexão: '{0}' inválida ou banco de dados indisponível, não foi possível conectar ao banco de dados, para o Mapeamento com guid: '{1}' e nome: '{2}'",
                        safeConnectionString, currentMapper.MapperGuid, currentMapper.Name);
            }
        }

        public void LogSmartDbOutputInvalidInputLayout(MapperVO currentMapper)
        {
            LogFactory?.Info("Mapeamento com guid: '{0}' e nome: '{1}' é Inválido, é necessário o Layout de Entrada ser do tipo 'Banco de Dados - Saída'",
                    currentMapper.MapperGuid, currentMapper.Name);
        }

        /// <summary>
        /// Debug only: an empty query result is recorded as information, not as a failure.
        /// </summary>
        public void LogSmartDbOutputNotResultsInSelect(QueryElementVO queryElement)
        {
            LogFactory?.Debug("A Query com nome: '{0}' e identificador: '{1}' não retornou informações", queryElement.Name, queryElement.ElementGuid);
        }

        /// <summary>
        /// Returns early when there is no factory, since the branches below call LogFactory
        /// directly. True logs at Debug that the validation passed; false logs at Info that the
        /// component's processing ends.
        /// </summary>
        public void LogSmartDbOutputDataBasePreCommand(string identifier, string name, bool isToExecuteProcess)
        {
            if (LogFactory == null)
                return;

            if (isToExecuteProcess)
            {
                LogFactory.Debug("O comando de pré execução com guid: '{0}' e nome: '{1}', retornou sucesso no comando de validação e será executado'",
                       identifier, name);
                return;
            }

            LogFactory.Info("O comando de pré execução com guid: '{0}' e nome: '{1}', não retornou sucesso e o processamento do componente será finalizado",
                   identifier, name);
        }

        /// <summary>
        /// Three outcomes. withSucess true logs Debug only. False with an exception logs its
        /// Message at Info and its StackTrace at Error. False without an exception, the default,
        /// logs the same plain failure text at Info and Error. withSucess is checked first, so an
        /// exception passed with true is not logged.
        /// </summary>
        public void LogSmartDbOutputDataBasePosCommand(string identifier, string name, bool withSucess, System.Exception exception = null)
        {
            if (LogFactory == null)
                return;

            if (withSucess)
            {
                LogFactory.Debug("O comando de pós execução com guid: '{0}' e nome: '{1}', foi executado com sucesso'",
                       identifier, name);
                return;
            }

            if (exception != null)
            {
                LogFactory.Info("Não foi possível executar o comando de pós execução com guid: '{0}' e nome: '{1}'. Mensagem: '{2}'",
                    identifier, name, exception.Message);

                LogFactory.Error("Não foi possível executar o comando de pós execução com guid: '{0}' e nome: '{1}'. StackTrace: '{2}'",
                    identifier, name, exception.StackTrace);

                return;
            }

            LogFactory.Info("Não foi possível executar o comando de pós execução com guid: '{0}' e nome: '{1}'",
                identifier, name);
            LogFactory.Error("Não foi possível executar o comando de pós execução com guid: '{0}' e nome: '{1}'",
                identifier, name);
        }

        #region Private methods

        /// <summary>
        /// Numbers messages from 1 in enumeration order, one per line through AppendLine, so the
        /// result ends with a line break. Every caller in this class reaches it only with a
        /// non-empty collection. Example: 'A', 'B' produce '1 - A' and '2 - B' on two lines.
        /// </summary>
        private StringBuilder PopulateTransformationErrors(IEnumerable<TransformationResultMessageVO> transformationResultMessages)
        {
            StringBuilder transformationErrors = new StringBuilder();
            var index = 1;

            foreach (TransformationResultMessageVO transformationError in transformationResultMessages)
            {
                transformationErrors.AppendLine(index + " - " + transformationError.Message);
                index++;
            }

            return transformationErrors;
        }

        /// <summary>
        /// Returns null or empty input unchanged. Otherwise it parses the string into key/value
        /// pairs, overwrites any Password or Pwd value with asterisks, and returns the string
        /// rebuilt by the builder, whose formatting may differ from the input. Example:
        /// 'Server=db;Pwd=abc' comes back with the Pwd value as *****.
        /// </summary>
        private static string HidePassword(string connectionString)
        {
            if (string.IsNullOrEmpty(connectionString))
                return connectionString;

            try
            {
                DbConnectionStringBuilder builder = new DbConnectionStringBuilder { ConnectionString = connectionString };

                // DbConnectionStringBuilder keys are case-insensitive, so 'PWD' or 'password' also
                // match. The ContainsKey check keeps the indexer from adding a key the input never
                // had.
                foreach (string key in new[] { "Password", "Pwd" })
                {
                    if (builder.ContainsKey(key))
                        builder[key] = "*****";
                }

                return builder.ConnectionString;
            }
            catch (System.ArgumentException)
            {
                // Assigning a malformed string to ConnectionString throws ArgumentException. An
                // empty string is returned in that case, so the unparsed text, which may contain a
                // password, is not logged.
                return string.Empty;
            }
        }

        #endregion Private methods
    }
}
