using System;
using System.Collections.Generic;
using NServiceBus;
using torrelio.MicroFlow.Model.Config;

namespace torrelio.MicroFlow.Core.Manager
{
    /// <summary>
    /// Estado do MicroFlow em execucao: a configuracao carregada, a conexao do banco do core e os
    /// endpoints (filas) dos owners. O programa que hospeda o MicroFlow preenche este estado.
    /// </summary>
    public static class ApplicationManager
    {
        private static readonly Dictionary<int, IMessageSession> _ownerEndpoints = new Dictionary<int, IMessageSession>();

        public static MicroFlowConfig Config { get; set; }

        /// <summary>
        /// Conexao do banco do core (tabelas de controle dos lotes).
        /// </summary>
        public static string ConnectionString { get; set; }

        /// <summary>
        /// Tipo do banco do core: "SQLSERVER" ou "ORACLE".
        /// </summary>
        public static string DatabaseType { get; set; }

        /// <summary>
        /// Disparado por RestartEndpointsThreads; quem hospeda os endpoints os reinicia.
        /// </summary>
        public static event EventHandler EndpointsRestartRequested;

        public static string GetConnectionString()
        {
            return ConnectionString;
        }

        public static void RegisterOwnerEndpoint(int ownerId, IMessageSession endpoint)
        {
            lock (_ownerEndpoints)
                _ownerEndpoints[ownerId] = endpoint;
        }

        /// <summary>
        /// Endpoint pelo qual se enviam mensagens ao workflow do owner.
        /// </summary>
        public static IMessageSession GetOwnerEndpoint(Owner owner)
        {
            lock (_ownerEndpoints)
            {
                IMessageSession endpoint;
                if (!_ownerEndpoints.TryGetValue(owner.Id, out endpoint))
                    throw new InvalidOperationException(string.Format("Endpoint do owner {0} nao iniciado.", owner.Id));
                return endpoint;
            }
        }

        public static void RestartEndpointsThreads()
        {
            var handler = EndpointsRestartRequested;
            if (handler == null)
                throw new InvalidOperationException("Nenhum endpoint registrado para reiniciar.");
            handler(null, EventArgs.Empty);
        }
    }
}
