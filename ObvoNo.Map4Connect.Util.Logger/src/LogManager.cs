/*
 * Turns events from the layout parser, the XPath mapper, the mapper and the loading of rule
 * functions into log entries. Each event has its own method, which builds a Portuguese message
 * from the layout's or mapper's guid and name and sends it to an injected LogFactory at Info,
 * Error or Debug level. Every public method first checks the factory and returns at once when it
 * is null, so a null factory turns all logging off. Methods that take transformation result
 * messages log a success text when the collection is empty. Otherwise they log a failure text
 * built by PopulateTransformationErrors, which numbers each message on its own line.
 */
using System.Collections.Generic;
using System.Text;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Others;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Parent;
using ObvoNo.Map4Connect.Logger.Service;
using System;

namespace ObvoNo.Map4Connect.Util.Logger
{
    /// <summary>
    /// Only formats text and picks a level; it keeps no state apart from the factory, so one
    /// instance can serve every flow listed below.
    /// </summary>
    public class LogManager
    {
        /// <summary>
        /// May be null; because of the guard at the top of each method, a null factory means no
        /// output and no exceptions from the logging arguments.
        /// </summary>
        private readonly LogFactory _logFactory;

        /// <summary>
        /// The factory is not validated here, so passing null is a valid way to build a logger that
        /// does nothing.
        /// </summary>
        public LogManager(LogFactory logFactory)
        {
            _logFactory = logFactory;
        }

        #region Parser

        /// <summary>
        /// Reads LayoutGuid and Name, so currentLayout must not be null once a factory exists; with
        /// a null factory the early return means a null layout never throws.
        /// </summary>
        public void LogLayoutNoTypeParser(LayoutVO currentLayout, string layoutTypeName)
        {
            if (_logFactory == null)
                return;

            _logFactory.Error("O Layout com guid: '{0}' e nome: '{1}', não é do tipo: '{2}' e não será processado",
             currentLayout.LayoutGuid, currentLayout.Name, layoutTypeName);
        }

        /// <summary>
        /// Only reports the numbers and does no comparison itself; for example, a 5000-character
        /// document against a limit of 4096 prints both values. The document must not be null,
        /// because its Length is read.
        /// </summary>
        public void LogLayoutDocumentExcededLimitOfCaracters(LayoutVO currentLayout, string layoutTypeName, string document)
        {
            if (_logFactory == null)
                return;

            _logFactory.Error("O documento possui: '{0}' caracters e é maior que: '{1}', configurado para o Layout '{2}' com guid: '{3}' e nome '{4}'",
                document.Length, currentLayout.LimitOfCaracters, layoutTypeName, currentLayout.LayoutGuid, currentLayout.Name);
        }

        /// <summary>
        /// Writes two entries: an Info entry with no content, then a Debug entry that carries the
        /// whole document text, so raw input is found only in the Debug call.
        /// </summary>
        public void LogInitializingParser(LayoutVO currentLayout, string layoutTypeName, string document)
        {
            if (_logFactory == null)
                return;

            _logFactory.Info("Iniciando execução de parser do Layout '{0}' com guid: '{1}' e nome: '{2}'",
                layoutTypeName, currentLayout.LayoutGuid, currentLayout.Name);
            _logFactory.Debug("Será parseado o Layout '{0}' com guid: '{1}' e nome: '{2}', com o seguinte documento: '{3}'",
                layoutTypeName, currentLayout.LayoutGuid, currentLayout.Name, document);
        }

        /// <summary>
        /// Used for XML layouts checked against an .xsd file; it takes the schema file name instead
        /// of a layout type name.
        /// </summary>
        public void LogSchemaXmlParser(LayoutVO currentLayout, string xmlSchemaFileName)
        {
            if (_logFactory == null)
                return;

            _logFactory.Info("Iniciando execução de parser do Layout Xml com guid: '{0}' e nome: '{1}', via validação de schema (.xsd): '{2}'",
                currentLayout.LayoutGuid, currentLayout.Name, xmlSchemaFileName);
        }

