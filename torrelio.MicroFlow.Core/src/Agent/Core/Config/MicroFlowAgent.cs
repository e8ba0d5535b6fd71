/*
 * Holds the agent settings for each owner: every AgentOwnerConfiguration pairs an owner with a
 * timer and its send and return Process lists.
 */
using System.Collections.Generic;

namespace torrelio.MicroFlow.Agent.Core.Config
{
    /// <summary>
    /// Configuracao entregue ao agente pelo WebService (GetConfig).
    /// </summary>
    public class MicroFlowAgent
    {
        public MicroFlowAgent()
        {
            // Constructors create empty lists, so a configuration without owners or processes
            // iterates as empty instead of null.
            AgentOwnerConfigurations = new List<AgentOwnerConfiguration>();
        }

        public List<AgentOwnerConfiguration> AgentOwnerConfigurations { get; set; }
    }

    public class AgentOwnerConfiguration
    {
        public AgentOwnerConfiguration()
        {
            SendProcesses = new List<Process>();
            ReturnProcesses = new List<Process>();
        }

        public string OwnerId { get; set; }

        public int Timer { get; set; }

        public List<Process> SendProcesses { get; set; }

        public List<Process> ReturnProcesses { get; set; }
    }
}
