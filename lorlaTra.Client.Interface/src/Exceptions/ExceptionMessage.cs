/*
 * Holds Portuguese message templates for connector, file and component errors, filled through
 * composite formatting with the values their placeholders stand for.
 */
namespace lorlaTra.Client.Interface.Model.Exceptions
{
    public class ExceptionMessage
    {
        public const string ConfigurationNotFound = "O arquivo de configuração: '{0}' não foi encontrado.";
        public const string InvalidConfiguration = "O arquivo de configuração: '{0}' está inválido.";
        public const string DirectoryNotFound = "O diretório: '{0}' não foi encontrado.";
        public const string FileException = "Ocorreu um erro durante o processsamento de criação/alteração do arquivo '{0}'.";
        public const string FileUnavailable = "O arquivo '{0}' esta sendo usado por outro processo.";
        public const string ConnectorNotFoundException = "Não foi possivel encontrar o connector '{0}' na pasta do Agente.";
        /// <summary>
        /// Takes two arguments, the component name and then the message; string.Format given only
        /// one throws FormatException, as it does for ConnectorNotResponse below.
        /// </summary>
        public const string ComponentException = "Ocorreu um erro durante o processsamento do componente '{0}'. Mensagem: {1}.";
        public const string IsOk = "O processo do componente '{0}' voltou a executar com sucesso.";
        public const string ConnectorNotResponse = "O connector '{0}' estourou o tempo limite para escrita da sinalização que é de '{1}' segundos";
        public const string WebServiceCommunicationException= "Ocorreu um erro ao tentar buscar o xml de configuração ao WebService e tentar manipula-lo";
        /// <summary>
        /// Unlike the others, it has no placeholder: it is a literal XML fragment holding a
        /// response code element.
        /// </summary>
        public const string ResponseCode500 = @"<ResponseCode>500</ResponseCode>";
    }
}
