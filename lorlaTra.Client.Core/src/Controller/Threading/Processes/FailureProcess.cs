/*
 * Runs the failure-recovery loop for one action manager on its own thread. Each pass stamps
 * LastExecution, then checks every transport action of the action manager that the shared
 * configuration marks InRecovering, resolving the component by class name and running it once.
 * Success clears InRecovering and writes an .err signal file reporting the restore; a failing
 * component stays in recovery and is retried on the next pass. The loop sleeps the action
 * manager's Timer between passes and ends once IsExecuting is cleared.
 */
using lorlaTra.Client.Core.Controller.Logger;
using lorlaTra.Client.Core.Util;
using lorlaTra.Client.Interface.Interfaces.Processes;
using lorlaTra.Client.Interface.Model.XmlConfiguration;
using lorlaTra.Client.ProcessInterface;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;

namespace lorlaTra.Client.Core.Controller.Threading.Processes
{
    public class FailureProcess : IActionManagerProcess
    {
        public DateTime LastExecution { get; set; }

        public List<IConnectorProcessInterface> _processInterfaces;

        /// <summary>
        /// volatile so the loop sees a Stop issued from another thread; the constructor sets it
        /// true, so Process runs until IsExecuting is set false.
        /// </summary>
        private volatile bool _isExecuting;
        public bool IsExecuting
        {
            get { return _isExecuting; }
            set { _isExecuting = value; }
        }

        /// <summary>
        /// Guards the LastExecution write in Process.
        /// </summary>
        public object _lock = new object();
        public FailureProcess()
        {
            _processInterfaces = new List<IConnectorProcessInterface>();
            IsExecuting = true;
        }

        /// <summary>
        /// Writes one semicolon-separated line: configuration Id, guid, local time as yyyy-MM-dd
        /// HH:mm:ss, 1, the numeric ProcessRestored code, a message naming the class, and an empty
        /// final field. The file gets a fresh Guid name with the .err extension in
        /// ConnectorApplicationManager.Instance.TransferDirectoryAgent. Failures are logged and not
        /// rethrown; the caller has already left recovery either way.
        /// </summary>
        public void WriteSignal(string guid, string transportConnectorDirectory, string classname)
        {
            LogHelper.Info("Iniciando escrita de arquivo de sinalização");

            try
            {
                StringBuilder signalMessageFormat = new StringBuilder();
                signalMessageFormat.Append(ConnectorApplicationManager.Instance.GetConfiguration().Id)
                    .Append(";")
                    .Append(guid)
                    .Append(";")
                    .Append(System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"))
                    .Append(";")
                    .Append("1")
                    .Append(";")
                    .Append(Convert.ToInt32(Interface.Model.Exceptions.ExceptionCodeEnum.ProcessRestored))
                    .Append(";")
                    .Append(String.Format("O processo do componente '{0}' voltou a executar com sucesso.", classname))
                    .Append(";")
                    .Append("");

                string signalFileFormat = Guid.NewGuid() + ".err";
                string sendTransportActionDirectory = ConnectorApplicationManager.Instance.TransferDirectoryAgent;

                File.WriteAllText(Path.Combine(sendTransportActionDirectory, signalFileFormat), signalMessageFormat.ToString());
                LogHelper.Info("Arquivo de sinalização movido para a pasta '{0}' com sucesso", Path.Combine(ConnectorApplicationManager.Instance.TransferDirectoryAgent, signalFileFormat));
            }
            catch (Exception ex)
            {
                LogHelper.Error("Falha ao escrever aquivo de sinalização. Erro reportado: {0}", ex.Message);
            }
        }

        public void Process(object data)
        {
            // data must be an object array whose first element is the ActionManager, as
            // ThreadManager supplies.
            ActionManager actionManager = (ActionManager)((object[])data)[0];

            // Replaces FailuresList on the ActionManager object that this thread shares with its
            // main process.
            actionManager.FailuresList = new List<Object>();
            while (IsExecuting)
            {
                lock (_lock)
                {
                    LastExecution = DateTime.Now;
                }
                foreach (Guid? transportActionId in actionManager.TransportActionIds)
                {
                    foreach (TransportAction transportAction in ConnectorApplicationManager.Instance.GetConfiguration().TransportActions)
                    {
                        // The configuration is fetched anew for each id, so recovery flags set
                        // elsewhere on its transport actions are picked up here.
                        if (transportActionId == transportAction.Id && transportAction.InRecovering)
                        {
                            string className = transportAction.ClassName;
                            try
                            {
                                IConnectorProcessInterface transportProcess = (IConnectorProcessInterface)ConnectorApplicationManager.Instance.GetObject("CONNECTORCONTEXT", className);

                                LogHelper.Info("Iniciando execução do componente '{0}, Guid {1}'", className, transportAction.Id);
                                transportProcess.Process(transportAction);
                                LogHelper.Info("Componente '{0}, Guid {1}' executado com sucesso", className, transportAction.Id);

                                LogHelper.Info("Componente '{0}, Guid {1}' sairá do modo de recuperação de falhas", className, transportAction.Id);
                                transportAction.InRecovering = false;

                                WriteSignal(transportActionId.ToString(), ConnectorApplicationManager.Instance.TransferDirectoryAgent, className);
                                // Stops scanning the configuration for this id after one
                                // successful run.
                                break;
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }
                // Timer is in milliseconds, as Thread.Sleep takes it; a Stop only takes effect
                // after this sleep ends.
                Thread.Sleep(actionManager.Timer);
            }
        }
    }
}
