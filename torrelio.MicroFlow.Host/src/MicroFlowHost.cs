/*
 * Hosts the MicroFlow engine on a single NServiceBus endpoint over MSMQ. The constructor fixes the
 * Config and Log folders, reads connection and log settings from app settings and builds the
 * WorkFlowRunner, which loads the component types. Start must follow: it reads MicroFlowConfig.xml
 * into ApplicationManager.Config, registers one log per owner, starts the endpoint and ties every
 * owner to it. A restart request from ApplicationManager runs Stop then Start off the caller's
 * thread. The static Send opens a separate send-only endpoint with the same settings to enqueue
 * one input document.
 */
using System;
using System.Configuration;
using System.IO;
using System.Threading.Tasks;
using NServiceBus;
using torrelio.MicroFlow.Core.Manager;
using torrelio.MicroFlow.Logging;
using torrelio.MicroFlow.Model.Config;
using torrelio.MicroFlow.Model.Database;
using torrelio.MicroFlow.Util;

namespace torrelio.MicroFlow.Host
{
    /// <summary>
    /// Motor do MicroFlow: carrega Config/MicroFlowConfig.xml, prepara o ApplicationManager e
    /// mantem o endpoint torrelio.microflow, cujos handlers executam os workflows dos owners.
    /// </summary>
    public class MicroFlowHost
    {
        /// <summary>
        /// The same name serves as the endpoint's own queue and as the routing target in
        /// CreateConfiguration, so sent messages come back to this endpoint.
        /// </summary>
        public const string EndpointName = "torrelio.microflow";
        public const string LogName = "microflow";
        /// <summary>
        /// Carries the retry counter between steps: Dispatch writes it only when above zero and
        /// MicroFlowProcessHandler reads a missing header as 0.
        /// </summary>
        public const string AttemptsHeader = "MicroFlow.Attempts";

        /// <summary>
        /// Set by the constructor, so the last host built is the one the handlers use.
        /// </summary>
        public static MicroFlowHost Current { get; private set; }

        private readonly string _logDirectory;
        private readonly string _logLevel;
        private IEndpointInstance _endpoint;

        public WorkFlowRunner Runner { get; private set; }

        /// <summary>
        /// baseDirectory holds Config/ (MicroFlowConfig.xml and the workflows' step files) and Log/.
        /// </summary>
        public MicroFlowHost(string baseDirectory, string componentsDirectory)
        {
            // Start, the runner and ConfigParametersHelper all read from this folder, so it must
            // be set before any of them runs.
            FileHelper.ConfigDirectory = Path.Combine(Path.GetFullPath(baseDirectory), "Config");
            _logDirectory = Path.Combine(Path.GetFullPath(baseDirectory), "Log");
            // Without a LogLevel setting every level is logged.
            _logLevel = ConfigurationManager.AppSettings["LogLevel"] ?? "ALL";
            LogManager.RegisterLog(LogName, _logLevel, _logDirectory);

            ApplicationManager.ConnectionString = ConfigurationManager.AppSettings["ConnectionString"];
            ApplicationManager.DatabaseType = ConfigurationManager.AppSettings["DatabaseType"];
            CustomManager.CustomAssembliesDirectory = componentsDirectory;
            // Component assemblies are scanned once, here; a DLL added later is not seen until a
            // new host is built.
            Runner = new WorkFlowRunner(componentsDirectory);
            Current = this;
        }

        public async Task Start()
        {
            // Throws when the file is missing or unreadable, and then the endpoint is not started.
            ApplicationManager.Config = XmlHelper.XmlDeserialize<MicroFlowConfig>(FileHelper.ReadFile(Path.Combine(FileHelper.ConfigDirectory, "MicroFlowConfig.xml")));
            foreach (var owner in ApplicationManager.Config.Owners)
                LogManager.RegisterLog(owner.Name, _logLevel, _logDirectory);

            // Owners are tied to the endpoint only after it has started, because they receive the
            // running instance.
            _endpoint = await Endpoint.Start(CreateConfiguration()).ConfigureAwait(false);
            foreach (var owner in ApplicationManager.Config.Owners)
                ApplicationManager.RegisterOwnerEndpoint(owner.Id, _endpoint);
            // Removing before adding keeps a single subscription when Start runs again during a
            // restart.
            ApplicationManager.EndpointsRestartRequested -= OnRestartRequested;
            ApplicationManager.EndpointsRestartRequested += OnRestartRequested;

            LogManager.GetLog(LogName).Info("Endpoint {0} iniciado; owners: {1}; componentes: {2}", EndpointName,
                ApplicationManager.Config.Owners.Count, string.Join(", ", Runner.ComponentNames));
        }

