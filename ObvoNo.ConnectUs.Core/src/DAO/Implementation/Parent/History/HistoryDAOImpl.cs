/*
 * Keeps history entries recording who changed which element, how, and in which project. Writes go
 * through PopulateHistoryParameters, which drops unset ids and empty texts and always carries
 * TypeChange as an integer; updates key on a positive Id. Reads join each entry with the user
 * table to add UserName and map rows through LoadHistory, and the project-scoped reads also return
 * entries with no project. A user's entries can be deleted or kept with UserId set to null, and
 * once nulled the inner joins no longer return them.
 */
using ObvoNo.ConnectUs.Core.DAO.Implementation.Base;
using ObvoNo.ConnectUs.Core.DAO.Parent;
using ObvoNo.ConnectUs.Core.Helper.Parent;
using ObvoNo.ConnectUs.Core.Interface.DAO.Parent.History;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.Configuration;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent;
using System;
using System.Collections.Generic;
using System.Data;


namespace ObvoNo.ConnectUs.Core.DAO.Implementation.Parent.History
{
    public class HistoryDAOImpl : BaseDAO
    {
        /// <summary>
        /// Backing value of Table; the SELECT commands use it as the HIST alias source, and the
        /// setter replaces it.
        /// </summary>
        private string _tableName = "tbHistory";

        protected override string Table
        {
            get { return _tableName; }
            set { _tableName = value; }
        }

        public HistoryDAOImpl(string connectionString, DbProviderTypeEnum dbProvider, Boolean isTransactionContext = false)
            : base(true, connectionString, dbProvider, isTransactionContext, "") { }

        public Boolean InsertHistory(HistoryVO history)
        {
            IDictionary<String, Object> historyParameters = PopulateHistoryParameters(history);

            return Insert(historyParameters);
        }

        public Boolean UpdateHistory(HistoryVO history)
        {
            IDictionary<String, Object> historyParameters = PopulateHistoryParameters(history);

            // Id is in the map only for a positive history.Id, so an entry without a stored Id
            // returns false and nothing is written.
            if (historyParameters.ContainsKey("Id"))
            {
                // For Id 15 this gives WHERE "Id" = 15; Id is then dropped from the columns passed
                // to Update.
                String where = "WHERE \"" + "Id" + "\" = " + historyParameters["Id"];
                historyParameters.Remove("Id");
                return Update(historyParameters, where);
            }

            return false;
        }

        public Boolean RemoveHistoryUser(Int32 userId)
        {
            // The text handed to Update begins with the assignment "UserId" = null and then
            // carries the WHERE clause, while the column map is empty; for user 8 it reads
            // "UserId" = null WHERE "UserId" = 8.
            String where = "\"UserId\" = null WHERE \"UserId\" = " + userId;
            return Update(new Dictionary<String, Object>(), where);
        }
        
        private IDictionary<String, Object> PopulateHistoryParameters(HistoryVO history)
        {
            // For ProjectId null, UserId 5, ElementGuid g1 and an empty Description, the map holds
            // UserId 5, ElementGuid g1 and TypeChange only.
            Dictionary<String, Object> paramList = new Dictionary<String, Object>();

            if (history.Id > 0)
            {
                paramList.Add("Id", history.Id);
            }

            // ProjectId is nullable; both null and values of 0 or less are left out.
            if (history.ProjectId != null && history.ProjectId > 0)
            {
                paramList.Add("ProjectId", history.ProjectId);
            }

            if (history.UserId > 0)
            {
                paramList.Add("UserId", history.UserId);
            }

            if (!String.IsNullOrEmpty(history.ElementGuid))
            {
                paramList.Add("ElementGuid", history.ElementGuid);
            }

            if (!String.IsNullOrEmpty(history.ElementName))
            {
                paramList.Add("ElementName", history.ElementName);
            }

            if (!String.IsNullOrEmpty(history.Description))
            {
                paramList.Add("Description", history.Description);
            }

            if (!String.IsNullOrEmpty(history.ChangedContent))
            {
                paramList.Add("ChangedContent", history.ChangedContent);
            }

            // TypeChange is always added, converted from the enum to its integer value, which
            // LoadHistory casts back.
            paramList.Add("TypeChange", Convert.ToInt32(history.TypeChange));

            return paramList;
        }

        public bool DeleteHistory(int historyId)
        {
            String where = String.Format("WHERE \"Id\" = {0}", historyId);
            return Delete(where);
        }

        public bool DeleteHistoryByUser(int userId)
        {
            // Deletes every entry of the user, while RemoveHistoryUser keeps the entries and
            // clears their UserId.
            String where = "WHERE \"UserId\" = " + userId;
            return Delete(where);
        }

        public List<HistoryVO> GetHistories()
        {
            List<HistoryVO> historyList = new List<HistoryVO>();

            // The INNER JOIN drops entries whose UserId is null or has no user row, including
            // those detached by RemoveHistoryUser.
            String command = String.Format("SELECT HIST.*, USR.\"UserName\" FROM {0} HIST INNER JOIN \"tbUser\" USR ON HIST.\"UserId\" = USR.\"Id\"", Table);
            command = CommandAdjust(command);
            DataSet ds = Select(command);

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    HistoryVO history = LoadHistory(dr);
                    historyList.Add(history);
                }
            }

            return historyList;
        }

        public List<HistoryVO> GetHistoriesByElementGuidAndProjectId(string elementGuid, int projectId)
        {
            List<HistoryVO> historyList = new List<HistoryVO>();

            // Returns the element's entries in the given project plus those with no project; a
            // null elementGuid becomes an empty literal.
            String command = String.Format("SELECT HIST.*, USR.\"UserName\" FROM {0} HIST INNER JOIN \"tbuser\" USR ON USR.\"Id\" = HIST.\"UserId\" WHERE HIST.\"ElementGuid\" = '{1}' AND (HIST.\"ProjectId\" = {2} OR HIST.\"ProjectId\" IS NULL)", Table, (elementGuid ?? String.Empty).Replace("'", "''"), projectId);
            command = CommandAdjust(command);
            DataSet ds = Select(command);

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    HistoryVO history = LoadHistory(dr);
                    historyList.Add(history);
                }
            }

            return historyList;

        }

        public List<HistoryVO> GetHistoriesByProjectId(int projectId)
        {
            List<HistoryVO> historyList = new List<HistoryVO>();

            // Same join as GetHistories, limited to the project's entries plus those with no
            // project.
            String command = String.Format("SELECT HIST.*, USR.\"UserName\" FROM {0} HIST INNER JOIN \"tbuser\" USR ON USR.\"Id\" = HIST.\"UserId\" WHERE HIST.\"ProjectId\" = {1} OR HIST.\"ProjectId\" IS NULL", Table, projectId);
            command = CommandAdjust(command);
            DataSet ds = Select(command);

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    HistoryVO history = LoadHistory(dr);
                    historyList.Add(history);
                }
            }

            return historyList;

        }

        private HistoryVO LoadHistory(DataRow currentRow)
        {
            // The -1 and empty strings are fallback values passed to DAOContextManager; a
            // TypeChange fallback of -1 is cast to TypeChangeEnum as it is.
            HistoryVO history = new HistoryVO()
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
                CreatedDate = DAOContextManager.Instance.GetDateTimeValue(currentRow, "CreatedDate")
            };

            return history;
        }
    }
}