        /// <summary>
        /// Success counterpart of LogInitializingParser, with the same three identifying values.
        /// </summary>
        public void LogEndingParser(LayoutVO currentLayout, string layoutTypeName)
        {
            if (_logFactory == null)
                return;

            _logFactory.Info("Execução do parser para o Layout '{0}' com guid: '{1}' e nome: '{2}', concluida com sucesso",
                layoutTypeName, currentLayout.LayoutGuid, currentLayout.Name);
        }

        /// <summary>
        /// Identifies the layout by guid only; Name is not read.
        /// </summary>
        public void LogInvalidTextLayoutType(LayoutVO currentLayout)
        {
            if (_logFactory == null)
                return;

            _logFactory.Error("O tipo de layout especificado para o layout texto com guid: '{0}', é inválido",
                currentLayout.LayoutGuid);
        }

        /// <summary>
        /// The collection must not be null, since Count is read; an empty collection is the only
        /// case treated as success. Problems are logged at Info, not Error.
        /// </summary>
        public void LogResultParser(LayoutVO currentLayout, ICollection<TransformationResultMessageVO> transformationResultMessages, string layoutTypeName)
        {
            if (_logFactory == null)
                return;

            if (transformationResultMessages.Count == 0)
            {
                _logFactory.Info("O documento parseado para o Layout '{0}' com guid: '{1}' e nome: '{2}', foi realizado com sucesso",
                    layoutTypeName, currentLayout.LayoutGuid, currentLayout.Name);
            }
            else
            {
                // For messages "A" and "B" this yields "1 - A" and "2 - B" on separate lines,
                // inserted as placeholder {3}.
                var transformationErrors = PopulateTransformationErrors(transformationResultMessages);

                _logFactory.Info("O documento parseado para o Layout '{0}' com guid: '{1}' e nome: '{2}', encontrou alguns problemas de validação. Falhas: '{3}'",
                    layoutTypeName, currentLayout.LayoutGuid, currentLayout.Name, transformationErrors.ToString());
            }
        }

        /// <summary>
        /// Logged when the XML input is well formed and the parse goes ahead.
        /// </summary>
        public void LogValidDocumentContentParser(LayoutVO currentLayout)
        {
            if (_logFactory == null)
                return;

            _logFactory.Info("O documento de xml enviado para execução de parser do Layout Xml com guid: '{0}' e nome: '{1}' está bem formado e será realizado o Parser.",
                currentLayout.LayoutGuid, currentLayout.Name);
        }

        /// <summary>
        /// Logged at Info even though the document is invalid; it says the problem will be traced
        /// next.
        /// </summary>
        public void LogInvalidDocumentContentParser(LayoutVO currentLayout)
        {
            if (_logFactory == null)
                return;

            _logFactory.Info("O documento de xml enviado para execução de parser do Layout Xml com guid: '{0}' e nome: '{1}' é inválido, será rastreado qual seu problema",
                currentLayout.LayoutGuid, currentLayout.Name);
        }

        /// <summary>
        /// Splits the exception across two levels, with Message at Info and StackTrace at Debug.
        /// The exception must not be null.
        /// </summary>
        public void LogExceptionParser(LayoutVO currentLayout, string layoutTypeName, Exception exception)
        {
            if (_logFactory == null)
                return;

            _logFactory.Info("Ocorreu um erro durante a execução de parser do Layout '{0}' com guid: '{1}' e nome: '{2}'. Mensagem: '{3}'",
                layoutTypeName, currentLayout.LayoutGuid, currentLayout.Name, exception.Message);
            _logFactory.Debug("Ocorreu um erro durante a execução de parser do Layout '{0}' com guid: '{1}' e nome: '{2}'. StackTrace: '{3}'",
                layoutTypeName, currentLayout.LayoutGuid, currentLayout.Name,
                exception.StackTrace);
        }

