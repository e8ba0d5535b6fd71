/*
 * Starts a send-only NServiceBus endpoint over MSMQ when the web application starts, keeps it in a
 * static field that the SOAP methods send through, and stops it when the application ends. Startup
 * first makes sure an App_Data folder exists under the site root and sets up logging, so every
 * later step can log. A failure while configuring or starting the endpoint is logged and rethrown,
 * which makes application start fail. Unhandled request errors are logged together with their
 * inner exception.
 */
using torrelio.MicroFlow.Logging;
using torrelio.MicroFlow.Core.Manager;
using NServiceBus;
using System;
using System.IO;
using System.Web;
namespace torrelio.MicroFlow.WebService
{
    public class Global : System.Web.HttpApplication
    {
        /// <summary>
        /// Service.Send uses this for every queued message. It stays null if Endpoint.Start threw,
        /// and Application_End checks for that before stopping.
        /// </summary>
        public static IEndpointInstance EndpointInstance;
        /// <summary>
        /// Assigned in Application_Start. Application_Error and Application_End rely on startup
        /// having got past the GetLog call.
        /// </summary>
        private static LogHelper _log;
        protected void Application_Start(object sender, EventArgs e)
        {
            if (!Directory.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "App_Data")))
                Directory.CreateDirectory(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "App_Data"));

            LogManager.RegisterLogWebService("ALL", null);
            _log = LogManager.GetLog("webservice");

            _log.Info("[Application_Start] - Iniciando o WebService MicroFlow");

            //Configuracao da fila do NSerivce Bus
            try
            {
                _log.Debug("[Application_Start] - Configurando NServiceBus endpoint: torrelio.microflow");
                // The endpoint name is also the routing destination set below, so the two strings
                // must change together.
                var endpointConfiguration = new EndpointConfiguration("torrelio.microflow");
                endpointConfiguration.EnableInstallers();
                _log.Debug("[Application_Start] - Installers habilitados");

                // In-memory persistence keeps nothing across application restarts.
                endpointConfiguration.UsePersistence<InMemoryPersistence>();
                _log.Debug("[Application_Start] - Persistência em memória configurada");

                endpointConfiguration.SendFailedMessagesTo("error");
                _log.Debug("[Application_Start] - Fila de mensagens com falha configurada: error");

                // NServiceBus raises a critical error only after 600 seconds of continuous
                // timeouts.
                endpointConfiguration.TimeToWaitBeforeTriggeringCriticalErrorOnTimeoutOutages(TimeSpan.FromSeconds(600));
                _log.Debug("[Application_Start] - Timeout para erro crítico configurado: 600 segundos");

                var licensePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "License.xml");
                endpointConfiguration.LicensePath(licensePath);
                _log.Debug("[Application_Start] - Caminho da licença configurado: {0}", licensePath);

                // TypeNameHandling.All writes .NET type names into the JSON, so the receiving side
                // needs the same types to deserialize. Reference loops are skipped rather than
                // causing an error.
                endpointConfiguration.UseSerialization<NServiceBus.NewtonsoftSerializer>().Settings(new Newtonsoft.Json.JsonSerializerSettings()
                {
                    ReferenceLoopHandling = Newtonsoft.Json.ReferenceLoopHandling.Ignore,
                    TypeNameHandling = Newtonsoft.Json.TypeNameHandling.All
                });
                _log.Debug("[Application_Start] - Serialização Newtonsoft configurada");


                var transportConfiguration = endpointConfiguration.UseTransport<MsmqTransport>();
                transportConfiguration.Transactions(TransportTransactionMode.SendsAtomicWithReceive);
                _log.Debug("[Application_Start] - Transporte MSMQ configurado | Modo de transação: SendsAtomicWithReceive");

                var routing = transportConfiguration.Routing();

                // Every message type declared in the assembly containing MicroFlowProcess is sent
                // to the torrelio.microflow queue, so call sites can send without naming a
                // destination.
                routing.RouteToEndpoint(typeof(Model.Database.MicroFlowProcess).Assembly, "torrelio.microflow");
                _log.Debug("[Application_Start] - Roteamento configurado | Assembly: {0} | Destino: torrelio.microflow", typeof(Model.Database.MicroFlowProcess).Assembly.GetName().Name);

                // Send-only means this endpoint never reads messages from a queue. It only sends.
                endpointConfiguration.SendOnly();
                _log.Debug("[Application_Start] - Endpoint configurado como SendOnly");

                _log.Info("[Application_Start] - Iniciando endpoint NServiceBus...");
                // Application_Start is synchronous, so it blocks on the async start. The static
                // field is assigned only after the endpoint has fully started.
                EndpointInstance = Endpoint.Start(endpointConfiguration).GetAwaiter().GetResult();
                _log.Info("[Application_Start] - Endpoint NServiceBus iniciado com sucesso");
                _log.Info("[Application_Start] - WebService MicroFlow iniciado e pronto para receber requisições");
            }
            catch (Exception ex)
            {
                _log.Error("[Application_Start] - Falha crítica ao iniciar o WebService: {0}", ex);
                // Rethrowing stops the application from running with a null EndpointInstance.
                throw;
            }
        }

        protected void Session_Start(object sender, EventArgs e)
        {

        }

        protected void Application_BeginRequest(object sender, EventArgs e)
        {

        }

        protected void Application_AuthenticateRequest(object sender, EventArgs e)
        {

        }

        protected void Application_Error(object sender, EventArgs e)
        {
            // Returns the exception that ended the current request, or null when there is none.
            Exception objException = Server.GetLastError();

            if (objException != null)
            {
                _log.Error("[Application_Error] - Erro não tratado na aplicação: {0}", objException);

                Exception inner = objException.InnerException;
                if (inner != null)
                    _log.Error("[Application_Error] - InnerException: {0}", inner);
            }
        }

        protected void Session_End(object sender, EventArgs e)
        {

        }

        protected void Application_End(object sender, EventArgs e)
        {
            _log.Info("[Application_End] - Encerrando o WebService MicroFlow");
            try
            {
                if (EndpointInstance != null)
                {
                    _log.Debug("[Application_End] - Encerrando endpoint NServiceBus...");
                    // Blocks until the endpoint stops. Any exception is logged and swallowed, so
                    // the final shutdown log line is still written.
                    EndpointInstance.Stop().GetAwaiter().GetResult();
                    _log.Info("[Application_End] - Endpoint NServiceBus encerrado com sucesso");
                }
            }
            catch (Exception ex)
            {
                _log.Error("[Application_End] - Erro ao encerrar o endpoint NServiceBus: {0}", ex);
            }
            _log.Info("[Application_End] - WebService MicroFlow encerrado");
        }
    }
}
