/*
 * Maps history records between HistoryVO objects and the tbHistory table, building the SQL text by
 * hand either for PostgreSQL or for the other providers. Writes go through
 * PopulateHistoryParameters, which turns the set fields into a column-to-text dictionary for the
 * inherited Insert and Update. Reads join tbUser to pick up the user name and pass each row to
 * LoadHistory. The provider type saved at construction decides on every call whether identifiers
 * are double-quoted and schema-qualified, which PostgreSQL needs for its mixed-case names.
 */
using System;
using System.Collections.Generic;
using System.Data;
using ObvoNo.Map4Connect.DAO.Implementation.Base;
using ObvoNo.Map4Connect.DAO.Parent;
using ObvoNo.Map4Connect.Interface.ValueObject.Configuration;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Parent;

namespace ObvoNo.Map4Connect.DAO.Implementation.Parent.History
{
    /// <summary>
    /// DAO class History operations
    /// </summary>
    public class HistoryDAOImpl : BaseDAO
    {
        /// <summary>
        /// Database table name
        /// </summary>
        private const string TableName = "tbHistory";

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
        public HistoryDAOImpl(string connectionString, DbProviderTypeEnum dbProvider, bool isTransactionContext = false)
            : base(connectionString, dbProvider, isTransactionContext)
        {
            // Kept so that each query can pick its dialect. PostgreSQL folds unquoted identifiers
            // to lower case, so its statements quote names such as "Id".
            this._dbProviderType = dbProvider;
        }

        /// <summary>
        /// Add new history information to database
        /// </summary>
        /// <param name="history">history information to add</param>
        /// <returns>true if success or false / exception if not</returns>
        public bool InsertHistory(HistoryVO history)
        {
            // Only fields that pass the filters in PopulateHistoryParameters become columns, and
            // an Id above zero is among them, so it is sent as a column value too.
            IDictionary<string, string> parameters = PopulateHistoryParameters(history);
            return Insert(TableName, parameters);
        }

        /// <summary>
        /// Update existing history in database
        /// </summary>
        /// <param name="history">history information to update</param>
        /// <returns>true if success or false / exception if not</returns>
        public bool UpdateHistory(HistoryVO history)
        {
            IDictionary<string, string> parameters = PopulateHistoryParameters(history);

            // Without an Id above zero the dictionary has no Id key, so nothing is updated and
            // false is returned.
            if (parameters.ContainsKey("Id"))
            {
                // The condition is built before Id is removed; providers other than PostgreSQL use
                // the bare column name.
                string condition = string.Format(_dbProviderType != DbProviderTypeEnum.PostgreSQL ? "WHERE Id = {0}" : @"WHERE ""Id"" = {0}", parameters["Id"]);
                // Id is removed so that it is not written back as a SET column. For example, Id 5
                // with ProjectId 0 gives the condition WHERE Id = 5, and the update holds only
                // TypeChange plus any non-empty strings.
                parameters.Remove("Id");
                return Update(TableName, parameters, condition);
            }

            return false;
        }

        /// <summary>
        /// Populate parameters based on history object
        /// </summary>
        /// <param name="history">history generic tasble vo object</param>
        /// <returns>IDictionary with parameters</returns>
        private IDictionary<string, string> PopulateHistoryParameters(HistoryVO history)
        {
            IDictionary<string, string> parameters = new Dictionary<string, string>();

            // Zero or negative numbers and null or empty strings are left out. An update therefore
            // never overwrites those columns with blanks, and an insert does not supply them.
            if (history.Id > 0)
                parameters.Add(new KeyValuePair<string, string>("Id", history.Id.ToString()));

            if (history.ProjectId > 0)
                parameters.Add(new KeyValuePair<string, string>("ProjectId", history.ProjectId.ToString()));

            if (history.UserId > 0)
                parameters.Add(new KeyValuePair<string, string>("UserId", history.UserId.ToString()));

            if (!String.IsNullOrEmpty(history.ElementGuid))
                parameters.Add(new KeyValuePair<string, string>("ElementGuid", history.ElementGuid));

            if (!String.IsNullOrEmpty(history.ElementName))
                parameters.Add(new KeyValuePair<string, string>("ElementName", history.ElementName));

            if (!String.IsNullOrEmpty(history.Description))
                parameters.Add(new KeyValuePair<string, string>("Description", history.Description));

            if (!String.IsNullOrEmpty(history.ChangedContent))
                parameters.Add(new KeyValuePair<string, string>("ChangedContent", history.ChangedContent));


            // TypeChange is always added as the enum's integer value in text, so every insert and
            // update writes it, even when it holds its default.
            parameters.Add(new KeyValuePair<string, string>("TypeChange", Convert.ToInt32(history.TypeChange).ToString()));

            return parameters;
        }

        public bool DeleteHistory(int historyId)
        {
            // historyId is an int, so formatting it straight into the condition needs no quoting
            // or escaping.
            string condition = string.Format(_dbProviderType != DbProviderTypeEnum.PostgreSQL ? "WHERE Id = {0}" : @"WHERE ""Id"" = {0}", historyId);
            return Delete(TableName, condition);
        }

        /// <summary>
        /// Retrieves all history records in database
        /// </summary>
        public List<HistoryVO> GetHistories()
        {
            var histories = new List<HistoryVO>();

            // The inner join drops any history whose UserId has no matching tbUser row, so such
            // records are never returned.
            string sql = _dbProviderType != DbProviderTypeEnum.PostgreSQL
                             ? @"SELECT Hist.*, Usr.UserName FROM tbHistory Hist INNER JOIN tbUser Usr ON Usr.Id = Hist.UserId;"
                             : @"SELECT public.""tbHistory"".*, public.""tbUser"".""UserName"" FROM public.""tbHistory"" INNER JOIN public.""tbUser"" ON (public.""tbUser"".""Id"" = public.""tbHistory"".""UserId"");";

            DataSet data = Select(sql);

            // A null result, or one with no tables or no rows, leaves the list empty, so callers
            // get an empty list and never null.
            if (data != null && data.Tables.Count > 0 && data.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow row in data.Tables[0].Rows)
                {
                    // Rows are converted in the order the result returns them; no sorting is
                    // applied here.
                    HistoryVO currentHistory = LoadHistory(row);
                    histories.Add(currentHistory);
                }
            }