        /// <summary>
        /// Takes no arguments, so the entry carries no layout guid or name.
        /// </summary>
        public void LogEmptyDocument()
        {
            if (_logFactory == null)
                return;

            _logFactory.Info("O documento enviado para processamento está vazio e não será processado");
        }
        #endregion

        #region XPathMapper

        /// <summary>
        /// Marks the start of an XPath mapping run for the given mapper.
        /// </summary>
        public void LogInitializingXPathMapper(MapperVO currentMapper)
        {
            if (_logFactory == null)
                return;

            _logFactory.Info("Iniciando execução do Mapeamento via XPath com guid: '{0}' e nome: '{1}'", currentMapper.MapperGuid, currentMapper.Name);
        }

        /// <summary>
        /// Same empty-means-success rule as LogResultParser, applied to the parse of the output
        /// layout after an XPath mapping.
        /// </summary>
        public void LogTargetParserResultXPathMapper(MapperVO currentMapper, ICollection<TransformationResultMessageVO> transformationResultMessages)
        {
            if (_logFactory == null)
                return;

            if (transformationResultMessages.Count == 0)
            {
                _logFactory.Info("Execução do parser do layout de saída referente ao documento transformado realizado com sucesso, " +
                                "do Mapeamento via XPath com guid: '{0}' e nome: '{1}'", currentMapper.MapperGuid, currentMapper.Name);
            }
            else
            {
                var transformationErrors = PopulateTransformationErrors(transformationResultMessages);

                _logFactory.Info("Não foi possivel realizar o parser do layout de saída referente ao documento transformado, " +
                                "do Mapeamento via XPath com guid: '{0}' e nome: '{1}', foram encontrados problemas durante a conversão. Erros: '{2}'",
                    currentMapper.MapperGuid, currentMapper.Name, transformationErrors.ToString());
            }
        }

        /// <summary>
        /// Logged at Error when an XPath mapper has no output layout.
        /// </summary>
        public void LogXPathMapperWithoutTargetLayout(MapperVO currentMapper)
        {
            if (_logFactory == null)
                return;

            _logFactory.Error("Mapeamento via XPath com guid: '{0}' e nome: '{1}' Inválido, é nescessário possuir um layout de saída",
                currentMapper.MapperGuid, currentMapper.Name);
        }

        /// <summary>
        /// Unlike the other exception methods, this one sends the stack trace to Error instead of
        /// Debug, while the message still goes to Info.
        /// </summary>
        public void LogExceptionXPathMapper(MapperVO currentMapper, Exception exception)
        {
            if (_logFactory == null)
                return;

            _logFactory.Info("Ocorreu um erro durante a execução do Mapeamento via XPath com guid: '{0}' e nome: '{1}'. Mensagem: '{2}'",
                    currentMapper.MapperGuid, currentMapper.Name, exception.Message);
            _logFactory.Error("Ocorreu um erro durante a execução do Mapeamento via XPath com guid: '{0}' e nome: '{1}'. StackTrace: '{2}'",
                    currentMapper.MapperGuid, currentMapper.Name,
                    exception.StackTrace);
        }

        /// <summary>
        /// Writes the same text twice, once at Info and once at Error, and includes no mapper
        /// details.
        /// </summary>
        public void LogInvalidDocument()
        {
            if (_logFactory == null)
                return;
            _logFactory.Info("O arquivo enviado para mapeamento não é um xml válido");
            _logFactory.Error("O arquivo enviado para mapeamento não é um xml válido");

        }

        #endregion

        #region Mapper

        /// <summary>
        /// Logged at Error when a mapper lacks either its input layout or its output layout.
        /// </summary>
        public void LogMapperWithoutBothLayouts(MapperVO currentMapper)
        {
            if (_logFactory == null)
                return;

            _logFactory.Error("Mapeamento com guid: '{0}' e nome: '{1}' inválido, é necessário possuir um layout de entrada e saída",
                currentMapper.MapperGuid, currentMapper.Name);
        }

