/*
 * Reads and writes mapper rows through the base DAO's Insert, Update, Delete, Select and
 * SelectThrow helpers, building SQL text by concatenation with string values passed through
 * EscapeSqlValue. Writes share PopulateMapperParameters for plain columns and send LastUpdateDate
 * and ValueContent as typed parameters. Reads go through LoadCurrentMapperTable, which turns each
 * DataRow into a MapperTableVO. Project-scoped queries treat rows with a null ProjectId as visible
 * in every project, and several queries also read checkout state from tbProjectCheckoutItem.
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
using ObvoNo.ConnectUs.Core.Helper.Generic;
using ObvoNo.ConnectUs.Core.Helper.General;

namespace ObvoNo.ConnectUs.Core.DAO.Implementation.Parent.Mapper {
    public class MapperDAOImpl : BaseDAO {
        /// <summary>
        /// Backing field for the Table override; every query here reads the table name from Table,
        /// so assigning it redirects all of them.
        /// </summary>
        private String _tableName = "tbMapper"; 
        protected override String Table { get { return _tableName; } set { _tableName = value; } }

        public MapperDAOImpl(String connectionString, DbProviderTypeEnum dbProvider, Boolean isTransactionContext = false)
            : base(true, connectionString, dbProvider, isTransactionContext, "") { }

        // Inserir Mapper:
        public Boolean InsertMapper(MapperTableVO mapperTable) {
            // Plain column values come from the shared helper; the date and content are sent
            // separately below with explicit DB types.
            IDictionary<String, Object> columnValues = PopulateMapperParameters(mapperTable);

            // LastUpdateDate is stamped with the local clock at call time, and Content goes out as
            // an NText string parameter stored in the ValueContent column.
            var parametersMapper = new Dictionary<String, ParameterDBVO>() { 
                {"LastUpdateDate", new ParameterDBVO() { DbType = DbType.Date, Value = DateTime.Now } },
                { "ValueContent", new ParameterDBVO() { DbType = DbType.String, ParamType = SmartDbInputTypeValueEnum.NText, Value = mapperTable.Content } }
            };

            return Insert(columnValues, parametersMapper, true);
        }

        // Update Mapper:
        public Boolean UpdateMapper(MapperTableVO mapperTable) {
            // The column set here is the same one InsertMapper builds, including Id when it is
            // positive.
            IDictionary<String, Object> columnValues = PopulateMapperParameters(mapperTable);

            if (columnValues.ContainsKey("MapperGuid")) {
                // The boxed ProjectId decides the row filter: a null value needs IS NULL, because
                // comparing a column to NULL with = matches no rows.
                var valueProjectId = columnValues["ProjectId"];
                // The row is identified by MapperGuid plus ProjectId; the guid has its quotes
                // doubled and ProjectId is written as a bare literal.
                var where = "WHERE" +
                    " \"MapperGuid\" = '" + EscapeSqlValue(mapperTable.MapperGuid) + "'" +
                    " AND " + (valueProjectId == null ? "\"ProjectId\" IS NULL" : "\"ProjectId\" = " + valueProjectId);
                // MapperGuid is removed after it has been used in the WHERE text, so the SET list
                // does not include the key column; ProjectId stays and is rewritten with the same
                // value.
                columnValues.Remove("MapperGuid");

                // The same two typed parameters as InsertMapper, so an update also refreshes
                // LastUpdateDate to the current local time.
                var parametersMapper = new Dictionary<String, ParameterDBVO>() { 
                    {"LastUpdateDate", new ParameterDBVO() { DbType = DbType.Date, Value = DateTime.Now } },
                    { "ValueContent", new ParameterDBVO() { DbType = DbType.String, ParamType = SmartDbInputTypeValueEnum.NText, Value = mapperTable.Content } }
                };

                return Update(columnValues, where, parametersMapper);
            }
            else
                return false;
        }

        /// <summary>
        /// Builds the column-name to value map shared by insert and update; the column names must
        /// match tbMapper.
        /// </summary>
        private IDictionary<String, Object> PopulateMapperParameters(MapperTableVO mapperTable) {
            var columnValues = new Dictionary<String, Object>();

            // An Id of zero or below is left out, so no Id column is written in that case.
            if (mapperTable.Id > 0)
                columnValues.Add("Id", mapperTable.Id);

            columnValues.Add("MapperGuid", mapperTable.MapperGuid);
            columnValues.Add("Name", mapperTable.Name);
            columnValues.Add("Description", mapperTable.Description);
            // The flag is stored as the character '1' or '0'; LoadCurrentMapperTable reads it back
            // with GetBoolValue.
            columnValues.Add("IsXPathMapper", (mapperTable.IsXPathMapper) ? '1' : '0');
            columnValues.Add("InputLayoutGuid", mapperTable.InputLayoutGuid);
            columnValues.Add("TargetLayoutGuid", mapperTable.TargetLayoutGuid);
            columnValues.Add("PackageGuid", mapperTable.PackageGuid);
            columnValues.Add("ProjectId", mapperTable.ProjectId);

            return columnValues;
        }

        // Delete Mapper:
        public Boolean DeleteMapper(Int32 mapperId) {
            // Deletes by numeric Id only, with no project filter.
            String where = "WHERE \"Id\" = " + mapperId;
            return this.Delete(where);
        }

        // Obter todos os mappers:
        public List<MapperTableVO> GetMappers() {
            // The list is always returned, empty when the query yields no rows.
            List<MapperTableVO> mappers = new List<MapperTableVO>();
            String command = "SELECT * FROM " + this.Table;

            // Select with no CommandAdjust call and no project filter, so rows from every project
            // are returned.
            DataSet ds = this.Select(command);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0) {
                foreach (DataRow currentRow in ds.Tables[0].Rows) {
                    MapperTableVO mapperTable = LoadCurrentMapperTable(currentRow);
                    mappers.Add(mapperTable);
                }
            }

            return mappers;
        }

        // Obtém os mappers com exceção:
        public List<MapperTableVO> GetMappersException() {
            List<MapperTableVO> mappers = new List<MapperTableVO>();
            String command = "SELECT * FROM " + this.Table;

            // Same as GetMappers except the query runs through SelectThrow.
            DataSet ds = this.SelectThrow(command);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0) {
                foreach (DataRow currentRow in ds.Tables[0].Rows) {
                    MapperTableVO mapperTable = LoadCurrentMapperTable(currentRow);
                    mappers.Add(mapperTable);
                }
            }
            return mappers;
        }

        /// <summary>
        /// Returns mappers visible to the project, joined to their input and target layouts and
        /// annotated with checkout state.
        /// </summary>
        public List<MapperTableVO> GetMappersLessSmartDBInputByProjectId(Int64 projectId) {
            List<MapperTableVO> mappers = new List<MapperTableVO>();
            // The INNER JOINs drop mappers whose input or target layout has no row in tbLayout
            // under the same ProjectId, or with both ProjectIds null. Mappers whose input or
            // target layout has LayoutType 3 are excluded. The LEFT JOIN keeps mappers with no
            // checkout row; for those, CHECKOUT.UserId is null, so IsCheckoutItem is 0.
            String command =
                "SELECT MAP.*, "
                    + "CASE WHEN CHECKOUT.\"UserId\" IS NULL "
                    + "THEN 0 "
                    + "ELSE 1 "
                    + "END  IsCheckoutItem, "
                    + "CHECKOUT.\"UserId\" UserIdCheckout "
                    + "FROM " + this.Table + " MAP "
                    + "INNER JOIN \"tbLayout\" INPUTLAYOUT ON MAP.\"InputLayoutGuid\" = INPUTLAYOUT.\"LayoutGuid\" "
                    + "AND (MAP.\"ProjectId\" = INPUTLAYOUT.\"ProjectId\" OR (MAP.\"ProjectId\" IS NULL AND INPUTLAYOUT.\"ProjectId\" IS NULL)) "
                    + "INNER JOIN \"tbLayout\" TARGETLAYOUT ON MAP.\"TargetLayoutGuid\" = TARGETLAYOUT.\"LayoutGuid\" "
                    + "AND (MAP.\"ProjectId\" = TARGETLAYOUT.\"ProjectId\" OR (MAP.\"ProjectId\" IS NULL AND TARGETLAYOUT.\"ProjectId\" IS NULL)) "
                    + "LEFT JOIN \"tbProjectCheckoutItem\" CHECKOUT ON MAP.\"MapperGuid\" = CHECKOUT.\"ElementGuid\" "
                    + "AND (MAP.\"ProjectId\" = CHECKOUT.\"ProjectId\" OR CHECKOUT.\"ProjectId\" IS NULL) "
                    + "WHERE ( MAP.\"ProjectId\" IS NULL OR MAP.\"ProjectId\" = " + projectId + ") AND INPUTLAYOUT.\"LayoutType\" <> 3 AND TARGETLAYOUT.\"LayoutType\" <> 3";

            command = CommandAdjust(command);
            DataSet ds = Select(command);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0) {
                foreach (DataRow currentRow in ds.Tables[0].Rows) {
                    MapperTableVO mapper = LoadCurrentMapperTable(currentRow);
                    // These two fields come from the computed columns, not tbMapper; with no
                    // checkout row, UserIdCheckout is null and the default -1 is used.
                    mapper.IsCheckoutItem = DAOContextManager.Instance.GetBoolValue(currentRow, "IsCheckoutItem", false);
                    mapper.UserIdCheckout = DAOContextManager.Instance.GetLongValue(currentRow, "UserIdCheckout", -1);
                    mappers.Add(mapper);
                }
            }
            return mappers;
        }

        /// <summary>
        /// Same query as GetMappersLessSmartDBInputByProjectId, except layouts of LayoutType 4 are
        /// excluded as well as 3, on both the input and the target side.
        /// </summary>
        public List<MapperTableVO> GetMappersLessSmartDBByProjectId(Int64 projectId) {
            List<MapperTableVO> mappers = new List<MapperTableVO>();
            String command =
                "SELECT MAP.*, "
                    + "CASE WHEN CHECKOUT.\"UserId\" IS NULL "
                    + "THEN 0 "
                    + "ELSE 1 "
                    + "END  IsCheckoutItem, "
                    + "CHECKOUT.\"UserId\" UserIdCheckout "
                    + "FROM " + this.Table + " MAP "
                    + "INNER JOIN \"tbLayout\" INPUTLAYOUT ON MAP.\"InputLayoutGuid\" = INPUTLAYOUT.\"LayoutGuid\" "
                    + "AND (MAP.\"ProjectId\" = INPUTLAYOUT.\"ProjectId\" OR (MAP.\"ProjectId\" IS NULL AND INPUTLAYOUT.\"ProjectId\" IS NULL)) "
                    + "INNER JOIN \"tbLayout\" TARGETLAYOUT ON MAP.\"TargetLayoutGuid\" = TARGETLAYOUT.\"LayoutGuid\" "
                    + "AND (MAP.\"ProjectId\" = TARGETLAYOUT.\"ProjectId\" OR (MAP.\"ProjectId\" IS NULL AND TARGETLAYOUT.\"ProjectId\" IS NULL)) "
                    + "LEFT JOIN \"tbProjectCheckoutItem\" CHECKOUT ON MAP.\"MapperGuid\" = CHECKOUT.\"ElementGuid\" "
                    + "AND (MAP.\"ProjectId\" = CHECKOUT.\"ProjectId\" OR CHECKOUT.\"ProjectId\" IS NULL) "
                    + "WHERE ( MAP.\"ProjectId\" IS NULL OR MAP.\"ProjectId\" = " + projectId + ") AND INPUTLAYOUT.\"LayoutType\" <> 3 AND INPUTLAYOUT.\"LayoutType\" <> 4"
                    + " AND TARGETLAYOUT.\"LayoutType\" <> 3 AND TARGETLAYOUT.\"LayoutType\" <> 4";

            command = CommandAdjust(command);
            DataSet ds = Select(command);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0) {
                foreach (DataRow currentRow in ds.Tables[0].Rows) {
                    MapperTableVO mapper = LoadCurrentMapperTable(currentRow);
                    mapper.IsCheckoutItem = DAOContextManager.Instance.GetBoolValue(currentRow, "IsCheckoutItem", false);
                    mapper.UserIdCheckout = DAOContextManager.Instance.GetLongValue(currentRow, "UserIdCheckout", -1);
                    mappers.Add(mapper);
                }
            }
            return mappers;
        }

        public List<MapperTableVO> GetMappersByProjectId(Int64 projectId) {
            List<MapperTableVO> mappers = new List<MapperTableVO>();
            // No layout joins here, so mappers are returned whatever their layout types; the same
            // LEFT JOIN supplies the checkout columns.
            String command =
                "SELECT MAP.*, "
                    + "CASE WHEN CHECKOUT.\"UserId\" IS NULL "
                    + "THEN 0 "
                    + "ELSE 1 "
                    + "END  IsCheckoutItem, "
                    + "CHECKOUT.\"UserId\" UserIdCheckout "
                    + "FROM " + this.Table + " MAP "
                    + "LEFT JOIN \"tbProjectCheckoutItem\" CHECKOUT ON  MAP.\"MapperGuid\" = CHECKOUT.\"ElementGuid\" "
                    + "AND (MAP.\"ProjectId\" = CHECKOUT.\"ProjectId\" OR CHECKOUT.\"ProjectId\" IS NULL) "
                    + "WHERE MAP.\"ProjectId\" IS NULL OR MAP.\"ProjectId\" = " + projectId;

            command = CommandAdjust(command);
            DataSet ds = Select(command);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0) {
                foreach (DataRow currentRow in ds.Tables[0].Rows) {
                    MapperTableVO mapper = LoadCurrentMapperTable(currentRow);
                    // Only mappers for which LicenseController.VerifyIsBlockedMapper returns true
                    // are added to the result; the others are skipped entirely.
                    if (LicenseController.Instance.VerifyIsBlockedMapper(mapper.MapperGuid)) {
                        mapper.IsCheckoutItem = DAOContextManager.Instance.GetBoolValue(currentRow, "IsCheckoutItem", false);
                        mapper.UserIdCheckout = DAOContextManager.Instance.GetLongValue(currentRow, "UserIdCheckout", -1);
                        mappers.Add(mapper);
                    }
                }
            }
            return mappers;
        }

        // Obter os mappers pelo identificador do projeto:
        public List<MapperTableVO> GetMappersByProjectIdentifier(String projectIdentifier) {
            List<MapperTableVO> mappers = new List<MapperTableVO>();
            // The INNER JOIN on tbProject requires a non-null ProjectId, so mappers with a null
            // ProjectId are never returned here, unlike the other project queries. The identifier
            // is compared with IdentifierGuid after quote doubling.
            String command =
                "SELECT MAP.* "
                    + "FROM " + this.Table + " MAP "
                    + "INNER JOIN \"tbProject\" PROJECT ON MAP.\"ProjectId\" = PROJECT.\"Id\" "
                    + "WHERE PROJECT.\"IdentifierGuid\" = '" + EscapeSqlValue(projectIdentifier) + "'";

            command = CommandAdjust(command);
            // Uses SelectThrow rather than Select, as GetMappersException does.
            DataSet ds = SelectThrow(command);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0) {
                foreach (DataRow currentRow in ds.Tables[0].Rows) {
                    MapperTableVO mapper = LoadCurrentMapperTable(currentRow);
                    mappers.Add(mapper);
                }
            }
            return mappers;
        }

        public Boolean VerifyMapperExistsByName(String name, String mapperGuid, Int64 projectId) {
            // Returns true when another mapper with a different MapperGuid already has this name
            // in the project or with a null ProjectId. Passing the mapper's own guid therefore
            // excludes its own row; for example, renaming mapper A to "Orders" returns true only
            // if some mapper other than A already uses "Orders".
            String command = String.Format("SELECT * FROM {0} WHERE \"Name\" = '{1}' AND \"MapperGuid\" != '{2}' AND (\"ProjectId\" = {3} OR \"ProjectId\" IS NULL)", Table, EscapeSqlValue(name), EscapeSqlValue(mapperGuid), projectId);
            command = CommandAdjust(command);

            DataSet ds = Select(command);
            return ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0 && ds.Tables[0].Rows.Cast<DataRow>().Any();
        }

        public MapperTableVO GetMapperByIdAndProjectId(Int64 mapperId, Int64 projectId) {
            String command = String.Format("SELECT * FROM {0} WHERE \"Id\" = {1} AND (\"ProjectId\" = {2} OR \"ProjectId\" IS NULL)", this.Table, mapperId, projectId);
            command = CommandAdjust(command);

            DataSet ds = Select(command);
            // Only the first returned row is converted; null is returned when nothing matches.
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0) {
                foreach (DataRow currentRow in ds.Tables[0].Rows) {
                    MapperTableVO mapper = LoadCurrentMapperTable(currentRow);
                    return mapper;
                }
            }
            return null;
        }

        /// <summary>
        /// Counts the mappers that use the layout as input or as target, for the project or with a
        /// null layout ProjectId.
        /// </summary>
        public Boolean ExistsMapperByLayoutGuid(String layoutGuid, Int64 projectId) {
            try {
                String safeLayoutGuid = EscapeSqlValue(layoutGuid);
                // Unlike the listing queries, these joins accept a layout row with a null
                // ProjectId whatever the mapper's ProjectId is. The WHERE clause then matches the
                // guid on either side, with the project check applied to the layout on that side.
                String command =
                    "SELECT COUNT(MAPPER.\"Id\") "
                        + "FROM  " + this.Table + " MAPPER "
                        + "INNER JOIN \"tbLayout\" INPUTLAYOUT ON MAPPER.\"InputLayoutGuid\" = INPUTLAYOUT.\"LayoutGuid\" "
                        + "AND (MAPPER.\"ProjectId\" = INPUTLAYOUT.\"ProjectId\" OR INPUTLAYOUT.\"ProjectId\" IS NULL) "
                        + "INNER JOIN \"tbLayout\" TARGETLAYOUT ON MAPPER.\"TargetLayoutGuid\" = TARGETLAYOUT.\"LayoutGuid\" "
                        + "AND (MAPPER.\"ProjectId\" = TARGETLAYOUT.\"ProjectId\" OR TARGETLAYOUT.\"ProjectId\" IS NULL) "
                        + "WHERE (MAPPER.\"InputLayoutGuid\" = '" + safeLayoutGuid + "' AND (INPUTLAYOUT.\"ProjectId\" = " + projectId + " OR INPUTLAYOUT.\"ProjectId\" IS NULL)) OR "
                        + "(MAPPER.\"TargetLayoutGuid\" = '" + safeLayoutGuid + "' AND(TARGETLAYOUT.\"ProjectId\" = " + projectId + " OR TARGETLAYOUT.\"ProjectId\" IS NULL));";
                command = CommandAdjust(command);

                DataSet ds = Select(command);
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0) {
                    // COUNT yields one row with one cell; any count above zero means the layout is
                    // in use.
                    return Convert.ToInt32(ds.Tables[0].Rows[0][0]) > 0;
                }
            }
            catch (Exception) { }
            return false;
        }

        public IEnumerable<MapperTableVO> GetMappersByLayoutGuid(String layoutGuid, Int64 projectId) {
            // Starts as null and is created only when rows exist, so callers receive null both for
            // no matches and after a caught exception, never an empty list.
            List<MapperTableVO> mappers = null;
            try {
                // The {0} placeholder appears twice, so the escaped guid is tested against both
                // InputLayoutGuid and TargetLayoutGuid; {2} is the table name.
                String command = String.Format("SELECT * FROM {2} WHERE (\"InputLayoutGuid\" = '{0}' OR \"TargetLayoutGuid\" = '{0}') AND (\"ProjectId\" = {1} OR \"ProjectId\" IS NULL);",
                    EscapeSqlValue(layoutGuid), projectId, Table);
                command = CommandAdjust(command);

                DataSet ds = Select(command);
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0) {
                    mappers = new List<MapperTableVO>();
                    foreach (DataRow currentRow in ds.Tables[0].Rows) {
                        MapperTableVO mapper = LoadCurrentMapperTable(currentRow);
                        mappers.Add(mapper);
                    }
                }
                return mappers;
            }
            catch (Exception) { }
            return mappers;
        }

        /// <summary>
        /// Doubles every single quote so the value stays inside a quoted SQL literal, for example
        /// it's becomes it''s. A null input is returned as null; when concatenated into the command
        /// text, it contributes an empty string.
        /// </summary>
        private static String EscapeSqlValue(String value) {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Maps one result row to a MapperTableVO, with a fallback for each missing column: -1 for
        /// Id and ProjectId, an empty string for the text fields, false for IsXPathMapper and
        /// default(DateTime) for LastUpdateDate. Content is read from the ValueContent column.
        /// Checkout fields are not set here; callers whose query selects them fill them in
        /// afterwards.
        /// </summary>
        private MapperTableVO LoadCurrentMapperTable(DataRow currentRow) {
            MapperTableVO mapperTable = new MapperTableVO() {
                Id = DAOContextManager.Instance.GetIntValue(currentRow, "Id", -1),
                MapperGuid = DAOContextManager.Instance.GetStringValue(currentRow, "MapperGuid", ""),
                PackageGuid = DAOContextManager.Instance.GetStringValue(currentRow, "PackageGuid", ""),
                Name = DAOContextManager.Instance.GetStringValue(currentRow, "Name", ""),
                Description = DAOContextManager.Instance.GetStringValue(currentRow, "Description", ""),
                IsXPathMapper = DAOContextManager.Instance.GetBoolValue(currentRow, "IsXPathMapper", false),
                InputLayoutGuid = DAOContextManager.Instance.GetStringValue(currentRow, "InputLayoutGuid", ""),
                TargetLayoutGuid = DAOContextManager.Instance.GetStringValue(currentRow, "TargetLayoutGuid", ""),
                Content = DAOContextManager.Instance.GetStringValue(currentRow, "ValueContent", ""),
                ProjectId = DAOContextManager.Instance.GetLongValue(currentRow, "ProjectId", -1),
                LastUpdateDate = DAOContextManager.Instance.GetDateTimeValue(currentRow, "LastUpdateDate", default(DateTime))
            };
            return mapperTable;
        }
    }
}
