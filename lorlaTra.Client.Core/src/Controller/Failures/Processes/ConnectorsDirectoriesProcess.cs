/*
 * Rebuilds the activated folders of connectors flagged InRecovering, scanning the agent's
 * connector list every ten minutes while IsExecuting stays true. For each flagged connector, a
 * Con_<Id> folder under ActivatedDirectory is created when needed. It is filled with the files of
 * the ConnectorDirectory template whose name matches the connector's Kind, then given a
 * Conf/Config.xml serialized from the connector. On success the flag is cleared and a signal file
 * goes to TransferDirectory. Failures retry up to the connector's attempt limit, and
 * _binariesPending carries unfinished copies over to later attempts and scans.
 */
namespace lorlaTra.Client.Core.Controller.Failures.Processes
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;
    using System.Threading;
    using lorlaTra.Client.Core.Controller.Logger;
    using lorlaTra.Client.Core.Util;
    using lorlaTra.Client.Interface.Model.Exceptions;
    using lorlaTra.Client.Interface.Model.Failures;
    using lorlaTra.Client.Interface.Model.XmlConfiguration;

    /// <summary>
    ///    Class that creates a new Connector Folder from the current agent's connector configuration
    /// </summary>
    public class ConnectorsDirectoriesProcess
    {
        /// <summary>
        ///    Object <see cref="Agent" />
        /// </summary>
        private Agent _configurationAgent;

        /// <summary>
        ///    boolean control
        /// </summary>
        private volatile bool _isExecuting;

        /// <summary>
        ///    Connector folders whose binaries are not fully copied yet; kept across scans
        /// </summary>
        private readonly HashSet<string> _binariesPending = new HashSet<string>();

        /// <summary>
        ///    Gets or sets a value indicating whether execution
        /// </summary>
        public bool IsExecuting
        {
            get
            {
                return this._isExecuting;
            }

            set
            {
                this._isExecuting = value;
            }
        }

        /// <summary>
        ///    Initializes a new instance of the <see cref="ConnectorsDirectoriesProcess" /> class.
        /// </summary>
        public ConnectorsDirectoriesProcess()
        {
            // Starts true so RetrieveProcessesOfConnectors runs as soon as it is called. Clearing
            // IsExecuting from another thread, made visible by volatile, stops the loop only when
            // its condition is next checked, after the ten-minute sleep.
            this._isExecuting = true;
        }

        /// <summary>
        ///    Recovers the Directory Processes of the Connector
        /// </summary>
        /// <param name="agent">
        ///    The agent.
        /// </param>
        public void RetrieveProcessesOfConnectors( object agent )
        {
            // The argument must be an object array whose first element is the Agent; the whole
            // array is also handed to each FailureVO.
            this._configurationAgent = (Agent)( ( object[] )agent )[0];

            while ( this.IsExecuting )
            {
                foreach (var connector in this._configurationAgent.ConnectorList)
                {
                    // Only connectors still flagged InRecovering are handled; a connector
                    // recovered in an earlier scan has the flag cleared and is passed over.
                    if (connector.InRecovering)
                    {
                        // A new FailureVO is built per connector and scan, so delays and limits
                        // come from that connector's current FailuresConfiguration.
                        var failureValueObject = this.PopulateFailureVO(agent, connector);

                        // Per-connector retry capped by AttemptsNumber; an unfinished copy is redone
                        // on the next attempt.
                        var attempts = 0;
                        while (failureValueObject.IsContainsError)
                        {
                            if (!failureValueObject.IsFirstAttempt)
                            {
                                // Waits TimeBetweenAttemps milliseconds, 30000 unless configured.
                                Thread.Sleep(failureValueObject.TimeBetweenAttemps);
                            }
                            else
                            {
                                failureValueObject.IsFirstAttempt = false;
                            }

                            try
                            {
                                // For a connector with Id 7 this is <ActivatedDirectory>\Con_7.
                                var directoryName = Path.Combine(AgentApplicationManager.Instance.ActivatedDirectory, string.Concat("Con_", connector.Id));
                                // An existing folder is trusted only when no copy into it is
                                // pending; then only the configuration is rewritten.
                                if (this.IsConnectorDirectoryExists(directoryName) && !this._binariesPending.Contains(directoryName))
                                {
                                    this.WriteConfigurationFile(directoryName, connector);
                                }
                                else
                                {
                                    var directoryOfActualConnector = new DirectoryInfo(AgentApplicationManager.Instance.ConnectorDirectory);
                                    // Each subfolder of ConnectorDirectory is a template, matched
                                    // to the connector's Kind ignoring case; the first match wins.
                                    var actualDirectoryOfConnector = directoryOfActualConnector.GetDirectories();
                                    var kindFinded = false;
                                    var actualDirectoryName = string.Empty;
                                    foreach (var actualDirectory in actualDirectoryOfConnector)
                                    {
                                        if (actualDirectory.Name.ToLower() == connector.Kind.ToLower())
                                        {
                                            kindFinded = true;
                                            actualDirectoryName = actualDirectory.Name;
                                            break;
                                        }
                                    }

                                    if (kindFinded)
                                    {
                                        // The mark is set before the folders are made and cleared
                                        // only after the copy returns. An exception in between
                                        // leaves it set, so the check above sends the next attempt
                                        // back here even though the folder now exists.
                                        this._binariesPending.Add(directoryName);
                                        this.CreateConnectorDirectories(directoryName);
                                        this.LoadConnectorsFilesAndCopyToActivated(actualDirectoryName, directoryName);
                                        this._binariesPending.Remove(directoryName);
                                        // Config.xml is written only after every template file has
                                        // been copied.
                                        this.WriteConfigurationFile(directoryName, connector);
                                    }
                                    else
                                    {
                                        // With no template for the Kind, this connector is left for
                                        // the next scan so the others in the list are not stalled.
                                        LogHelper.Error("Modelo do componente '{0}' não encontrado.", connector.Name);
                                        break;
                                    }
                                }
                            }
                            catch (Exception exception)
                            {
                                // A failure partway leaves a partial folder; the next attempt, in this
                                // scan or a later one, copies the binaries again before rewriting
                                // the config.
                                LogHelper.Error("Falha ao recuperar o diretório do componente '{0}'. Erro reportado: {1}", connector.Name, exception.Message);
                                // Only failed attempts are counted. With AttemptsNumber 3, the
                                // first two failures retry after the delay and the third ends the
                                // loop, leaving InRecovering set so the next scan starts again at
                                // zero.
                                if (++attempts >= failureValueObject.AttemptsNumber)
                                {
                                    break;
                                }

                                continue;
                            }

                            // Reached only after a folder was found or built and its configuration
                            // written without an exception.
                            failureValueObject.IsContainsError = false;
                            connector.InRecovering = false;
                            this.WriteSucessSignal(connector.Id.ToString(), connector.Name);
                        }
                    }
                }

                // 600000 ms, ten minutes between scans, whether or not any connector was
                // recovered.
                Thread.Sleep(600000);
            }
        }

        /// <summary>
        /// Mutates the connector: a missing FailuresConfiguration is replaced with a new one and
        /// kept on it.
        /// </summary>
        private FailureVO PopulateFailureVO(object agent, Connector connector)
        {
            if (connector.FailuresConfiguration == null)
            {
                connector.FailuresConfiguration = new FailuresConfiguration();
            }

            // Zero attempts becomes 3, zero delay 30000 ms (30 s) and a zero log interval 180 s.
            var failureValueObject = new FailureVO
                                         {
                                             AttemptsNumber =
                                                 Convert.ToInt32(connector.FailuresConfiguration.AttemptsNumber) == 0
                                                     ? 3
                                                     : Convert.ToInt32(connector.FailuresConfiguration.AttemptsNumber),
                                             TimeBetweenAttemps =
                                                 Convert.ToInt32(connector.FailuresConfiguration.TimeBetweenAttemps) == 0
                                                     ? 30000
                                                     : Convert.ToInt32(connector.FailuresConfiguration.TimeBetweenAttemps),
                                             TimeBetweenLogs =
                                                 Convert.ToInt32(connector.FailuresConfiguration.TimeBetweenLogs) == 0
                                                     ? new TimeSpan(0, 0, 0, 0, 180000)
                                                     : new TimeSpan(0, 0, 0, 0, Convert.ToInt32(connector.FailuresConfiguration.TimeBetweenLogs)),
                                             Data = (object[])agent
                                         };
            return failureValueObject;
        }

        private bool IsConnectorDirectoryExists(string directoryName)
        {
            return Directory.Exists(directoryName);
        }

        /// <summary>
        /// CreateDirectory leaves existing folders alone, so rerunning this after a partial attempt
        /// does not fail.
        /// </summary>
        private void CreateConnectorDirectories(string directoryName)
        {
            Directory.CreateDirectory(directoryName);
            Directory.CreateDirectory(Path.Combine(directoryName, "Conf"));
            Directory.CreateDirectory(Path.Combine(directoryName, "Bin"));
        }

        /// <summary>
        /// Copies only the top-level files of the template folder, not its subfolders, into the
        /// connector's Bin, overwriting same-named files.
        /// </summary>
        private void LoadConnectorsFilesAndCopyToActivated(string actualDirectoryName, string directoryName)
        {
            var actualConnectorDirectory = Path.Combine(AgentApplicationManager.Instance.ConnectorDirectory, actualDirectoryName);

            var directoryActualConnectorBin = Path.Combine(directoryName, "Bin");
            var directoryInfo = new DirectoryInfo(actualConnectorDirectory);
            var filesOfBinConnectorDirectory = directoryInfo.GetFiles();
            foreach (var fileInfo in filesOfBinConnectorDirectory)
            {
                // File.Copy overwrites a file already left in Bin by an earlier attempt.
                File.Copy(fileInfo.FullName, Path.Combine(directoryActualConnectorBin, fileInfo.Name), true);
            }
        }

        /// <summary>
        /// Overwrites any existing Config.xml with the connector as it now stands in memory,
        /// including a FailuresConfiguration added by PopulateFailureVO.
        /// </summary>
        private void WriteConfigurationFile(string directoryName, Connector connector)
        {
            var xmlConfig = SerializerHelper.XmlSerialize(connector, false, false);
            var configurationfile = Path.Combine(directoryName, "Conf/Config.xml");
            File.WriteAllText(configurationfile, xmlConfig);
        }

        /// <summary>
        /// Writes a one-line file named by a new Guid, so every success leaves its own file. An
        /// error is only logged and does not undo the recovery already marked on the connector.
        /// </summary>
        private void WriteSucessSignal(string connectorGuid, string connectorName)
        {
            LogHelper.Debug("Iniciando escrita de arquivo de sinalização de erro");
            try
            {
                var builder = new StringBuilder();
                // Produces '<connector Id>;;<local time>;1;<ConnectorSignalled code>;<message>;'
                // with an empty second field; FailureManager's signals put a 0 where this puts 1.
                builder.Append(connectorGuid)
                    .Append(";")
                    .Append(";")
                    .Append(DateTime.Now)
                    .Append(";")
                    .Append("1")
                    .Append(";")
                    .Append(Convert.ToInt32(ExceptionCodeEnum.ConnectorSignalled))
                    .Append(";")
                    .Append(string.Format("O processo do componente '{0}' voltou a executar com sucesso.", connectorName))
                    .Append(";");

                var fileName = Guid.NewGuid().ToString() + ".ERR";
                File.WriteAllText(Path.Combine(AgentApplicationManager.Instance.TransferDirectory, fileName), builder.ToString());
                LogHelper.Debug("Arquivo de sinalização de erro movido para a pasta '{0}' com sucesso", Path.Combine(AgentApplicationManager.Instance.TransferDirectory, fileName));
            }
            catch (Exception exception)
            {
                LogHelper.Error("Falha ao escrever aquivo de sinalização de erro. Erro reportado: {0}", exception.Message);
            }
        }
    }
}