        /// <summary>
        /// Marks the start of a regular, non-XPath mapping run.
        /// </summary>
        public void LogInitializingMapper(MapperVO currentMapper)
        {
            if (_logFactory == null)
                return;

            _logFactory.Info("Iniciando execução do Mapeamento com guid: '{0}' e nome: '{1}'", currentMapper.MapperGuid, currentMapper.Name);
        }

        /// <summary>
        /// On success it writes an Info entry plus a Debug entry holding the whole transformed
        /// document. On failure only the numbered errors are logged, and transformedDocument is not
        /// used.
        /// </summary>
        public void LogAfterTransformationMapper(MapperVO currentMapper, ICollection<TransformationResultMessageVO> transformationResultMessages, string transformedDocument)
        {
            if (_logFactory == null)
                return;

            if (transformationResultMessages.Count == 0)
            {
                _logFactory.Info("Execução do Mapeamento com guid: '{0}' e nome: '{1}', foi realizado com sucesso e o mesmo será parseado",
                    currentMapper.MapperGuid, currentMapper.Name);
                _logFactory.Debug("Resultado da conversão do Mapeamento com guid: '{0}' e nome: '{1}'. Documento transformado: {2}",
                    currentMapper.MapperGuid, currentMapper.Name, transformedDocument);
            }
            else
            {
                var transformationErrors = PopulateTransformationErrors(transformationResultMessages);

                _logFactory.Info("Não foi possivel realizar o Mapeamento com guid: '{0}' e nome: '{1}', foram encontrados problemas durante a conversão. Erros: '{2}'",
                    currentMapper.MapperGuid, currentMapper.Name, transformationErrors.ToString());
            }
        }

        /// <summary>
        /// Reports the result of parsing the transformed document against the output layout; an
        /// empty collection means success.
        /// </summary>
        public void LogLastParserResultMapper(MapperVO currentMapper, ICollection<TransformationResultMessageVO> transformationResultMessages)
        {
            if (_logFactory == null)
                return;

            if (transformationResultMessages.Count == 0)
            {
                _logFactory.Info("Execução do parser do layout de saída referente ao documento transformado realizado com sucesso, " +
                                "do Mapeamento com guid: '{0}' e nome: '{1}'", currentMapper.MapperGuid, currentMapper.Name);
            }
            else
            {
                var transformationErrors = PopulateTransformationErrors(transformationResultMessages);

                _logFactory.Info("Não foi possivel realizar o parser do layout de saída referente ao documento transformado, " +
                                "do Mapeamento com guid: '{0}' e nome: '{1}', foram encontrados problemas durante a conversão. Erros: '{2}'",
                    currentMapper.MapperGuid, currentMapper.Name, transformationErrors.ToString());
            }
        }

        /// <summary>
        /// Logged when the mapper is set up to skip parsing of the transformed document.
        /// </summary>
        public void LogNotConfiguredTargedParserMapper(MapperVO currentMapper)
        {
            if (_logFactory == null)
                return;

            _logFactory.Info("Está configurado para não executar o Parser no documento transformado, do Mapeamento com guid: '{0}' e nome: '{1}'", currentMapper.MapperGuid, currentMapper.Name);
        }

        /// <summary>
        /// Logged when the input document failed parsing, so the mapping will not run.
        /// </summary>
        public void LogNotPassInputParserMapper(MapperVO currentMapper)
        {
            if (_logFactory == null)
                return;

            _logFactory.Info("Devido ao documento de entrada não passar no parseamento de entrada o Mapeamento com guid: '{0}' e nome: '{1}', não será executado",
                currentMapper.MapperGuid, currentMapper.Name);
        }

