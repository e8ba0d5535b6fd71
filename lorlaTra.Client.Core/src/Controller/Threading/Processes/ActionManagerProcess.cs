/*
 * Runs the main loop for one ActionManager on its own thread, calling the component of each listed
 * transport action in turn and marking any that throw an application exception for recovery. Every
 * pass stamps LastExecution and reads the transport actions from the shared configuration again.
 * The InRecovering flag on each TransportAction is the state shared with FailureProcess: this loop
 * runs only the actions without it, and FailureProcess runs only those with it. WriteSignal
 * reports each failure as a one-line .err file in the agent transfer directory. Setting
 * IsExecuting to false ends the loop after its current pass and sleep.
 */
using lorlaTra.Client.Core.Controller.Logger;
using lorlaTra.Client.Core.Util;
using lorlaTra.Client.Interface.Exceptions;
using lorlaTra.Client.Interface.Interfaces;
using lorlaTra.Client.Interface.Interfaces.Processes;
using lorlaTra.Client.Interface.Model.Exceptions;
using lorlaTra.Client.Interface.Model.Output;
using lorlaTra.Client.Interface.Model.XmlConfiguration;
using lorlaTra.Client.ProcessInterface;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using System.Xml.Serialization;

namespace lorlaTra.Client.Core.Controller.Threading.Processes
{
    /// <summary>
    /// The main loop for one ActionManager. It runs each listed transport action that is not in
    /// recovery, in the order of the Ids. A failure hands that action to FailureProcess by setting
    /// InRecovering.
    /// </summary>
    public class ActionManagerProcess : IActionManagerProcess
    {
        /// <summary>
        /// Set at the start of every pass, including the 10-second schedule waits, so it shows how
        /// long ago the loop last woke.
        /// </summary>
        public DateTime LastExecution { get; set; }

        public List<IConnectorProcessInterface> _processInterfaces;

        /// <summary>
        /// This is volatile so that a Stop from another thread is seen by the while test without
        /// taking a lock.
        /// </summary>
        private volatile bool _isExecuting;
        public bool IsExecuting
        {
            get { return _isExecuting; }
            set { _isExecuting = value; }
        }

        /// <summary>
        /// Guards the writes to LastExecution. It is public, so readers can take the same lock.
        /// </summary>
        public object _lock = new object();
        public ActionManagerProcess()
        {
            _processInterfaces = new List<IConnectorProcessInterface>();
            // A new instance is ready to run, and the loop in Process continues until something
            // sets this to false.
            IsExecuting = true;
        }

