/*
 * Reads the first argument, case-insensitively, as the mode and runs either the connector manager
 * or the agent until Ctrl+C, returning 0. Any other argument prints usage and returns 1. Both
 * modes share one ManualResetEvent, which the Ctrl+C handler sets. Agent mode passes an
 * AutoResetEvent to the configuration recovery before checking for the file. It then deserializes
 * the Agent, stores it in the manager, starts a background connector thread and waits on that
 * event or on stop.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using lorlaTra.Client.Core;
using lorlaTra.Client.Core.Controller;
using lorlaTra.Client.Core.Controller.Failures.Processes;
using lorlaTra.Client.Core.Util;
using lorlaTra.Client.Interface.Model.Exceptions;
using lorlaTra.Client.Interface.Model.XmlConfiguration;

namespace lorlaTra.Client.Host
{
    /// <summary>
    /// Console start of the lorlaTra client, run from a Bin folder:
    /// "connector" runs EDocsClientConnectorManager on ..\Conf\Config.xml until Ctrl+C;
    /// "agent" reads the agent's ..\Conf\Config.xml, creates its folders, deploys its connectors and asks
    /// the CrossTalk web service for configuration, until Ctrl+C.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            var mode = args.Length > 0 ? args[0].ToLowerInvariant() : string.Empty;
            var stop = new ManualResetEvent(false);
            // Setting e.Cancel keeps the process alive after Ctrl+C, so the chosen mode can shut
            // down and return; stop.Set wakes the waits below.
            Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };

            if (mode == "connector")
            {
                var manager = new EDocsClientConnectorManager();
                manager.Start();
                Console.WriteLine("Connector started. Ctrl+C stops it.");
                stop.WaitOne();
                manager.Stop();
                return 0;
            }

            if (mode == "agent")
            {
                var manager = AgentApplicationManager.Instance;
                // Two GetDirectoryName calls climb from the executable to its folder's parent, so
                // an exe in C:\App\Bin gives root C:\App.
                var root = Path.GetDirectoryName(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location));
                var configFile = Path.Combine(root, "Conf", "Config.xml");
                // The recovery waits for a missing Conf/Config.xml, then asks for the configuration.
                var configured = new AutoResetEvent(false);
                manager.GetObject<ConfigurationFileFailureProcess>().ProcessRecovery(configured, new ExceptionDetailsVO { Type = ExceptionEnums.ConfigurationFileNotFound }, ClassTypeEnum.Agent);
                if (!File.Exists(configFile))
                {
                    Console.WriteLine("Waiting for " + configFile + ". Ctrl+C stops it.");
                    // WaitAny returns the index of the signalled handle, so 1 means stop was set
                    // and the agent exits before reading any configuration.
                    if (WaitHandle.WaitAny(new WaitHandle[] { configured, stop }) == 1)
                        return 0;
                    // WaitAny consumed the AutoResetEvent's signal; setting it again makes the
                    // later WaitAny return 0 at once.
                    configured.Set();
                }
                var agent = SerializerHelper.XmlDeserialize<Agent>(File.ReadAllText(configFile));
                manager.SetConfiguration(agent);

                var connectors = new ConnectorsDirectoriesProcess();
                // The agent goes in an object array as the thread's start argument; IsBackground
                // lets the process end without joining the thread.
                new Thread(connectors.RetrieveProcessesOfConnectors) { IsBackground = true, Name = "TH_CON" }.Start(new object[] { agent });

                Console.WriteLine("Agent started. Ctrl+C stops it.");
                if (WaitHandle.WaitAny(new WaitHandle[] { configured, stop }) == 0)
                {
                    Console.WriteLine("Configuration request answered.");
                    stop.WaitOne();
                }
                // The connector thread is told to stop through IsExecuting but is not joined; as a
                // background thread it ends with the process.
                connectors.IsExecuting = false;
                return 0;
            }

            Console.Error.WriteLine("Usage: lorlaTra.Client.Host.exe connector|agent");
            return 1;
        }
    }
}
