/*
 * Recovers from a configuration-file failure by retrying on a separate thread. Each try reads
 * Conf/Config.xml from the parent of the executing assembly's folder and deserializes it as Agent
 * or Connector. For an agent, the file is wrapped in a CrossTalk message, sent through the
 * ExchangeMessage web service, and the reply is checked. A 200 reply finishes recovery, while any
 * other reply whose body has IsFoundXml false ends the whole process. Success sets the caller's
 * AutoResetEvent.
 */
namespace lorlaTra.Client.Core.Controller.Failures.Processes
{
    using System;
    using System.IO;
    using System.Reflection;
    using System.Threading;
    using lorlaTra.Client.Core.Controller.Logger;
    using lorlaTra.Client.Core.EDocs.WebService;
    using lorlaTra.Client.Core.Util;
    using lorlaTra.Client.Interface.Model.Exceptions;
    using lorlaTra.Client.Interface.Model.Failures;
    using lorlaTra.Client.Interface.Model.WebServices;
    using lorlaTra.Client.Interface.Model.XmlConfiguration;

    /// <summary>
    ///    Process that treats the reversal of exceptions On the Configuration File
    /// </summary>
    public class ConfigurationFileFailureProcess : FailureManager
    {
        /// <summary>
        ///    Object of type <see cref="AutoResetEvent" />
        /// </summary>
        private AutoResetEvent _autoResetEvent;

        /// <summary>
        ///    Begins the recovery of the Configuration File
        /// </summary>
        /// <param name="autoResetEvent">Object of type <see cref="AutoResetEvent" /></param>
        /// <param name="exceptionDetails">Object <see cref="ExceptionDetailsVO" /></param>
        /// <param name="data">Any object</param>
        public override void ProcessRecovery(AutoResetEvent autoResetEvent, ExceptionDetailsVO exceptionDetails, object data)
        {
            // Stored on the instance so the worker thread can signal it; a second call on the same
            // instance replaces it.
            this._autoResetEvent              = autoResetEvent;
            ClassTypeEnum configurationFormat = (ClassTypeEnum)data;
            // The data argument must be a boxed ClassTypeEnum, or this cast fails; Agent selects
            // the Agent type, and every other value selects Connector.
            var loadConfigurationThread       = configurationFormat == ClassTypeEnum.Agent ? new Thread(this.LoadConfigurationXML<Agent>) : new Thread(this.LoadConfigurationXML<Connector>);

            // Index 0 holds the exception details and index 1 the format that LoadConfigurationXML
            // reads back. The thread is not marked as background, so it keeps the process alive
            // while it retries.
            loadConfigurationThread.Start(new[] { exceptionDetails, data });
        }

        private void LoadConfigurationXML<T>(object value)
        {
            var failureValueObject = new FailureVO { Data = (object[])value };
            var configurationFormat = (ClassTypeEnum)((object[])value)[1];
            // The loop has no attempt limit. A missing folder, a missing file or any exception
            // only starts another try after TimeBetweenAttemps milliseconds, so the loop ends
            // through success or through Environment.Exit.
            while (failureValueObject.IsContainsError)
            {
                if (!failureValueObject.IsFirstAttempt)
                {
                    Thread.Sleep( failureValueObject.TimeBetweenAttemps );
                }
                else
                {
                    failureValueObject.IsFirstAttempt = false;
                }

                try
                {
                    var directory = Path.GetDirectoryName(Path.GetDirectoryName( Assembly.GetExecutingAssembly().Location ) );
                    var configurationDirectory = Path.Combine(directory, "Conf");
                    if (Directory.Exists(configurationDirectory))
                    {
                        var configurationFile = Path.Combine( configurationDirectory , "Config.xml" );
                        if (File.Exists(configurationFile))
                        {
                            string xml = File.ReadAllText(configurationFile);
                            // Deserializing checks that the file parses as T; for a connector
                            // configuration this is the only check before success.
                            var config = SerializerHelper.XmlDeserialize<T>(xml);
                            if (configurationFormat == ClassTypeEnum.Agent)
                            {
                                using (var client = new ExchangeMessage())
                                {
                                    client.Url = ((Agent)(object)config).WebServiceURL;

                                    var headerInformation = new PropertiesHeader { ProcessCode = 999, MessageType = 103, ExchangePattern = 1 };

                                    // The raw file text, not the deserialized object, is passed on
                                    // and parsed again as an Agent for the header fields.
                                    var crossTalkMessage = this.PopulateHeaderInformation(headerInformation, xml);
                                    var request = SerializerHelper.XmlSerialize(crossTalkMessage, false, false);

                                    // The reply is a serialized CrossTalkMessageConfiguration;
                                    // failures while sending or parsing it land in the catch
                                    // below.
                                    var onlineConfigurationFile = client.Send(request, string.Empty);

                                    this.VerifierConfigurationXml(onlineConfigurationFile);
                                }
                            }
                        }
                        else
                        {
                            continue;
                        }
                    }
                    else
                    {
                        continue;
                    }
                }
                catch (Exception)
                {
                    continue;
                }

                // Reached only when no continue was hit; clearing the flag before Set ends the
                // loop, so the waiting thread is released once per recovery.
                failureValueObject.IsContainsError = false;
                this._autoResetEvent.Set();
            }
        }

