/*
 * Stores and reads map controls. Each one has a guid, a name, a description, text content and an
 * optional project. Writes build a column map in PopulateMapControlParameters and hand it to the
 * inherited Insert or Update, together with a typed LastUpdateDate parameter set to the current
 * time. Reads format a SELECT, pass it to Select, and turn each returned row into a
 * MapControlTableVO through LoadCurrentMapControlTable. Text put inside quoted literals goes
 * through EscapeSqlValue, while numbers are formatted straight into the command.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using ObvoNo.ConnectUs.Core.DAO.Parent;
using ObvoNo.ConnectUs.Core.DAO.Implementation.Base;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.Configuration;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.SmartDbInput.Others;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent;

namespace ObvoNo.ConnectUs.Core.DAO.Implementation.Parent.MapControl {
    public class MapControlDAOImpl : BaseDAO {
        /// <summary>
        /// This backs the Table property. Every query here reads Table, so if a subclass or the
        /// base class reassigns it, all of them follow the new table.
        /// </summary>
        private String _tableName = "tbMapControl"; 
        protected override String Table { get { return _tableName; } set { _tableName = value; } }
        public MapControlDAOImpl(String connectionString, DbProviderTypeEnum dbProvider, Boolean isTransactionContext = false)
            : base(true, connectionString, dbProvider, isTransactionContext, "") { }

        /// <summary>
        /// Returns whatever Insert reports. A value object with Id 0 or less is inserted without an
        /// Id column.
        /// </summary>
        public virtual Boolean InsertMapControl(MapControlTableVO mapControlTable) {
            IDictionary<String, Object> columnValues = PopulateMapControlParameters(mapControlTable);

            // Only the date goes as a typed parameter. ValueContent is sent as an ordinary column
            // value from PopulateMapControlParameters.
            var parametersMapControl = new Dictionary<String, ParameterDBVO>() { {"LastUpdateDate", new ParameterDBVO() { DbType = DbType.Date, Value = DateTime.Now } } };

            return Insert(columnValues, parametersMapControl, true);
        }

        /// <summary>
        /// The row is found by guid plus ProjectId, and the remaining columns are written back. It
        /// returns false without touching the database when the map has no MapControlGuid key.
        /// </summary>
        public virtual Boolean UpdateMapControl(MapControlTableVO mapControlTable) {
            IDictionary<String, Object> columnValues = PopulateMapControlParameters(mapControlTable);

            // Example: guid a'b with ProjectId 7 gives WHERE "MapControlGuid" = 'a''b' AND
            // "ProjectId" = 7. With a null ProjectId it gives WHERE "MapControlGuid" = 'a''b' AND
            // "ProjectId" IS NULL.
            if (columnValues.ContainsKey("MapControlGuid")) {
                // As for mappers, a null ProjectId is matched with IS NULL.
                var where = String.Format("WHERE \"MapControlGuid\" = '{0}' AND \"ProjectId\" {1}",
                    EscapeSqlValue(mapControlTable.MapControlGuid), columnValues["ProjectId"] == null ? "IS NULL" : "= " + columnValues["ProjectId"]);
                // The guid only selects the row, so it is taken out of the SET columns.
                columnValues.Remove("MapControlGuid");

                // The update refreshes LastUpdateDate in the same way as the insert. This column
                // is never in the column map.
                var parametersMapControl = new Dictionary<String, ParameterDBVO>() { { "LastUpdateDate", new ParameterDBVO() { DbType = DbType.Date, Value = DateTime.Now } } };

                return Update(columnValues, where, parametersMapControl);
            }
            else
                return false;
        }

        /// <summary>
        /// Keys are column names, and null values are kept. A null ProjectId is therefore written
        /// as null, and in UpdateMapControl it chooses the IS NULL branch of the WHERE clause.
        /// </summary>
        private IDictionary<String, Object> PopulateMapControlParameters(MapControlTableVO mapControlTable) {
            var columnValues = new Dictionary<String, Object>();

            // An Id of 0 or less is left out, so a new row's Id is not sent.
            if (mapControlTable.Id > 0) {
                columnValues.Add("Id", mapControlTable.Id);
            }

            columnValues.Add("MapControlGuid", mapControlTable.MapControlGuid);
            columnValues.Add("Name", mapControlTable.Name);
            columnValues.Add("Description", mapControlTable.Description);
            columnValues.Add("ValueContent", mapControlTable.ValueContent);
            columnValues.Add("ProjectId", mapControlTable.ProjectId);

            return columnValues;
        }

        // Delete MapControl:
        public virtual Boolean DeleteMapControl(Int32 mapControlId) {
            // The row is chosen by Id alone, with no ProjectId condition, unlike the update.
            String where = "WHERE \"Id\" = " + mapControlId;
            return this.Delete(where);
        }

        public virtual Boolean VerifyMapControlExistsByName(String name, String mapControlGuid, Int64 projectId) {
            // Names must be unique within one project only. The control's own guid is excluded, so
            // saving it unchanged does not clash.
            String command = String.Format("SELECT * FROM {0} WHERE \"Name\" = '{1}' AND \"MapControlGuid\" != '{2}' AND \"ProjectId\" = {3}", Table, EscapeSqlValue(name), EscapeSqlValue(mapControlGuid), projectId);
            // The formatted command passes through CommandAdjust before Select, as in the other
            // filtered queries.
            command = CommandAdjust(command);

            DataSet ds = Select(command);
            // True only when the first table of the result has at least one row. A null DataSet or
            // one with no tables gives false.
            return ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0 && ds.Tables[0].Rows.Cast<DataRow>().Any();
        }

        public virtual List<MapControlTableVO> GetMapControls() {
            List<MapControlTableVO> mapControls = new List<MapControlTableVO>();
            // No filter is applied, so controls from every project are returned, including those
            // with a null ProjectId.
            String command = "SELECT * FROM " + this.Table;

            DataSet ds = this.Select(command);
            // When nothing comes back, the caller gets an empty list, never null.
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0) {
                foreach (DataRow currentRow in ds.Tables[0].Rows) {
                    MapControlTableVO mapControlTable = LoadCurrentMapControlTable(currentRow);
                    mapControls.Add(mapControlTable);
                }
            }

            return mapControls;
        }

        public virtual List<MapControlTableVO> GetMapControlsByProjectId(Int64 projectId) {
            List<MapControlTableVO> mapControls = new List<MapControlTableVO>();
            // Only controls with exactly this ProjectId are returned. Rows with a null ProjectId
            // are never included.
            String command = String.Format("SELECT * FROM {0} WHERE \"ProjectId\" = {1}", Table, projectId);
            command = CommandAdjust(command);

            DataSet ds = Select(command);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0) {
                foreach (DataRow currentRow in ds.Tables[0].Rows) {
                    MapControlTableVO mapControlTable = LoadCurrentMapControlTable(currentRow);
                    mapControls.Add(mapControlTable);
                }
            }
            return mapControls;
        }

        public virtual MapControlTableVO GetMapControlByIdAndProjectId(Int64 mapControlId, Int64 projectId) {
            // Only the first matching row is used. This returns null when there is none.
            String command = String.Format("SELECT * FROM {0} WHERE \"Id\" = {1} and \"ProjectId\" = {2}", Table, mapControlId, projectId);
            command = CommandAdjust(command);

            DataSet ds = Select(command);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0) {
                // The loop returns on its first row, so any further matches are ignored.
                foreach (DataRow currentRow in ds.Tables[0].Rows) {
                    MapControlTableVO mapper = LoadCurrentMapControlTable(currentRow);
                    return mapper;
                }
            }
            return null;
        }

        /// <summary>
        /// Doubles single quotes for use inside a '...' literal, for example a'b becomes a''b. Null
        /// stays null.
        /// </summary>
        private static String EscapeSqlValue(String value) {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Each DAOContextManager getter gets a fallback: -1 for Id and ProjectId, an empty string
        /// for text, and default(DateTime) for the date. Id is read as an int and ProjectId as a
        /// long. An object read with the fallback Id of -1 and passed to InsertMapControl would be
        /// inserted without an Id, because -1 is not above 0.
        /// </summary>
        private MapControlTableVO LoadCurrentMapControlTable(DataRow currentRow) {
            MapControlTableVO mapControlTable = new MapControlTableVO() {
                Id = DAOContextManager.Instance.GetIntValue(currentRow, "Id", -1),
                MapControlGuid = DAOContextManager.Instance.GetStringValue(currentRow, "MapControlGuid", ""),
                Name = DAOContextManager.Instance.GetStringValue(currentRow, "Name", ""),
                Description = DAOContextManager.Instance.GetStringValue(currentRow, "Description", ""),
                ValueContent = DAOContextManager.Instance.GetStringValue(currentRow, "ValueContent", ""),
                ProjectId = DAOContextManager.Instance.GetLongValue(currentRow, "ProjectId", -1),
                LastUpdateDate = DAOContextManager.Instance.GetDateTimeValue(currentRow, "LastUpdateDate", default(DateTime))
            };

            return mapControlTable;
        }
    }
}
