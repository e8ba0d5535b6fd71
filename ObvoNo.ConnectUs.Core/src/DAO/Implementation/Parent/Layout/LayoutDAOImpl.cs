/*
 * Reads and writes layout rows in the tbLayout table by building SQL text, passing it through the
 * inherited CommandAdjust, Select, LazyReader, Insert, Update and Delete helpers, and mapping
 * result rows to LayoutTableVO. Writes start from PopulateLayoutParameters, which turns the value
 * object into a column-to-value dictionary, and add a type map that supplies LastUpdateDate and
 * the NText ValueContent column. Reads all map rows through LoadCurrentLayoutTable. A negative
 * ProjectId on the value object is written as a NULL column, and every project-scoped lookup here
 * also matches NULL-project rows alongside the requested project. String values placed into SQL
 * text first pass through EscapeSqlLiteral, while numeric ids are concatenated directly.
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

namespace ObvoNo.ConnectUs.Core.DAO.Implementation.Parent.Layout
{
    public class LayoutDAOImpl : BaseDAO
    {
        /// <summary>
        /// Backing field for Table, so queries target tbLayout unless a caller assigns another name
        /// through the setter.
        /// </summary>
        private string _tableName = "tbLayout";
        protected override string Table
        {
            get { return _tableName; }
            set { _tableName = value; }
        }
        
        public LayoutDAOImpl(string connectionString, DbProviderTypeEnum dbProvider, bool isTransactionContext = false)
            : base(true, connectionString, dbProvider, isTransactionContext, "")
        {
        }

        #region Insert, Update and Delete

        public bool InsertLayout(LayoutTableVO layoutTable)
        {
            IDictionary<string, object> parameters = PopulateLayoutParameters(layoutTable);

            // Content is not in the parameter dictionary; it reaches the ValueContent column only
            // through this entry. The entry is typed NText so long layout bodies are not bound as
            // an ordinary string parameter. LastUpdateDate is stamped with the current local time.
            var typeMap = new Dictionary<string, ParameterDBVO>() { 
                {"LastUpdateDate", new ParameterDBVO(){ DbType = DbType.Date, Value = DateTime.Now}},
                {"ValueContent", new ParameterDBVO(){ DbType = DbType.String, ParamType = SmartDbInputTypeValueEnum.NText, Value =  layoutTable.Content}},
            };

            return Insert(parameters, typeMap, true);
        }

        public bool UpdateLayout(LayoutTableVO layoutTable)
        {
            IDictionary<string, object> parameters = PopulateLayoutParameters(layoutTable);

            if (parameters.ContainsKey("LayoutGuid"))
            {
                var projectIdEquals = "";
                var projectIdValue = parameters["ProjectId"];

                // A NULL column never matches "= value" in SQL, so a missing project needs IS
                // NULL. For example, ProjectId 7 gives "ProjectId" = 7, and a null dictionary
                // value gives "ProjectId" IS NULL.
                projectIdEquals = projectIdValue == null ? "\"ProjectId\" IS NULL" : "\"ProjectId\" = " + projectIdValue;
                // Rows are matched on LayoutGuid and project together, so the same GUID under
                // another project is left untouched. A GUID such as ab'c is written as 'ab''c'.
                var condition = "WHERE \"LayoutGuid\" = '" + EscapeSqlLiteral(parameters["LayoutGuid"]) + "' AND " + projectIdEquals;

                // LayoutGuid is removed only after it has been used in the condition, so it is not
                // sent as a column to set. ProjectId stays in the dictionary and is rewritten with
                // its current value.
                parameters.Remove("LayoutGuid");

                var typeMap = new Dictionary<string, ParameterDBVO>() { 
                    {"LastUpdateDate", new ParameterDBVO(){ DbType = DbType.Date, Value = DateTime.Now}},
                    {"ValueContent", new ParameterDBVO(){ DbType = DbType.String, ParamType = SmartDbInputTypeValueEnum.NText, Value =  layoutTable.Content}},
                };

                return Update(parameters, condition, typeMap);
            }

            return false;
        }

        private IDictionary<string, object> PopulateLayoutParameters(LayoutTableVO layoutTable)
        {
            IDictionary<String, object> parameters = new Dictionary<String, object>();

            // Id is added only when it is positive, so a new value object with Id 0 leaves the
            // column to the database.
            if (layoutTable.Id > 0)
            {
                parameters.Add("Id", layoutTable.Id);
            }

            parameters.Add("LayoutGuid", layoutTable.LayoutGuid);
            parameters.Add("Name", layoutTable.Name);
            // An empty or null description is stored as a single space rather than as an empty
            // value.
            parameters.Add("Description", String.IsNullOrEmpty(layoutTable.Description) ? " " : layoutTable.Description);
            // The enum is stored as its integer value and is cast back in LoadCurrentLayoutTable.
            parameters.Add("LayoutType", Convert.ToInt32(layoutTable.LayoutType));
            parameters.Add("PackageGuid", layoutTable.PackageGuid);
            parameters.Add("XmlShemaValidatorPath", layoutTable.XmlShemaValidatorPath ?? String.Empty);
            // Zero counts as a real project id. Only negative values such as -1 become a NULL
            // ProjectId.
            if (layoutTable.ProjectId > -1)
            {
                parameters.Add("ProjectId", layoutTable.ProjectId);
            }
            else
            {
                parameters.Add("ProjectId", null);
            }

            return parameters;
        }

        public bool DeleteLayout(long layoutId)
        {
            // The id is a long, so it is concatenated without quoting and cannot carry quote
            // characters into the condition.
            var condition = "WHERE \"Id\" = " + layoutId;

            return Delete(condition);
        }
        #endregion

        #region Verifies
        /// <summary>
        /// Checks whether any layout uses the package, either as a shared NULL-project row or, when
        /// projectId is given, in that project. With projectId null, only the NULL-project rows are
        /// considered, because the query closes the parenthesis after the IS NULL test.
        /// </summary>
        public bool HasLayoutByPackage(string packageGuid, long? projectId)
        {
            var query = string.Format("SELECT * FROM {0} WHERE \"PackageGuid\" = '{1}' AND (\"ProjectId\" IS NULL", Table, EscapeSqlLiteral(packageGuid));
            query += projectId.HasValue ? " OR \"ProjectId\" = " + projectId + ")" : ")";

            query = CommandAdjust(query);

            // The reader is opened with CommandBehavior.CloseConnection and the finally block also
            // calls CloseConnection, so the connection is released even when Read throws. The
            // method returns true as soon as a first row exists.
            using (var sdr = LazyReader(query, CommandBehavior.CloseConnection))
            {
                try
                {
                    return sdr.Read();
                }
                finally
                {
                    CloseConnection();
                }
            }
        }

        /// <summary>
        /// Finds another layout with the same name, excluding the layout's own GUID so that
        /// renaming a layout to its current name does not count as a clash. The name is checked
        /// against the project's layouts and the shared NULL-project ones.
        /// </summary>
        public bool VerifyLayoutExistsByName(string name, string layoutGuid, long projectId)
        {
            var query = string.Format("SELECT * FROM {0} WHERE \"LayoutGuid\" != '{1}' AND \"Name\" = '{2}' AND (\"ProjectId\" = {3} OR \"ProjectId\" IS NULL)",
                                        Table, EscapeSqlLiteral(layoutGuid), EscapeSqlLiteral(name), projectId);

            query = CommandAdjust(query);
            var dsOut = Select(query);

            return dsOut != null && dsOut.Tables.Count > 0 && dsOut.Tables[0].Rows.Count > 0 && dsOut.Tables[0].Rows.Cast<DataRow>().Any();
        }
        #endregion

        #region Getters

        public LayoutTableVO GetLayoutByGuidAndProjectId(string layoutGuid, long projectId)
        {
            var query = string.Format("SELECT * FROM {0} WHERE \"LayoutGuid\" = '{1}' AND (\"ProjectId\" = {2} OR \"ProjectId\" IS NULL)", Table, EscapeSqlLiteral(layoutGuid), projectId);

            query = CommandAdjust(query);
            var dsOut = Select(query);

            if (dsOut != null && dsOut.Tables.Count > 0 && dsOut.Tables[0].Rows.Count > 0)
            {
                // The loop returns on its first row. Without an ORDER BY, when both a project row
                // and a shared row match, which one comes back is up to the database.
                foreach (DataRow currentRow in dsOut.Tables[0].Rows)
                {
                    return LoadCurrentLayoutTable(currentRow);
                }
            }

            // Null is returned when no row matches.
            return null;
        }

        public LayoutTableVO GetLayoutByIdAndProjectId(long layoutId, long projectId)
        {
            var query = string.Format("SELECT * FROM {0} WHERE \"Id\" = {1} AND (\"ProjectId\" = {2} OR \"ProjectId\" IS NULL)", Table, layoutId, projectId);

            query = CommandAdjust(query);
            var dsOut = Select(query);

            if (dsOut != null && dsOut.Tables.Count > 0 && dsOut.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow currentRow in dsOut.Tables[0].Rows)
                {
                    return LoadCurrentLayoutTable(currentRow);
                }
            }

            return null;
        }

        public LayoutTableVO GetLayoutByGuidAndUndefiedProjectId(string layoutGuid, long projectId)
        {
            // The CASE sorts project-specific rows as 0 and NULL-project rows as 1, so a project's
            // own copy wins over the shared one. For example, with rows for project 5 and for
            // NULL, asking for project 5 returns the project 5 row, and asking for project 9
            // returns the shared row.
            var query = string.Format("SELECT * FROM {0} WHERE \"LayoutGuid\" = '{1}' AND (\"ProjectId\" = {2} OR \"ProjectId\" IS NULL) ORDER BY CASE WHEN \"ProjectId\" IS NULL THEN 1 ELSE 0 END", Table, EscapeSqlLiteral(layoutGuid), projectId);

            query = CommandAdjust(query);
            var dsOut = Select(query);

            if (dsOut != null && dsOut.Tables.Count > 0 && dsOut.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow currentRow in dsOut.Tables[0].Rows)
                {
                    return LoadCurrentLayoutTable(currentRow);
                }
            }

            return null;
        }

        public List<LayoutTableVO> GetLayouts()
        {
            var toReturn = new List<LayoutTableVO>();
            // This query skips CommandAdjust, unlike the other reads, and returns every row
            // regardless of project. An empty table gives an empty list, not null.
            var query = string.Format("SELECT * FROM {0}", Table);

            var dsOut = Select(query);

            if (dsOut != null && dsOut.Tables.Count > 0 && dsOut.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow currentRow in dsOut.Tables[0].Rows)
                {
                    var currentLayoutTable = LoadCurrentLayoutTable(currentRow);
                    toReturn.Add(currentLayoutTable);
                }
            }

            return toReturn;
        }

        public List<LayoutTableVO> GetLayoutsByProjectId(long projectId)
        {
            var toReturn = new List<LayoutTableVO>();

            // The LEFT JOIN keeps layouts with no checkout record and sets IsCheckoutItem to 1
            // only when a checkout UserId exists. The join pairs equal project ids, or two NULL
            // ones, since NULL = NULL is not true in SQL. A layout matched by several checkout
            // rows appears once per match.
            var query = "SELECT LAY.*, " +
                        "CASE WHEN CHECKOUT.\"UserId\" IS NULL " +
                        "THEN 0 " +
                        "ELSE 1 " +
                        "END  IsCheckoutItem, " +
                        "CHECKOUT.\"UserId\" UserIdCheckout " +
                        "FROM " + Table + " LAY " +
                        "LEFT JOIN \"tbProjectCheckoutItem\" CHECKOUT ON LAY.\"LayoutGuid\" = CHECKOUT.\"ElementGuid\" " +
                        "AND (LAY.\"ProjectId\" = CHECKOUT.\"ProjectId\" OR (LAY.\"ProjectId\" IS NULL AND CHECKOUT.\"ProjectId\" IS NULL))" +
                        "WHERE LAY.\"ProjectId\" = " + projectId + " OR LAY.\"ProjectId\" IS NULL";


            query = CommandAdjust(query);
            var dsOut = Select(query);

            if (dsOut != null && dsOut.Tables.Count > 0 && dsOut.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow currentRow in dsOut.Tables[0].Rows)
                {
                    var currentLayoutTable = LoadCurrentLayoutTable(currentRow);
                    currentLayoutTable.IsCheckoutItem = DAOContextManager.Instance.GetBoolValue(currentRow, "IsCheckoutItem", false);
                    // -1 is passed as the default for UserIdCheckout, for use where the LEFT JOIN
                    // found no checkout row.
                    currentLayoutTable.UserIdCheckout = DAOContextManager.Instance.GetLongValue(currentRow, "UserIdCheckout", -1);
                    toReturn.Add(currentLayoutTable);
                }
            }

            return toReturn;
        }

        /// <summary>
        /// Maps one row to a value object. Content is read from the ValueContent column, and
        /// LayoutType is cast from the stored integer, with -1 passed as its default.
        /// </summary>
        private LayoutTableVO LoadCurrentLayoutTable(DataRow currentRow)
        {
            var currentLayoutTable = new LayoutTableVO()
            {
                Id = DAOContextManager.Instance.GetIntValue(currentRow, "Id", -1),
                LayoutGuid = DAOContextManager.Instance.GetStringValue(currentRow, "LayoutGuid", String.Empty),
                Name = DAOContextManager.Instance.GetStringValue(currentRow, "Name", String.Empty),
                Description = DAOContextManager.Instance.GetStringValue(currentRow, "Description", String.Empty),
                LayoutType = (LayoutTypeEnum)DAOContextManager.Instance.GetIntValue(currentRow, "LayoutType", -1),
                Content = DAOContextManager.Instance.GetStringValue(currentRow, "ValueContent", String.Empty),
                PackageGuid = DAOContextManager.Instance.GetStringValue(currentRow, "PackageGuid", String.Empty),
                XmlShemaValidatorPath = DAOContextManager.Instance.GetStringValue(currentRow, "XmlShemaValidatorPath", String.Empty),
                ProjectId = DAOContextManager.Instance.GetLongValue(currentRow, "ProjectId", -1),
                LastUpdateDate = DAOContextManager.Instance.GetDateTimeValue(currentRow, "LastUpdateDate", default(DateTime))
            };

            return currentLayoutTable;
        }

        #endregion

        /// <summary>
        /// Doubles single quotes so a value stays inside its quoted SQL literal, so O'Neil becomes
        /// O''Neil. A null value returns null, which string.Format and concatenation insert as
        /// empty text.
        /// </summary>
        private static string EscapeSqlLiteral(object value)
        {
            return value == null ? null : value.ToString().Replace("'", "''");
        }
    }
}
