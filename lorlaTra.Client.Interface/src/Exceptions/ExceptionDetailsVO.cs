using System;

namespace lorlaTra.Client.Interface.Model.Exceptions
{
    /// <summary>
    /// Error details that are passed along when a connector or transport agent fails. The three
    /// directory and guid fields are filled in by the connector.
    /// </summary>
    public class ExceptionDetailsVO
    {
        /// <summary>
        /// Tipo de exceção de conector.
        /// </summary>
        public ExceptionEnums Type { get; set; }

        /// <summary>
        /// Exceção original que foi capturada.
        /// </summary>
        public Exception Description { get; set; }

        /// <summary>
        /// Mensagem padrão de erro.
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// Código do erro.
        /// </summary>
        public int Code { get; set; }

        /// <summary>
        /// Pasta do transporte agent que foi capturada o erro.
        /// Obs: Esta pasta é atribuido pelo conector.
        /// </summary>
        public string TransportAgentDirectory;

        /// <summary>
        /// GUID do transport agent que foi capturado o erro.
        /// Obs: Esta pasta é atribuido pelo conector.
        /// </summary>
        public string Guid;

        /// <summary>
        /// GUID do Connector foi capturado o erro.
        /// Obs: Esta pasta é atribuido pelo conector.
        /// </summary>
        public string ConnectorGuid;

        /// <summary>
        /// Texto de uma parte do código onde foi gerada exceção.
        /// Esta mensagem deve ser de fácil entendimento para qualquer pessoa.
        /// </summary>
        public string Observation;
    }
}