        public async Task Stop()
        {
            ApplicationManager.EndpointsRestartRequested -= OnRestartRequested;
            if (_endpoint != null)
                await _endpoint.Stop().ConfigureAwait(false);
            // Cleared so that Session returns null while the endpoint is down.
            _endpoint = null;
        }

        public IMessageSession Session
        {
            get { return _endpoint; }
        }

        /// <summary>
        /// RESTARTENDPOINTSTHREADS: the endpoint stops (after the running handler ends), the
        /// configuration is read again (EDITMICROFLOWCONFIG writes it) and the endpoint restarts.
        /// </summary>
        private void OnRestartRequested(object sender, EventArgs e)
        {
            // Runs on the thread pool, so the code that raised the event returns at once instead
            // of waiting for Stop, which waits for the running handlers.
            Task.Run(async () =>
            {
                try
                {
                    await Stop().ConfigureAwait(false);
                    await Start().ConfigureAwait(false);
                }
                catch (Exception ex)
                {
                    // Nothing awaits this task, so a failure is only logged; if Start fails here,
                    // the endpoint stays stopped.
                    LogManager.GetLog(LogName).Error("Falha ao reiniciar o endpoint: {0}", ex);
                }
            });
        }

        /// <summary>
        /// Enfileira o documento para o workflow do owner, como o Send do WebService; devolve o protocolo.
        /// </summary>
        public static async Task<Guid> Send(int owner, int workFlowKind, string document)
        {
            // Uses its own short-lived endpoint, so a document can be enqueued from a process
            // where no host is running; each call starts and stops one.
            var configuration = CreateConfiguration();
            configuration.SendOnly();
            var endpoint = await Endpoint.Start(configuration).ConfigureAwait(false);
            // The new Guid is the protocol that follows the document through every step and the
            // logs.
            var message = new MicroFlowInputProcess { Protocol = Guid.NewGuid(), InsertDate = DateTime.Now, Owner = owner, WorkFlowKind = workFlowKind, Document = document };
            await endpoint.Send(message).ConfigureAwait(false);
            await endpoint.Stop().ConfigureAwait(false);
            return message.Protocol;
        }

        private static EndpointConfiguration CreateConfiguration()
        {
            var configuration = new EndpointConfiguration(EndpointName);
            // Lets NServiceBus create the queues at startup.
            configuration.EnableInstallers();
            configuration.UsePersistence<InMemoryPersistence>();
            configuration.SendFailedMessagesTo("error");
            // TypeNameHandling.All writes .NET type names into the JSON, so derived types in the
            // messages come back as the same types when read.
            configuration.UseSerialization<NewtonsoftSerializer>().Settings(new Newtonsoft.Json.JsonSerializerSettings
            {
                ReferenceLoopHandling = Newtonsoft.Json.ReferenceLoopHandling.Ignore,
                TypeNameHandling = Newtonsoft.Json.TypeNameHandling.All
            });

            var transport = configuration.UseTransport<MsmqTransport>();
            // Sends made in a handler are committed together with the receive, so a handler that
            // throws sends none of its next steps.
            transport.Transactions(TransportTransactionMode.SendsAtomicWithReceive);
            // Every message type in the assembly that holds MicroFlowProcess is routed to this
            // same endpoint.
            transport.Routing().RouteToEndpoint(typeof(MicroFlowProcess).Assembly, EndpointName);
            return configuration;
        }
    }
}
