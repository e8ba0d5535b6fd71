/*
 * Reads and writes map connector rows in tbMapConnector by building SQL text, running it through
 * the inherited CommandAdjust, Select, Insert, Update and Delete helpers, and mapping result rows
 * to MapConnectorTableVO. Writes start from PopulateMapConnectorParameters and add a type map for
 * LastUpdateDate and the NText ValueContent column, and every read maps rows through
 * LoadCurrentMapConnectorTable. A negative ProjectId is written as NULL, but apart from the update
 * condition and GetMapConnectors, lookups here match ProjectId only by equality, so NULL-project
 * connectors are not returned by project-scoped queries. The public methods are virtual and can be
 * overridden.
 */
using ObvoNo.ConnectUs.Core.DAO.Implementation.Base;
using ObvoNo.ConnectUs.Core.DAO.Parent;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.Configuration;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.SmartDbInput.Others;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace ObvoNo.ConnectUs.Core.DAO.Implementation.Parent.MapConnector
{
    public class MapConnectorDAOImpl : BaseDAO
    {
        /// <summary>
        /// Backing field for Table; queries use tbMapConnector unless a caller assigns another
        /// name.
        /// </summary>
        private string _tableName = "tbMapConnector";
        protected override string Table
        {
            get { return _tableName; }
            set { _tableName = value; }
        }

        public MapConnectorDAOImpl(string connectionString, DbProviderTypeEnum dbProvider, bool isTransactionContext = false)
            : base(true, connectionString, dbProvider, isTransactionContext, "")
        {
        }

        #region Insert, Update, Delete
        public virtual bool InsertMapConnector(MapConnectorTableVO mapConnectorTable)
        {
            IDictionary<string, object> parameters = PopulateMapConnectorParameters(mapConnectorTable);

            // ValueContent is filled only here from Content, typed NText, and LastUpdateDate is
            // stamped with the current local time.
            var typeMap = new Dictionary<string, ParameterDBVO>() { 
                {"LastUpdateDate", new ParameterDBVO(){ DbType = DbType.Date, Value = DateTime.Now}},
                {"ValueContent", new ParameterDBVO(){ DbType = DbType.String, ParamType = SmartDbInputTypeValueEnum.NText, Value =  mapConnectorTable.Content}},
            };

            return Insert(parameters, typeMap, true);
        }

        public virtual bool UpdateMapConnector(MapConnectorTableVO mapConnectorTable)
        {
            IDictionary<string, object> parameters = PopulateMapConnectorParameters(mapConnectorTable);

            if (parameters.ContainsKey("MapConnectorGuid"))
            {
                // The condition is built before MapConnectorGuid is removed, because the GUID
                // identifies the row but must not appear among the columns being set. A null
                // ProjectId is matched with IS NULL.
                var condition = string.Format("WHERE \"MapConnectorGuid\" = '{0}' AND \"ProjectId\" {1}", EscapeSqlLiteral(parameters["MapConnectorGuid"]), parameters["ProjectId"] == null ? "IS NULL" : "= " + parameters["ProjectId"]);
                // ProjectId stays in the dictionary, so the update also writes the project column
                // with the value it was matched on.
                parameters.Remove("MapConnectorGuid");

                var typeMap = new Dictionary<string, ParameterDBVO>() { 
                    {"LastUpdateDate", new ParameterDBVO(){ DbType = DbType.Date, Value = DateTime.Now}},
                    {"ValueContent", new ParameterDBVO(){ DbType = DbType.String, ParamType = SmartDbInputTypeValueEnum.NText, Value =  mapConnectorTable.Content}},
                };

                return Update(parameters, condition, typeMap);
            }

            return false;
        }

        private IDictionary<string, object> PopulateMapConnectorParameters(MapConnectorTableVO mapConnectorTable)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>();

            // A positive Id is included, while 0 or less leaves the column out of the written
            // values.
            if (mapConnectorTable.Id > 0)
            {
                parameters.Add("Id", mapConnectorTable.Id);
            }

            parameters.Add("MapConnectorGuid", mapConnectorTable.MapConnectorGuid);
            parameters.Add("Name", mapConnectorTable.Name);
            // Unlike layouts, a null or empty description is passed through unchanged.
            parameters.Add("Description", mapConnectorTable.Description);
            parameters.Add("ConnectorType", Convert.ToInt32(mapConnectorTable.ConnectorType));
            parameters.Add("MapControlGuid", mapConnectorTable.MapControlGuid);
            // Zero is kept as a project id, and only negative values such as -1 become NULL.
            if (mapConnectorTable.ProjectId > -1)
            {
                parameters.Add("ProjectId", mapConnectorTable.ProjectId);
            }
            else
            {
                parameters.Add("ProjectId", null);
            }

            return parameters;
        }

        public virtual bool DeleteMapConnector(long mapConnectorId)
        {
            // Deletes by numeric Id alone, without a project condition.
            var condition = "WHERE \"Id\" = " + mapConnectorId;

            return Delete(condition);
        }
        #endregion

        #region Verifies
        /// <summary>
        /// Looks for another connector with the same name under the same map control in exactly
        /// this project, excluding the connector's own GUID so it does not clash with itself.
        /// Connectors with a NULL ProjectId never match "ProjectId" = n.
        /// </summary>
        public virtual bool VerifyMapConnectorExistsByName(string name, string mapConnectorGuid, string mapControlGuid, long projectId)
        {
            var query = string.Format("SELECT * FROM {0} WHERE \"Name\" = '{1}' AND \"MapControlGuid\" = '{2}' AND \"MapConnectorGuid\" != '{3}' AND \"ProjectId\" = {4}",
                                        Table, EscapeSqlLiteral(name), EscapeSqlLiteral(mapControlGuid), EscapeSqlLiteral(mapConnectorGuid), projectId);

            query = CommandAdjust(query);
            var dsOut = Select(query);

            return dsOut != null && dsOut.Tables.Count > 0 && dsOut.Tables[0].Rows.Count > 0 && dsOut.Tables[0].Rows.Cast<DataRow>().Any();
        }
        #endregion

        #region Getters
        public virtual MapConnectorTableVO GetMapConnectorByIdAndProjectId(long mapConnectorId, long projectId)
        {
            // Both id and project must match, so a connector whose ProjectId is NULL cannot be
            // fetched here.
            var query = string.Format("SELECT * FROM {0} WHERE \"Id\" = {1} and \"ProjectId\" = {2}", Table, mapConnectorId, projectId);

            query = CommandAdjust(query);
            var dsOut = Select(query);

            if (dsOut != null && dsOut.Tables.Count > 0 && dsOut.Tables[0].Rows.Count > 0)
            {
                // The first row is returned, and null when there is none.
                foreach (DataRow currentRow in dsOut.Tables[0].Rows)
                {
                    return LoadCurrentMapConnectorTable(currentRow);
                }
            }

            return null;
        }

        public virtual List<MapConnectorTableVO> GetMapConnectors()
        {
            var toReturn = new List<MapConnectorTableVO>();
            // No CommandAdjust and no project filter: every connector row is returned, or an empty
            // list when the table is empty.
            var query = "SELECT * FROM " + Table;

            var dsOut = Select(query);

            if (dsOut != null && dsOut.Tables.Count > 0 && dsOut.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow currentRow in dsOut.Tables[0].Rows)
                {
                    var currentMapConnectorTable = LoadCurrentMapConnectorTable(currentRow);
                    toReturn.Add(currentMapConnectorTable);
                }
            }

            return toReturn;
        }

        public virtual List<MapConnectorTableVO> GetMapConnectorsByProjectId(long projectId)
        {
            var toReturn = new List<MapConnectorTableVO>();

            // The LEFT JOIN keeps connectors without a checkout record and marks IsCheckoutItem 1
            // when one exists. Only equal, non-null project ids pair up, and the WHERE clause
            // excludes NULL-project connectors. A connector with several matching checkout rows
            // appears once per match.
            var query = "SELECT MAP.*, " +
                        "CASE WHEN CHECKOUT.\"UserId\" IS NULL " +
                        "THEN 0 " +
                        "ELSE 1 " +
                        "END  IsCheckoutItem, " +
                        "CHECKOUT.\"UserId\" UserIdCheckout " +
                        "FROM " + Table + " MAP " +
                        "LEFT JOIN \"tbProjectCheckoutItem\" CHECKOUT ON MAP.\"ProjectId\" = CHECKOUT.\"ProjectId\" " +
                        "AND  MAP.\"MapConnectorGuid\" = CHECKOUT.\"ElementGuid\" " +
                        "WHERE MAP.\"ProjectId\" = " + projectId;


            query = CommandAdjust(query);
            var dsOut = Select(query);

            if (dsOut != null && dsOut.Tables.Count > 0 && dsOut.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow currentRow in dsOut.Tables[0].Rows)
                {
                    var currentMapConnectorTable = LoadCurrentMapConnectorTable(currentRow);
                    currentMapConnectorTable.IsCheckoutItem = DAOContextManager.Instance.GetBoolValue(currentRow, "IsCheckoutItem", false);
                    // -1 is passed as the default for UserIdCheckout, for use where no checkout
                    // row joined.
                    currentMapConnectorTable.UserIdCheckout = DAOContextManager.Instance.GetLongValue(currentRow, "UserIdCheckout", -1);
                    toReturn.Add(currentMapConnectorTable);
                }
            }

            return toReturn;
        }

        /// <summary>
        /// Maps one row to a value object, reading Content from ValueContent and casting
        /// ConnectorType from its stored integer, with -1 passed as its default.
        /// </summary>
        private MapConnectorTableVO LoadCurrentMapConnectorTable(DataRow currentRow)
        {
            var currentMapConnectorTable = new MapConnectorTableVO()
            {
                Id = DAOContextManager.Instance.GetIntValue(currentRow, "Id", -1),
                MapConnectorGuid = DAOContextManager.Instance.GetStringValue(currentRow, "MapConnectorGuid", string.Empty),
                Name = DAOContextManager.Instance.GetStringValue(currentRow, "Name", string.Empty),
                Description = DAOContextManager.Instance.GetStringValue(currentRow, "Description", string.Empty),
                ConnectorType = (ConnectorTypeEnum)DAOContextManager.Instance.GetIntValue(currentRow, "ConnectorType", -1),
                Content = DAOContextManager.Instance.GetStringValue(currentRow, "ValueContent", string.Empty),
                MapControlGuid = DAOContextManager.Instance.GetStringValue(currentRow, "MapControlGuid", string.Empty),
                ProjectId = DAOContextManager.Instance.GetLongValue(currentRow, "ProjectId", -1),
                LastUpdateDate = DAOContextManager.Instance.GetDateTimeValue(currentRow, "LastUpdateDate", default(DateTime)),
            };

            return currentMapConnectorTable;
        }

        #endregion

        /// <summary>
        /// Doubles single quotes to keep a value inside its quoted literal, so a'b becomes a''b. A
        /// null value returns null.
        /// </summary>
        private static string EscapeSqlLiteral(object value)
        {
            return value == null ? null : value.ToString().Replace("'", "''");
        }
    }
}