        /// <summary>
        /// Success message that closes a regular mapping run.
        /// </summary>
        public void LogEndingMapper(MapperVO currentMapper)
        {
            if (_logFactory == null)
                return;

            _logFactory.Info("Execução do Mapeamento com guid: '{0}' e nome: '{1}', concluida com sucesso",
                currentMapper.MapperGuid, currentMapper.Name);
        }

        /// <summary>
        /// Same split as LogExceptionParser: Message at Info and StackTrace at Debug.
        /// </summary>
        public void LogExceptionMapper(MapperVO currentMapper, Exception exception)
        {
            if (_logFactory == null)
                return;

            _logFactory.Info("Ocorreu um erro durante a execução do Mapeamento com guid: '{0}' e nome: '{1}'. Mensagem: '{2}'",
                    currentMapper.MapperGuid, currentMapper.Name, exception.Message);
            _logFactory.Debug("Ocorreu um erro durante a execução do Mapeamento com guid: '{0}' e nome: '{1}'. StackTrace: '{2}'",
                    currentMapper.MapperGuid, currentMapper.Name,
                    exception.StackTrace);
        }

        #endregion

        #region Funcoes de Regras

        /// <summary>
        /// The rule-function methods below cover the start of loading, a missing functions
        /// directory, the end of native and directory loading, and failures. This class does not
        /// enforce any order between them.
        /// </summary>
        public void LogInitializingRule()
        {
            if (_logFactory == null)
                return;

            _logFactory.Info("Iniciando carregamento das funções das regras");
        }

        /// <summary>
        /// Receives the directory path that was looked for and includes it in the message.
        /// </summary>
        public void LogNotFoundRepositoryFunctionsRule(string directoryPath)
        {
            if (_logFactory == null)
                return;

            _logFactory.Info("Não foi encontrado o diretório: '{0}', as funções das regras não serão carregadas", directoryPath);
        }

        /// <summary>
        /// Reports that the native rule functions finished loading.
        /// </summary>
        public void LogNativeEndingRule()
        {
            if (_logFactory == null)
                return;

            _logFactory.Info("Carregamento das funções nativas das regras do Map4Connect, realizado com sucesso");
        }

        /// <summary>
        /// Reports that the functions from the rule-functions directory finished loading.
        /// </summary>
        public void LogRepositoryEndingRule()
        {
            if (_logFactory == null)
                return;

            _logFactory.Info("Carregamento das funções do diretório de funções das regras, realizado com sucesso");
        }

        /// <summary>
        /// Message at Info and StackTrace at Debug, like the parser and mapper exception methods.
        /// </summary>
        public void LogLoadExceptionRule(Exception exception)
        {
            if (_logFactory == null)
                return;

            _logFactory.Info("Ocorreu um erro durante o carregamento das funções das regras. Mensagem: '{0}'", exception.Message);
            _logFactory.Debug("Ocorreu um erro durante o carregamento das das funções das regras. StackTrace: '{0}'", exception.StackTrace);
        }
        #endregion

        #region Funcoes Genericas

        /// <summary>
        /// Returns the builder rather than a string, and every caller calls ToString. Each entry
        /// ends with a newline from AppendLine, so the text ends with one too. Callers call this
        /// only when Count is greater than 0, although empty input would simply give an empty
        /// builder.
        /// </summary>
        private StringBuilder PopulateTransformationErrors(IEnumerable<TransformationResultMessageVO> transformationResultMessages)
        {
            var transformationErrors = new StringBuilder();
            // Numbering is 1-based and follows the order in which the collection is enumerated.
            var mgsCounter = 1;
            foreach (var tr in transformationResultMessages)
            {
                // string.Concat turns the counter into text and treats a null Message as empty,
                // which gives, for example, "3 - " for the third entry.
                transformationErrors.AppendLine(string.Concat(mgsCounter, " - ", tr.Message));
                mgsCounter++;
            }
            return transformationErrors;
        }

        #endregion
    }
}
