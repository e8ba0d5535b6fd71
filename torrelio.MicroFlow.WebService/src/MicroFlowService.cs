/*
 * Reads and updates rows of the MICROFLOWRETURN table in a SQLite database, and turns an owner's
 * configuration into the agent configuration sent back to clients. Each instance gets a DAO helper
 * for one database path from SQLiteDaoManager.Instance. The select reads rows with STATUS 0, the
 * return-status update sets the delivered rows to STATUS 1, and the integration update puts the
 * latest row of a protocol back to STATUS 0 so it is selected again. Values go in as SQLite
 * parameters. Only the integer LIMIT and the generated placeholder names are formatted into the
 * SQL text.
 */
using torrelio.MicroFlow.Data;
using torrelio.MicroFlow.Data.SQLite;
using torrelio.MicroFlow.Agent.Core.Config;
using torrelio.MicroFlow.Model.Agent;
using torrelio.MicroFlow.Model.Config;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;

namespace torrelio.MicroFlow.WebService
{
    public class MicroFlowService
    {
        /// <summary>
        /// Obtained once in the constructor and used by every query method of this instance.
        /// </summary>
        private AbstractDaoHelper _daoHelper;

        #region query's
        /// <summary>
        /// Reads at most {0} rows with STATUS 0 for one owner and kind. string.Format fills {0}
        /// with the integer quantity.
        /// </summary>
        string querySelectMicroFlowReturn = @"SELECT ID, PROTOCOL, DOCUMENTDATA
            FROM MICROFLOWRETURN
            WHERE STATUS = 0 AND OWNERID = @OWNERID AND KIND = @KIND
            LIMIT {0}";

        /// <summary>
        /// Resets a single row to STATUS 0, which makes it eligible for the select above again.
        /// </summary>
        string queryUpdateMicroFlowIntegrationStatus = @"UPDATE MICROFLOWRETURN
            SET STATUS = 0
            WHERE ID = @ID";

        /// <summary>
        /// Finds the highest ID for a protocol, ignoring rows whose DOCUMENTDATA contains the text
        /// "Documento reprocessado pelo ERP". MAX yields NULL when no row matches.
        /// </summary>
        string querySelectMicroFlowIntegrationStatus = @"SELECT MAX(ID) FROM MICROFLOWRETURN            
            WHERE PROTOCOL = @PROTOCOL AND DOCUMENTDATA NOT LIKE '%Documento reprocessado pelo ERP%'";

        string queryUpdateMicroFlowReturnStatus = @"UPDATE MICROFLOWRETURN
            SET STATUS = 1
            WHERE ID IN ({0})";
        #endregion

        public MicroFlowService(string connectionStringPath)
        {
            _daoHelper = SQLiteDaoManager.Instance.GetDaoHelper(connectionStringPath);
        }

        public DataSet SelectMicroFlowReturns(int quantity, int ownerId, int kind)
        {
            // Example: a quantity of 10 makes the query end in "LIMIT 10". In SQLite a negative
            // LIMIT means no upper bound.
            string query = string.Format(querySelectMicroFlowReturn, quantity);
            List<SQLiteParameter> parameters = new List<SQLiteParameter>();
            parameters.Add(new SQLiteParameter("OWNERID", ownerId));
            parameters.Add(new SQLiteParameter("KIND", kind));

            return _daoHelper.ExecuteReader(query, parameters);
        }

        public bool UpdateMicroflowIntegrationStatus(string protocol)
        {
            List<SQLiteParameter> parameters = new List<SQLiteParameter>();
            // The input is lowercased before matching. SQLite's default = comparison is
            // case-sensitive, so only stored protocols in lowercase match.
            parameters.Add(new SQLiteParameter("PROTOCOL", protocol.ToLower()));
            string id = _daoHelper.ExecuteScalar(querySelectMicroFlowIntegrationStatus, parameters);

            // A null or empty scalar means no row matched. In that case nothing is updated and
            // false is returned.
            if (string.IsNullOrEmpty(id))
                return false;
            else
            {
                parameters = new List<SQLiteParameter>();
                parameters.Add(new SQLiteParameter("ID", id));
                // The row found above goes back to STATUS 0, so the next Return call for its owner
                // and kind delivers it again. The scalar result is ignored.
                _daoHelper.ExecuteScalar(queryUpdateMicroFlowIntegrationStatus, parameters);
                return true;
            }
        }

