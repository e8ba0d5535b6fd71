/*
 * Maps layout records between LayoutTableVO objects and the tbLayout table, building SQL text in
 * one of two dialects and handing it to the inherited Insert, Update, Delete and Select helpers.
 * For PostgreSQL, identifiers are double-quoted and the table is qualified with the public schema;
 * other providers get bare names. Writes go through PopulateLayoutParameters, which flattens a
 * layout into column-name/string pairs and encrypts its content. Reads go through
 * LoadCurrentLayoutTable, which rebuilds the object from a DataRow and decrypts content that
 * carries the "M4C" prefix. A ProjectId of -1 or less means the layout has no project: it is
 * written as null and matched with IS NULL.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ObvoNo.Map4Connect.DAO.Implementation.Base;
using ObvoNo.Map4Connect.DAO.Parent;
using ObvoNo.Map4Connect.Helper.General;
using ObvoNo.Map4Connect.Interface.ValueObject.Configuration;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Parent;

namespace ObvoNo.Map4Connect.DAO.Implementation.Parent.Layout
{
    /// <summary>
    /// DAO class Layout operations
    /// </summary>
    public class LayoutDAOImpl : BaseDAO
    {
        /// <summary>
        /// Database table name
        /// </summary>
        private const string TableName = "tbLayout";

        /// <summary>
        /// Check database provider
        /// </summary>
        private readonly DbProviderTypeEnum _dbProviderType;

        /// <summary>
        /// Class Constructor with parameters
        /// </summary>
        /// <param name="connectionString">>Default database connection string</param>
        /// <param name="dbProvider">Database provider type</param>
        /// <param name="isTransactionContext">Indicates a transaction context</param>
        public LayoutDAOImpl(string connectionString, DbProviderTypeEnum dbProvider, bool isTransactionContext = false)
            : base(connectionString, dbProvider, isTransactionContext)
        {
            // The provider is kept here as well as being passed to the base class, because every
            // method in this class reads it to choose between bare identifiers and PostgreSQL's
            // quoted, schema-qualified ones.
            this._dbProviderType = dbProvider;
        }

        /// <summary>
        /// Add new layout to database
        /// </summary>
        /// <param name="layoutTable">layout information to add</param>
        /// <returns>true if success or false / exception if not</returns>
        public bool InsertLayout(LayoutTableVO layoutTable)
        {
            // The dictionary keys are used as column names, so the inserted row receives every
            // column that PopulateLayoutParameters adds, including the encrypted ValueContent.
            IDictionary<string, string> parameters = PopulateLayoutParameters(layoutTable);
            return Insert(TableName, parameters);
        }

        /// <summary>
        /// Update existing layout in database
        /// </summary>
        /// <param name="layoutTable">layout information to update</param>
        /// <returns>true if success or false / exception if not</returns>
        public bool UpdateLayout(LayoutTableVO layoutTable)
        {
            // The same flattening as for insert is used here, so the ProjectId value is either a
            // number or the literal text "null".
            IDictionary<string, string> parameters = PopulateLayoutParameters(layoutTable);

            if (parameters.ContainsKey("LayoutGuid"))
            {
                string condition = null;

                if (_dbProviderType != DbProviderTypeEnum.PostgreSQL)
                {
                    // When a project is set, both keys are matched. For example, guid "abc" and
                    // ProjectId 7 give WHERE LayoutGuid = 'abc' AND ProjectId = 7. With "null",
                    // only the guid is matched, so every row sharing that guid is updated whatever
                    // its project.
                    if (parameters["ProjectId"] != "null")
                        condition = string.Format(@"WHERE LayoutGuid = '{0}' AND ProjectId = {1}", EscapeSqlValue(parameters["LayoutGuid"]), parameters["ProjectId"]);
                    else
                        condition = string.Format(@"WHERE LayoutGuid = '{0}'", EscapeSqlValue(parameters["LayoutGuid"]));

                }
                else
                {
                    // This is the same choice as above, but with double-quoted column names, which
                    // PostgreSQL needs to keep the mixed-case identifiers.
                    if (parameters["ProjectId"] != "null")
                        condition = string.Format(@"WHERE ""LayoutGuid"" = '{0}' AND ""ProjectId"" = {1}", EscapeSqlValue(parameters["LayoutGuid"]), parameters["ProjectId"]);
                    else
                        condition = string.Format(@"WHERE ""LayoutGuid"" = '{0}'", EscapeSqlValue(parameters["LayoutGuid"]));
                }

                // LayoutGuid is used only in the WHERE clause, so it is removed to keep it out of
                // the columns that get assigned. The removal must come after the condition is
                // built, because the condition reads the value from the dictionary.
                parameters.Remove("LayoutGuid");
                return Update(TableName, parameters, condition);
            }

            return false;
        }

        /// <summary>
        /// Populate parameters based on layout object
        /// </summary>
        /// <param name="layoutTable">layout generic tasble vo object</param>
        /// <returns>IDictionary with parameters</returns>
        private IDictionary<string, string> PopulateLayoutParameters(LayoutTableVO layoutTable)
        {
            // Each value is stored as text because Insert and Update receive plain strings. The
            // encoding of each value therefore decides how it reaches the database.
            IDictionary<string, string> parameters = new Dictionary<string, string>();

            // Id is added only when it is positive, so a new layout with Id 0 leaves the column
            // out of the insert.
            if (layoutTable.Id > 0)
                parameters.Add(new KeyValuePair<string, string>("Id", layoutTable.Id.ToString()));

            parameters.Add(new KeyValuePair<string, string>("LayoutGuid", layoutTable.LayoutGuid));
            parameters.Add(new KeyValuePair<string, string>("Name", layoutTable.Name));
            parameters.Add(new KeyValuePair<string, string>("Description", layoutTable.Description));
            // The enum is stored as its underlying integer, so a LayoutType whose value is 2 is
            // written as "2". LoadCurrentLayoutTable casts it back the same way.
            parameters.Add(new KeyValuePair<string, string>("LayoutType", Convert.ToInt32(layoutTable.LayoutType).ToString()));
            parameters.Add(new KeyValuePair<string, string>("PackageGuid", layoutTable.PackageGuid));
            // A null validator path is written as an empty string rather than a null value.
            parameters.Add(new KeyValuePair<string, string>("XmlShemaValidatorPath", layoutTable.XmlShemaValidatorPath ?? ""));
            // Any ProjectId of 0 or more is written as its number. Anything lower becomes the text
            // "null", which UpdateLayout checks for when it chooses its WHERE clause.
            parameters.Add(layoutTable.ProjectId > -1 ? new KeyValuePair<string, string>("ProjectId", layoutTable.ProjectId.ToString()) : new KeyValuePair<string, string>("ProjectId", "null"));
            // Only the date part is kept. A layout updated at 14:30 on the 5th of a month is
            // stored as that day with no time.
            parameters.Add(new KeyValuePair<string, string>("LastUpdateDate", layoutTable.LastUpdateDate.ToString("yyyy-MM-dd")));

            // The content is encrypted before it is written. On the way back,
            // LoadCurrentLayoutTable decrypts only values that start with "M4C", so stored content
            // without that prefix is read back as it is.
            string valueContent = UtilHelper.EncryptValue(layoutTable.ValueContent);
            parameters.Add(new KeyValuePair<string, string>("ValueContent", valueContent));

            return parameters;
        }

        public bool DeleteLayout(long layoutId)
        {
            // The id is a long formatted as a number, so it needs no quoting or escaping. Only the
            // quoting of the column name changes with the provider.
            string condition = string.Format(_dbProviderType != DbProviderTypeEnum.PostgreSQL ? "WHERE Id = {0}" : @"WHERE ""Id"" = {0}", layoutId);
            return Delete(TableName, condition);
        }

        /// <summary>
        /// Verify if a layout already exists in the database based on name and guid
        /// </summary>
        /// <param name="name">layout name</param>
        /// <param name="layoutGuid">layout guid</param>
        /// <param name="projectId">Project identifiaction number</param>
        /// <returns>true if exists or false if doesn't</returns>
        public bool VerifyLayoutExistsByName(string name, string layoutGuid, long projectId)
        {
            // The guid test leaves out the layout being checked. That lets a layout keep its own
            // name when it is saved again, while a different layout with the same name in the
            // project still counts. projectId is placed in the text as a plain number.
            string sql = _dbProviderType != DbProviderTypeEnum.PostgreSQL
                             ? string.Format(
                                 @"SELECT * FROM tbLayout WHERE Name = '{0}' AND LayoutGuid != '{1}' AND ProjectId = {2}",
                                 EscapeSqlValue(name), EscapeSqlValue(layoutGuid), projectId)
                             : string.Format(
                                 @"SELECT * FROM public.""tbLayout"" WHERE ""Name"" = '{0}' AND ""LayoutGuid"" != '{1}' AND ""ProjectId"" = {2}",
                                 EscapeSqlValue(name), EscapeSqlValue(layoutGuid), projectId);

            DataSet data = Select(sql);

            // The first three checks guard against a null result or a missing table; a result with
            // any row counts as a match.
            return data != null && data.Tables.Count > 0 && data.Tables[0].Rows.Count > 0 && data.Tables[0].Rows.Cast<DataRow>().Any();
        }

        /// <summary>
        /// Retrieves a layout by layout guid and project id
        /// </summary>
        /// <param name="layoutGuid">layout guid</param>
        /// <param name="projectId">project id</param>
        /// <returns>Layout reference if exists or null if not</returns>
        public LayoutTableVO GetLayoutByGuidAndProjectId(string layoutGuid, long projectId)
        {
            string sql;
            if (_dbProviderType != DbProviderTypeEnum.PostgreSQL)
            {
                // A projectId of -1 or less switches the filter to IS NULL, matching the
                // convention that PopulateLayoutParameters uses when writing.
                sql = projectId > -1
                          ?
                    string.Format(@"SELECT * FROM tbLayout WHERE LayoutGuid = '{0}' and ProjectId = {1}", EscapeSqlValue(layoutGuid),
                                  projectId)
                          : string.Format(@"SELECT * FROM tbLayout WHERE LayoutGuid = '{0}' and ProjectId IS NULL",
                                          EscapeSqlValue(layoutGuid));
            }
            else
            {
                sql = projectId > -1
                          ? string.Format(
                              @"SELECT * FROM public.""tbLayout"" WHERE ""LayoutGuid"" = '{0}' and ""ProjectId"" = {1}",
                              EscapeSqlValue(layoutGuid), projectId)
                          : string.Format(
                              @"SELECT * FROM public.""tbLayout"" WHERE ""LayoutGuid"" = '{0}' and ""ProjectId"" IS NULL",
                              EscapeSqlValue(layoutGuid));
            }

            DataSet data = Select(sql);

            if (data != null && data.Tables.Count > 0 && data.Tables[0].Rows.Count > 0)
            {
                // The loop returns from its first pass, so only the first returned row is loaded.
                // With no rows, the method falls through to null.
                foreach (DataRow row in data.Tables[0].Rows)
                    return LoadCurrentLayoutTable(row);
            }

            return null;
        }

        /// <summary>
        /// Retrieves a layout by layout id and project id
        /// </summary>
        /// <param name="layoutId">layout id</param>
        /// <param name="projectId">project id</param>
        /// <returns>Layout reference if exists or null if not</returns>
        public LayoutTableVO GetLayoutByIdAndProjectId(long layoutId, long projectId)
        {
            string sql;
            if (_dbProviderType != DbProviderTypeEnum.PostgreSQL)
            {
                // This works like the guid lookup but matches on the numeric Id, so no escaping is
                // needed.
                sql = projectId > -1
                          ?
                    string.Format(@"SELECT * FROM tbLayout WHERE Id = {0} and ProjectId = {1}", layoutId, projectId)
                          : string.Format(@"SELECT * FROM tbLayout WHERE Id = {0} and ProjectId IS NULL", layoutId);
            }
            else
            {
                sql = projectId > -1
                          ? string.Format(@"SELECT * FROM public.""tbLayout"" WHERE ""Id"" = {0} and ""ProjectId"" = {1}",
                                          layoutId, projectId)
                          : string.Format(
                              @"SELECT * FROM public.""tbLayout"" WHERE ""Id"" = {0} and ""ProjectId"" IS NULL", layoutId);
            }

            DataSet data = Select(sql);

            if (data != null && data.Tables.Count > 0 && data.Tables[0].Rows.Count > 0)
            {
                // Only the first row is returned. The method yields null when the Select result is
                // null, has no table or has no rows.
                foreach (DataRow row in data.Tables[0].Rows)
                    return LoadCurrentLayoutTable(row);
            }

            return null;
        }

		/// <summary>
        /// Retrieves a layout by layout guid and project id, and if it doesnt exits incorrectly in
		/// the project layouts, returns it as proprietary layout
        /// </summary>
        /// <param name="layoutGuid">layout guid</param>
        /// <param name="projectId">project id</param>
        /// <returns>Layout reference if exists or null if not</returns>
        public LayoutTableVO GetLayoutByGuidAndUndefiedProjectId(string layoutGuid, long projectId)
        {
            string sql;
            if (_dbProviderType != DbProviderTypeEnum.PostgreSQL)
            {
                // The filter accepts rows for the project or rows with no project. The ORDER BY
                // sorts project rows (0) ahead of null-project rows (1). For example, with
                // projectId 5 and rows for both 5 and NULL, the project 5 row comes first; if only
                // the NULL row exists, that row is returned.
                sql = projectId > -1
                          ?
                    string.Format(@"SELECT * FROM tbLayout WHERE LayoutGuid = '{0}' AND (ProjectId = {1} OR ProjectId IS NULL) ORDER BY CASE WHEN ProjectId IS NULL THEN 1 ELSE 0 END", EscapeSqlValue(layoutGuid),
                                  projectId)
                          : string.Format(@"SELECT * FROM tbLayout WHERE LayoutGuid = '{0}' AND ProjectId IS NULL",
                                          EscapeSqlValue(layoutGuid));
            }
            else
            {
				sql = projectId > -1
						  ? string.Format(
							  @"SELECT * FROM public.""tbLayout"" WHERE ""LayoutGuid"" = '{0}' and (""ProjectId"" = {1} OR ""ProjectId"" IS NULL) ORDER BY CASE WHEN ""ProjectId"" IS NULL THEN 1 ELSE 0 END",
							  EscapeSqlValue(layoutGuid), projectId)
						  : string.Format(
							  @"SELECT * FROM public.""tbLayout"" WHERE ""LayoutGuid"" = '{0}' and ""ProjectId"" IS NULL",
							  EscapeSqlValue(layoutGuid));
            }


            DataSet data = Select(sql);

            if (data != null && data.Tables.Count > 0 && data.Tables[0].Rows.Count > 0)
            {
                // Returning on the first row is what makes the ORDER BY above act as a preference:
                // a project-specific layout wins over one with no project.
                foreach (DataRow row in data.Tables[0].Rows)
                    return LoadCurrentLayoutTable(row);
            }

            return null;
        }

        /// <summary>
        /// Retrieves all layout in database
        /// </summary>
        public List<LayoutTableVO> GetLayouts()
        {
            // An empty list, not null, is returned when nothing is found.
            var layouts = new List<LayoutTableVO>();

            // All columns of every row are read, with no project filter, so layouts with and
            // without a project are both included.
            string sql = _dbProviderType != DbProviderTypeEnum.PostgreSQL
                             ? @"SELECT * FROM tbLayout"
                             : @"SELECT * FROM public.""tbLayout""";

            DataSet data = Select(sql);

            if (data != null && data.Tables.Count > 0 && data.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow row in data.Tables[0].Rows)
                {
                    LayoutTableVO currentLayout = LoadCurrentLayoutTable(row);
                    layouts.Add(currentLayout);
                }
            }

            return layouts;
        }

        /// <summary>
        /// Retrieves some layouts based on project id
        /// </summary>
        /// <param name="projectId">Project id used to restrict records</param>
        /// <returns>List of LayoutTable entities</returns>
        public List<LayoutTableVO> GetLayoutsByProjectId(long projectId)
        {
            var layouts = new List<LayoutTableVO>();

            string sql;
            if (_dbProviderType != DbProviderTypeEnum.PostgreSQL)
            {
                // A LEFT JOIN keeps layouts that have no checkout entry. IsCheckoutItem becomes 1
                // when a checkout row with the same project and a matching ElementGuid exists, and
                // UserIdCheckout carries that row's user. DISTINCT collapses rows that would
                // otherwise repeat.
                sql = @"SELECT DISTINCT LAY.*, " +
                      "CASE WHEN CHECKOUT." + @"""UserId"" IS NULL " + 
                      "THEN 0 " +
                      "ELSE 1 " +
                      "END " + " IsCheckoutItem, " +
                      "CHECKOUT." + @"""UserId"" " + "UserIdCheckout " + 
                      "FROM tbLayout LAY " +
                      "LEFT JOIN " + @"""tbProjectCheckoutItem"" CHECKOUT ON LAY." + @"""ProjectId"" = CHECKOUT." + @"""ProjectId"" AND " +
                      " LAY." + @"""LayoutGuid"" = CHECKOUT." + @"""ElementGuid"" " +
                      @"WHERE LAY." + @"""ProjectId"" = " + projectId;
            }
            else
            {
                // The PostgreSQL form uses correlated subqueries instead of a join: EXISTS decides
                // IsCheckoutItem, and LIMIT 1 picks a single UserId if several checkout rows
                // match. Its WHERE clause also includes layouts whose ProjectId is null.
                sql = string.Format(@"SELECT DISTINCT public.""tbLayout"".*, (SELECT CASE WHEN EXISTS(SELECT ""Id"" FROM public.""tbProjectCheckoutItem"" WHERE ""ProjectId"" = {0} " +
                                     @"AND ""ElementGuid"" = public.""tbLayout"".""LayoutGuid"") THEN 1 ELSE 0 END) IsCheckoutItem, " +
                                     @"(SELECT ""UserId"" FROM public.""tbProjectCheckoutItem"" WHERE ""ProjectId"" = {0} " +
                                     @"AND ""ElementGuid"" = public.""tbLayout"".""LayoutGuid"" LIMIT 1) UserIdCheckout " +
                                     @"FROM public.""tbLayout"" WHERE public.""tbLayout"".""ProjectId"" = {0} OR public.""tbLayout"".""ProjectId"" IS NULL", projectId);
            }

            DataSet data = Select(sql);

            if (data != null && data.Tables.Count > 0 && data.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow row in data.Tables[0].Rows)
                {
                    // Each row is loaded inside its own try, so a row that throws is left out and
                    // the remaining rows are still added to the list.
                    try
                    {
                        LayoutTableVO currentLayout = LoadCurrentLayoutTable(row);
                        // These two columns exist only in this query's result. They default to
                        // false and -1 when the value cannot be read, and are set after the shared
                        // loader runs because LoadCurrentLayoutTable does not read them.
                        currentLayout.IsCheckoutItem = DAOContextManager.Instance.GetBoolValue(row, "IsCheckoutItem", false);
                        currentLayout.UserIdCheckout = DAOContextManager.Instance.GetLongValue(row, "UserIdCheckout", -1);
                        layouts.Add(currentLayout);
                    }
                    catch (Exception)
                    {
                        
                    }
                }
            }

            return layouts;
        }

        /// <summary>
        /// load current layout table object
        /// </summary>
        /// <param name="currentRow">Current datarow</param>
        /// <returns>LayoutTable object</returns>
        private LayoutTableVO LoadCurrentLayoutTable(DataRow currentRow)
        {
            // Each read passes a fallback: -1 for the numeric ids and the type, an empty string
            // for text, and DateTime.MinValue for the date. The ProjectId fallback of -1 matches
            // the no-project convention used when writing.
            var layout = new LayoutTableVO
                             {
                                 Id = DAOContextManager.Instance.GetIntValue(currentRow, "Id", -1),
                                 LayoutGuid = DAOContextManager.Instance.GetStringValue(currentRow, "LayoutGuid", ""),
                                 Name = DAOContextManager.Instance.GetStringValue(currentRow, "Name", ""),
                                 Description = DAOContextManager.Instance.GetStringValue(currentRow, "Description", ""),
                                 LayoutType = (LayoutTypeEnum) DAOContextManager.Instance.GetIntValue(currentRow, "LayoutType", -1),
                                 ValueContent = DAOContextManager.Instance.GetStringValue(currentRow, "ValueContent", ""),
                                 PackageGuid = DAOContextManager.Instance.GetStringValue(currentRow, "PackageGuid", ""),
                                 XmlShemaValidatorPath = DAOContextManager.Instance.GetStringValue(currentRow, "XmlShemaValidatorPath", ""),
                                 ProjectId = DAOContextManager.Instance.GetLongValue(currentRow, "ProjectId", -1),
								 LastUpdateDate = DAOContextManager.Instance.GetDateTimeValue(currentRow, "LastUpdateDate", DateTime.MinValue)
                             };

            // Only content that begins with "M4C" goes through decryption. Any other content is
            // returned exactly as read, and StartsWith relies on the loader having supplied a
            // non-null string.
            if (layout.ValueContent.StartsWith("M4C"))
                layout.ValueContent = UtilHelper.DecryptValue(layout.ValueContent);

            return layout;
        }

        /// <summary>
        /// Escapes a text value placed inside a quoted SQL literal
        /// </summary>
        /// <param name="value">text value</param>
        /// <returns>escaped value</returns>
        private static string EscapeSqlValue(string value)
        {
            // Single quotes are doubled so the text stays inside its quoted literal; for example
            // it's becomes it''s. A null input returns null, which string.Format writes as empty
            // text.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