            return histories;
        }


        /// <summary>
        /// Retrieves all history records in database based on ElementGuid + ProjectID
        /// </summary>
        /// <param name="elementGuid">Identification guid element</param>
        /// <param name="projectId">Project identification number</param>
        public List<HistoryVO> GetHistoriesByElementGuidAndProjectId(string elementGuid, int projectId)
        {
            var histories = new List<HistoryVO>();
            string sql;
            if (_dbProviderType != DbProviderTypeEnum.PostgreSQL)
            {
               // The GUID is wrapped in quotes and escaped, while projectId is an int and is
               // inserted as it is.
               sql = string.Format(@"SELECT Hist.*, Usr.UserName FROM tbHistory Hist INNER JOIN tbUser Usr ON Usr.Id = Hist.UserId WHERE Hist.ProjectId = {0} AND Hist.ElementGuid = '{1}'", projectId, EscapeSqlValue(elementGuid));
            }
            else
            {
                // The PostgreSQL form also qualifies each table with the public schema and quotes
                // every identifier so that the mixed-case names match.
                sql = string.Format(@"SELECT public.""tbHistory"".*, public.""tbUser"".""UserName"" FROM public.""tbHistory"" INNER JOIN public.""tbUser"" ON (public.""tbUser"".""Id"" = public.""tbHistory"".""UserId"") WHERE public.""tbHistory"".""ProjectId"" = {0} AND public.""tbHistory"".""ElementGuid"" = '{1}';", projectId, EscapeSqlValue(elementGuid));
            }

            DataSet data = Select(sql);

            if (data != null && data.Tables.Count > 0 && data.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow row in data.Tables[0].Rows)
                {
                    HistoryVO currentHistory = LoadHistory(row);
                    histories.Add(currentHistory);
                }
            }

            return histories;
        }

        /// <summary>
        /// Retrieves all history records by project id
        /// </summary>
        /// <param name="projectId">Project identification number</param>
        public List<HistoryVO> GetHistoriesByProjectId(int projectId)
        {
            var histories = new List<HistoryVO>();
            string sql;
            if (_dbProviderType != DbProviderTypeEnum.PostgreSQL)
            {
                // This is the same join as in GetHistories, narrowed to one project and with no
                // GUID filter.
                sql = string.Format(@"SELECT Hist.*, Usr.UserName FROM tbHistory Hist INNER JOIN tbUser Usr ON Usr.Id = Hist.UserId WHERE Hist.ProjectId = {0}", projectId);
            }
            else
            {
                sql = string.Format(@"SELECT public.""tbHistory"".*, public.""tbUser"".""UserName"" FROM public.""tbHistory"" INNER JOIN public.""tbUser"" ON (public.""tbUser"".""Id"" = public.""tbHistory"".""UserId"") WHERE public.""tbHistory"".""ProjectId"" = {0};", projectId);
            }

            DataSet data = Select(sql);

            if (data != null && data.Tables.Count > 0 && data.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow row in data.Tables[0].Rows)
                {
                    HistoryVO currentHistory = LoadHistory(row);
                    histories.Add(currentHistory);
                }
            }

            return histories;
        }

        /// <summary>
        /// load current history object
        /// </summary>
        /// <param name="currentRow">Current data row</param>
        /// <returns>History object</returns>
        private HistoryVO LoadHistory(DataRow currentRow)
        {
            // Each field reads its column by name and passes a fallback as the last argument: -1
            // for numbers, an empty string for text and new DateTime(), which is
            // DateTime.MinValue, for the date. A TypeChange of -1 is cast to the enum without a
            // check, because C# allows values that match no member.
            return new HistoryVO
                       {
                           Id = DAOContextManager.Instance.GetLongValue(currentRow, "Id", -1),
                           ProjectId = DAOContextManager.Instance.GetLongValue(currentRow, "ProjectId", -1),
                           UserId = DAOContextManager.Instance.GetLongValue(currentRow, "UserId", -1),
                           UserName = DAOContextManager.Instance.GetStringValue(currentRow, "UserName", ""),
                           ElementGuid = DAOContextManager.Instance.GetStringValue(currentRow, "ElementGuid", ""),
                           ElementName = DAOContextManager.Instance.GetStringValue(currentRow, "ElementName", ""),
                           TypeChange = (TypeChangeEnum)DAOContextManager.Instance.GetIntValue(currentRow, "TypeChange", -1),
                           Description = DAOContextManager.Instance.GetStringValue(currentRow, "Description", ""),
                           ChangedContent = DAOContextManager.Instance.GetStringValue(currentRow, "ChangedContent", ""),
                           CreatedDate = DAOContextManager.Instance.GetDateTimeValue(currentRow, "CreatedDate", new DateTime()),
                       };
        }

        /// <summary>
        /// Escapes a text value placed inside a quoted SQL literal
        /// </summary>
        /// <param name="value">text value</param>
        /// <returns>escaped value</returns>
        private static string EscapeSqlValue(string value)
        {
            // Doubling each single quote keeps the text inside its quoted literal, so a'b becomes
            // a''b. Null stays null, and string.Format renders null as empty, so the query then
            // compares against ''.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