        public void UpdateMicroFlowReturnStatus(List<string> documentIds)
        {
            List<SQLiteParameter> parameters = new List<SQLiteParameter>();
            List<string> parameterNames = new List<string>();
            for (int i = 0; i < documentIds.Count; i++)
            {
                // Example: three IDs produce "WHERE ID IN (@ID0, @ID1, @ID2)" with one parameter
                // each. Service.Return calls this only with a non-empty list.
                parameterNames.Add("@ID" + i);
                parameters.Add(new SQLiteParameter("ID" + i, documentIds[i]));
            }
            string query = string.Format(queryUpdateMicroFlowReturnStatus, string.Join(", ", parameterNames));
            _daoHelper.ExecuteNonQuery(query, parameters);
        }

        /// <summary>
        /// Adds one AgentOwnerConfiguration to microFlowAgent per call. It holds one send Process
        /// and one return Process for each of the owner's workflows, in workflow order.
        /// </summary>
        public void AddAgentOwnerConfig(Owner owner, MicroFlowAgent microFlowAgent)
        {
            AgentOwnerConfiguration agentOwnerConfiguration = new AgentOwnerConfiguration();

            agentOwnerConfiguration.OwnerId = Convert.ToString(owner.Id);
            if (owner.SendConfiguration != null)
                agentOwnerConfiguration.Timer = int.Parse(owner.SendConfiguration.Timer);

            foreach (WorkFlow workFlow in owner.WorkFlows)
            {
                // DirectoryConfig is set only if the send configuration has a directory config and
                // a MicroFlowConfiguration whose WorkFlowKind matches this workflow. The first
                // match supplies the search pattern. Otherwise DirectoryConfig stays unset.
                Process sendProcess = new Process();

                //Atribuir os valores do Processo de envio
                if (owner.SendConfiguration != null && owner.SendConfiguration.DirectoryConfig != null &&
                    owner.SendConfiguration.MicroFlowConfigurations.Exists(x => x.WorkFlowKind == workFlow.WorkFlowKind))
                    sendProcess.DirectoryConfig = new DirectoryConfig()
                    {
                        Path = owner.SendConfiguration?.DirectoryConfig.Path,
                        SearchNamePattern = owner.SendConfiguration?.MicroFlowConfigurations.First(x => x.WorkFlowKind == workFlow.WorkFlowKind).SearchNamePattern,
                        QuantityFilesToSend = (int)owner.SendConfiguration?.DirectoryConfig.QuantityFilesToSend,
                    };

                // Example: owner Id 7 and workflow name "NFe" give "S_7_NFe", and the return
                // process below becomes "R_7_NFe".
                sendProcess.Name = "S_" + owner.Id + "_" + workFlow.Name;
                sendProcess.Description = workFlow.Description;
                sendProcess.OwnerId = owner.Id;
                sendProcess.OwnerName = owner.Name;
                sendProcess.Kind = workFlow.WorkFlowKind;
                // Null when the owner has no send configuration.
                sendProcess.DatabaseConfig = owner.SendConfiguration?.DatabaseConfig;

                Process returnProcess = new Process();

                //Atribuir os valores do Processo de retorno
                if (owner.ReturnConfiguration != null && owner.ReturnConfiguration.DirectoryConfig != null &&
                    owner.ReturnConfiguration.MicroFlowConfigurations.Exists(x => x.WorkFlowKind == workFlow.WorkFlowKind))
                    returnProcess.DirectoryConfig = new DirectoryConfig()
                    {
                        Path = owner.ReturnConfiguration?.DirectoryConfig.Path,
                        SaveNamePattern = owner.ReturnConfiguration?.MicroFlowConfigurations.First(x => x.WorkFlowKind == workFlow.WorkFlowKind).SaveNamePattern,
                        QuantityFilesToSend = (int)owner.ReturnConfiguration?.DirectoryConfig.QuantityFilesToSend,
                    };

                returnProcess.Name = "R_" + owner.Id + "_" + workFlow.Name;
                returnProcess.Description = workFlow.Description;
                returnProcess.OwnerId = owner.Id;
                returnProcess.OwnerName = owner.Name;
                returnProcess.Kind = workFlow.WorkFlowKind;
                returnProcess.DatabaseConfig = owner.ReturnConfiguration?.DatabaseConfig;
                // Without a return configuration, QuantityDocumentsToReturn keeps its default
                // value.
                if (owner.ReturnConfiguration != null)
                    returnProcess.QuantityDocumentsToReturn = owner.ReturnConfiguration.QuantityDocumentsToReturn;

                agentOwnerConfiguration.SendProcesses.Add(sendProcess);
                agentOwnerConfiguration.ReturnProcesses.Add(returnProcess);
            }

            microFlowAgent.AgentOwnerConfigurations.Add(agentOwnerConfiguration);
        }
    }
}
