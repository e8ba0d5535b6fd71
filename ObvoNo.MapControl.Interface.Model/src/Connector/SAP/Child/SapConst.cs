/*
 * Holds string constants for the SAP connector: two error-message format strings, the IDoc file
 * extension, two server names and a text for an already registered server configuration.
 */
namespace ObvoNo.MapControl.Interface.Model.Connector.SAP.Child
{
    public class SapConst
    {
        /// <summary>
        /// Both formats take two arguments: {0} for the exception and {1} for an error text or a
        /// stack trace.
        /// </summary>
        public const string MessageErrorException = @"Erro ao enviar dados para o SAP. Exception: ""{0}"". Erro: {1}";
        public const string StackTraceErrorException = @"Erro ao enviar dados para o SAP. Exception: ""{0}"". StackTrace: {1}";

        public const string ExtensionIDoc = ".idoc";
        public const string ServerNamePrdRegServer = "PRD_REG_SERVER";
        public const string ServerNamePrdRegDestination = "PRD_REG_DESTINATION";
        public const string ServerAlreadyRegistered = "server configuration already registered";
    }
}
