/*
 * Holds message templates for log tracing, where {0} is the file, {1} the destination and {2} the
 * error text, plus two plain key names.
 */
namespace lorlaTra.Client.Interface.Model.LogTrace
{
    public class LogTraceConst
    {
        public const string LogTraceStart = @"Iniciando processamento do arquivo ""{0}"" para o destino ""{1}""";
        public const string LogTraceEnd = @"Arquivo ""{0}"" enviado com sucesso para o destino ""{1}""";
        public const string LogTraceException = @"Ocorreu um erro ao enviar o documento ""{0}"" para o destino ""{1}"". Erro: ""{2}"""; 
        public const string LogTraceKeyNotFound = @"Não foi possível encontrar a chave para o arquivo ""{0}""";
        public const string LogTraceRegexNotMatch = @"Expressão regular não contempla não foi contemplada para o arquivo ""{0}""";
        /// <summary>
        /// These two hold plain property names and contain no placeholders.
        /// </summary>
        public const string KeyPropertyIdentifier = "Identifier";
        public const string KeyPropertyKind = "Kind";
    }
}