        /// <summary>
        /// Writes a failure .err file with status 0. Configuration-file and configuration-directory
        /// errors are never signalled here. The Description is appended with no separator after the
        /// trailing ";" and with newlines removed, so the file stays one line.
        /// </summary>
        public void WriteSignal(ExceptionDetailsVO exceptionDetails)
        {
            LogHelper.Info("Iniciando escrita de arquivo de sinalização");

            try
            {
                if (exceptionDetails.Type != ExceptionEnums.ConfigurationFileNotFound &&
                    exceptionDetails.Type != ExceptionEnums.ConfigurationDirectoryNotExists)
                {
                    StringBuilder signalMessageFormat = new StringBuilder();
                    // For configuration Id C, failure Guid G, Code 12 and Message M, the line is
                    // C;G;<local time>;0;12;M; and then the Description, if there is one.
                    signalMessageFormat.Append(ConnectorApplicationManager.Instance.GetConfiguration().Id)
                        .Append(";")
                        .Append(exceptionDetails.Guid)
                        .Append(";")
                        .Append(System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"))
                        .Append(";")
                        .Append("0")
                        .Append(";")
                        .Append(exceptionDetails.Code)
                        .Append(";")
                        .Append(exceptionDetails.Message)
                        .Append(";")
                        .Append("");

                    if (exceptionDetails.Description != null)
                        signalMessageFormat.Append(exceptionDetails.Description.ToString().Replace(Environment.NewLine, ""));

                    // A new Guid for each file keeps signals from overwriting each other in the
                    // transfer directory.
                    string signalFileFormat = Guid.NewGuid() + ".err";
                    string sendTransportActionDirectory = ConnectorApplicationManager.Instance.TransferDirectoryAgent;

                    // If the directory is missing or cannot be written, the catch below only logs
                    // the error, so a failed signal never stops the main loop.
                    File.WriteAllText(Path.Combine(sendTransportActionDirectory, signalFileFormat), signalMessageFormat.ToString());
                    LogHelper.Info("Arquivo de sinalização movido para a pasta '{0}' com sucesso", Path.Combine(ConnectorApplicationManager.Instance.TransferDirectoryAgent, signalFileFormat));
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("Falha ao escrever aquivo de sinalização. Erro reportado: {0}", ex.Message);
            }
        }

        public void Process(object data)
        {
            // data must be an object array whose first element is the ActionManager. Any other
            // shape throws here, outside any catch.
            ActionManager actionManager = (ActionManager)((object[])data)[0];

            LogHelper.Info("Iniciando processamento do ActionManager: {0}", actionManager.Name);

            // This resets a list on the ActionManager, which FailureProcess also resets from its
            // own thread.
            actionManager.FailuresList = new List<Object>();
            while (IsExecuting)
            {
                lock (_lock)
                {
                    // The stamp comes before the schedule check, so waiting for the schedule still
                    // counts as a live pass.
                    LastExecution = DateTime.Now;
                }

                //Utilizado para verificar o horario para executair.
                if (actionManager.Schedule != null)
                {
                    LogHelper.Debug("A 'ActionManager' '{0}' possui configuração de agendamento de execução", actionManager.Name);
                    // When the schedule says not yet, the pass skips every transport action and
                    // waits 10 seconds instead of Timer.
                    if (!actionManager.Schedule.VerifyExecute(DateTime.Now))
                    {
                        LogHelper.Debug("A 'ActionManager' '{0}' não será executado pois não atingiu o horário de execução. Aguardando 10 segundos...", actionManager.Name);
                        Thread.Sleep(10000);
                        continue;
                    }
                }

                //Executa todas as transportActions una a uma.
                foreach (Guid? transportActionId in actionManager.TransportActionIds)
                {
                    // The configuration is fetched again for each Id, so the action objects and
                    // their InRecovering flags come from the current configuration.
                    foreach (TransportAction transportAction in ConnectorApplicationManager.Instance.GetConfiguration().TransportActions)
                    {
                        // Actions already in recovery are left to FailureProcess. An Id with no
                        // match in the configuration is skipped without a log line.
                        if (transportActionId == transportAction.Id && !transportAction.InRecovering)
                        {
                            string className = transportAction.ClassName;
                            try
                            {
                                // The component is resolved by ClassName on every run. A lookup or
                                // cast failure falls to the generic catch.
                                IConnectorProcessInterface transportProcess = (IConnectorProcessInterface)ConnectorApplicationManager.Instance.GetObject("CONNECTORCONTEXT", className);

                                LogHelper.Debug("Iniciando execução do componente '{0}, Guid {1}'", className, transportAction.Id);
                                transportProcess.Process(transportAction);
                                LogHelper.Debug("Componente '{0}, Guid {1}' executado com sucesso", className, transportAction.Id);

                                // After a success, the remaining configured actions are not
                                // compared against this Id.
                                break;
                            }
                            catch (EDocsApplicationException ex)
                            {
                                LogHelper.Info("Ocorreu uma falha na execução do componente '{0}, Guid {1}'. Será ativado o processo de recuperação de falhas", className, transportAction.Id);
                                // A null Description is logged as empty, so InRecovering is
                                // still set below.
                                LogHelper.Error("Ocorreu uma falha na execução do componente '{0}, Guid {1}'. Erro {2}", className, transportAction.Id, Convert.ToString(ex.ExceptionDetails.Description));
                                // The failure thread picks the action up on its next pass and
                                // writes a signal when it recovers.
                                transportAction.InRecovering = true;
                                // WriteSignal catches its own errors, so a failed signal write
                                // never undoes the recovery flag set above.
                                WriteSignal(ex.ExceptionDetails);
                            }
                            catch (Exception ex)
                            {
                                // Any other exception is only logged. The action stays out of
                                // recovery and runs again on the next pass.
                                LogHelper.Error(ex.ToString());
                            }
                        }
                    }
                }
                // Timer is the pause between passes in milliseconds, and Stop takes effect only
                // after this sleep ends.
                Thread.Sleep(actionManager.Timer);
            }
        }
    }
}