        /// <summary>
        /// An EnterpriseId that is not a valid Guid string throws here, sending the caller into
        /// another try. The nested header initializer needs CrossTalkMessage to create its
        /// CrossTalkHeader itself.
        /// </summary>
        private CrossTalkMessage PopulateHeaderInformation(PropertiesHeader propertiesHeader, string xml)
        {
            var agent = SerializerHelper.XmlDeserialize<Agent>(xml);
            return new CrossTalkMessage
                       {
                           CrossTalkHeader =
                               {
                                   ContentType = "text/xml",
                                   DateTime = DateTime.Now,
                                   EnterpriseId = new Guid(agent.MonitorCredentials.EnterpriseId),
                                   ExchangePattern = propertiesHeader.ExchangePattern,
                                   Guid = Guid.NewGuid(),
                                   MessageType = propertiesHeader.MessageType,
                                   ProcessCode = propertiesHeader.ProcessCode,
                                   Token = agent.MonitorCredentials.Token
                               }
                       };
        }

        private void VerifierConfigurationXml(string newXml)
        {
            var directory = Path.GetDirectoryName(Path.GetDirectoryName( Assembly.GetExecutingAssembly().Location ) );
            var newConfigurationDirectory = Path.Combine(directory, "Conf");

            CrossTalkMessageConfiguration messageConfiguration = SerializerHelper.XmlDeserialize<CrossTalkMessageConfiguration>(newXml);

            // 200 counts as success; any other code is then judged by IsFoundXml.
            if (messageConfiguration.CrossTalkHeader.ResponseCode == 200)
            {
                this.VerifierCounterAndCopyWriteConfigurationFile(newConfigurationDirectory);
            }
            else
            {
                if (!messageConfiguration.CrossTalkBody.IsFoundXml)
                {
                    // Terminates the whole process with exit code 0, not just this thread.
                    Environment.Exit(0);
                }
                else
                {
                   // Thrown so the catch in LoadConfigurationXML retries after the delay.
                   throw new Exception();
                }
            }
        }

        /// <summary>
        /// Searches the Conf folder for the first free name of the form 'Config &lt;today as
        /// dd-MM-yyyy&gt; - &lt;counter&gt;.xml'; if counters 0 and 1 are taken for today, counter
        /// stops at 2.
        /// </summary>
        private void VerifierCounterAndCopyWriteConfigurationFile(string directory)
        {
            var counter = 0;
            var input = true;
            string newFileName;
            while (input == true)
            {
                var copyName = string.Format("Config {0} - {1}.xml", DateTime.Now.ToString("dd-MM-yyyy"), counter);
                var backupConfigurationDirectory = Path.Combine(directory, copyName);

                // verifico se o arquivo nao existe
                if (!File.Exists(backupConfigurationDirectory))
                {
                    input = false;
                }
                else
                {
                    // se existe aumento o contador
                    counter++;
                }
            }

            newFileName = string.Format("Config {0} - {1}.xml", DateTime.Now.ToString("dd-MM-yyyy"), counter);
        }
    }
}
