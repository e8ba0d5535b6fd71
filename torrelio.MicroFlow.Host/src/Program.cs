/*
 * Runs the MicroFlow message endpoint from the console until Ctrl+C, or, with the arguments send
 * owner kind file, queues one document through MicroFlowHost.Send and prints the returned
 * protocol. In run mode the base and components folders are resolved first, then the host is
 * started, waited on and stopped in that order.
 */
using System;
using System.Configuration;
using System.IO;
using System.Threading;

namespace torrelio.MicroFlow.Host
{
    /// <summary>
    /// torrelio.MicroFlow.Host.exe [pasta do MicroFlow]: a pasta tem Config/MicroFlowConfig.xml e
    /// os arquivos de passos dos workflows (padrao: a pasta acima do programa). Executa ate Ctrl+C.
    /// torrelio.MicroFlow.Host.exe send &lt;owner&gt; &lt;workflowKind&gt; &lt;arquivo&gt;: enfileira o documento
    /// como o Send do WebService.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length == 4 && args[0] == "send")
            {
                // Owner and kind are parsed with int.Parse before Send is called and outside the
                // try block, so a non-numeric argument ends the program with an exception.
                var protocol = MicroFlowHost.Send(int.Parse(args[1]), int.Parse(args[2]), File.ReadAllText(args[3])).GetAwaiter().GetResult();
                Console.WriteLine(protocol);
                return 0;
            }

            var appDirectory = AppDomain.CurrentDomain.BaseDirectory;
            // BaseDirectory ends with a separator, which is trimmed so GetDirectoryName returns
            // the parent: C:\mf\bin\ gives C:\mf.
            var baseDirectory = args.Length > 0 ? args[0] : Path.GetDirectoryName(appDirectory.TrimEnd(Path.DirectorySeparatorChar));
            var componentsDirectory = ConfigurationManager.AppSettings["ComponentsDirectory"];
            if (string.IsNullOrEmpty(componentsDirectory))
                componentsDirectory = appDirectory;

            try
            {
                var host = new MicroFlowHost(baseDirectory, componentsDirectory);
                host.Start().GetAwaiter().GetResult();
                Console.WriteLine("MicroFlow: endpoint {0} iniciado (Config: {1}; fila: {2}). Ctrl+C para parar.",
                    MicroFlowHost.EndpointName, Path.Combine(Path.GetFullPath(baseDirectory), "Config"), NServiceBus.MsmqTransport.StorageDirectory);

                var stop = new ManualResetEvent(false);
                // Setting Cancel keeps the process alive after Ctrl+C so that Stop below still
                // runs.
                Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
                stop.WaitOne();

                host.Stop().GetAwaiter().GetResult();
                Console.WriteLine("MicroFlow: endpoint parado.");
                return 0;
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("MicroFlow: {0}", ex);
                return 1;
            }
        }
    }
}
