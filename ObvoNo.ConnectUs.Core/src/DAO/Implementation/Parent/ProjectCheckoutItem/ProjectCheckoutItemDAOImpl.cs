/*
 * Stores and reads rows that tie a user, and optionally a project, to an element identified by
 * guid, name and an ElementItemType value. Writes turn a ProjectCheckoutItemVO into a column
 * dictionary through PopulateProjectCheckoutItemParameters and pass it to the inherited Insert or
 * Update. Deletes build WHERE clauses for the inherited Delete. Queries build SQL text, most of it
 * passed through CommandAdjust, run it with Select, and convert rows with
 * LoadCurrentProjectCheckoutItem. The single-item lookups return the first matching row or null,
 * and text placed inside quoted literals goes through EscapeLiteral first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ObvoNo.ConnectUs.Core.DAO.Implementation.Base;
using ObvoNo.ConnectUs.Core.DAO.Parent;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.Configuration;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent;

namespace ObvoNo.ConnectUs.Core.DAO.Implementation.Parent.ProjectCheckoutItem
{
    public class ProjectCheckoutItemDAOImpl : BaseDAO
    {
        /// <summary>
        /// Backing field of the overridden Table property; every SQL string in this class reads the
        /// table name through Table.
        /// </summary>
        private string _tableName = "tbProjectCheckoutItem";
        protected override string Table
        {
            get { return _tableName; }
            set { _tableName = value; }
        }

        public ProjectCheckoutItemDAOImpl(string connectionString, DbProviderTypeEnum dbProvider, bool isTransactionContext = false)
            : base(true, connectionString, dbProvider, isTransactionContext, "") { }


        /// <summary>
        /// Fields that are zero, negative or empty are left out of the column set, so the insert
        /// carries no value for them instead of a 0 or an empty string.
        /// </summary>
        public bool InsertProjectCheckoutItem(ProjectCheckoutItemVO projectCheckoutItem)
        {
            IDictionary<string, object> parameters = PopulateProjectCheckoutItemParameters(projectCheckoutItem);
            return Insert(parameters, null, true);
        }

        /// <summary>
        /// Rows are matched by Id alone. An item whose Id is zero or negative has no Id entry, so
        /// the method returns false without calling Update.
        /// </summary>
        public bool UpdateProjectCheckoutItem(ProjectCheckoutItemVO projectCheckoutItem)
        {
            IDictionary<string, object> parameters = PopulateProjectCheckoutItemParameters(projectCheckoutItem);

            if (parameters.ContainsKey("Id"))
            {
                string whereCondition = "WHERE \"Id\" = " + parameters["Id"];
                // Id is removed after the WHERE clause is built so that Update does not write it
                // as a column.
                parameters.Remove("Id");
                return Update(parameters, whereCondition, null);
            }

            return false;
        }


        /// <summary>
        /// Unlike the package mapping, Id, ProjectId, UserId, ElementName and ElementGuid are
        /// skipped when unset, so they do not appear among the columns passed to Insert or Update;
        /// ElementItemType is always written.
        /// </summary>
        private IDictionary<string, object> PopulateProjectCheckoutItemParameters(ProjectCheckoutItemVO projectCheckoutItem)
        {
            IDictionary<string, object> parameters = new Dictionary<string, object>();

            if (projectCheckoutItem.Id > 0)
                parameters.Add(@"Id", projectCheckoutItem.Id);

            if (projectCheckoutItem.ProjectId > 0)
                parameters.Add(@"ProjectId", projectCheckoutItem.ProjectId);

            if (projectCheckoutItem.UserId > 0)
                parameters.Add(@"UserId", projectCheckoutItem.UserId);

            // Convert.ToInt32 on the enum stores its underlying number, the same number
            // LoadCurrentProjectCheckoutItem casts back to ElementItemTypeEnum.
            parameters.Add(@"ElementItemType", Convert.ToInt32(projectCheckoutItem.ElementItemType));

            if (!string.IsNullOrEmpty(projectCheckoutItem.ElementName))
                parameters.Add(@"ElementName", projectCheckoutItem.ElementName);

            if (!string.IsNullOrEmpty(projectCheckoutItem.ElementGuid))
                parameters.Add(@"ElementGuid", projectCheckoutItem.ElementGuid);

            return parameters;
        }

        public bool DeleteProjectCheckoutItem(int projectCheckoutItemId)
        {
            string strWhere = "WHERE \"Id\" = " + projectCheckoutItemId;
            return Delete(strWhere);
        }

        /// <summary>
        /// Both conditions must hold, so a row for the same element guid held by a different user
        /// is kept.
        /// </summary>
        public bool DeleteByElementIdentifierAndUserId(string elementIdentifier, long userId)
        {
            var whereCondition = $"WHERE \"ElementGuid\" = '{EscapeLiteral(elementIdentifier)}' AND \"UserId\" = {userId}";

            return Delete(whereCondition);
        }

        /// <summary>
        /// Removes every row of the user, regardless of project or element.
        /// </summary>
        public bool DeleteByUserId(long userId)
        {
            var whereCondition = "WHERE \"UserId\" = " + userId;

            return Delete(whereCondition);
        }

        /// <summary>
        /// Unfiltered read and the only query here not passed through CommandAdjust; it returns an
        /// empty list when nothing is found.
        /// </summary>
        public List<ProjectCheckoutItemVO> GetProjectCheckoutItens()
        {
            List<ProjectCheckoutItemVO> projectCheckoutItemList = new List<ProjectCheckoutItemVO>();
            string commandText = "SELECT * FROM " + Table;

            DataSet ds = Select(commandText);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    ProjectCheckoutItemVO projectCheckoutItem = LoadCurrentProjectCheckoutItem(dr);
                    projectCheckoutItemList.Add(projectCheckoutItem);
                }
            }
            return projectCheckoutItemList;
        }

        /// <summary>
        /// Returns rows of projectId plus rows with a null ProjectId. When types are given, an IN
        /// filter narrows the result; e.g. two types whose numbers are 1 and 4 append AND
        /// "ElementItemType" IN (1, 4). With no types, every element type is returned.
        /// </summary>
        public List<ProjectCheckoutItemVO> GetProjectCheckoutItensByProjectId(long projectId, params ElementItemTypeEnum[] types)
        {
            List<ProjectCheckoutItemVO> projectCheckoutItemList = new List<ProjectCheckoutItemVO>();

            string commandText = $"SELECT * FROM {Table} WHERE (\"ProjectId\" IS NULL OR \"ProjectId\" = {projectId})";

            if (types.Length > 0)
            {
                // For an int-backed enum, GetHashCode yields the underlying integer, matching the
                // number that PopulateProjectCheckoutItemParameters stores.
                int[] typeValues = types.Select(x => x.GetHashCode()).ToArray();
                commandText += $" AND \"ElementItemType\" IN ({string.Join(", ", typeValues)})";
            }

            commandText = CommandAdjust(commandText);

            DataSet ds = Select(commandText);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    ProjectCheckoutItemVO projectCheckoutItem = LoadCurrentProjectCheckoutItem(dr);
                    projectCheckoutItemList.Add(projectCheckoutItem);
                }
            }
            return projectCheckoutItemList;
        }

        /// <summary>
        /// A projectId that is null, zero or negative selects rows with a null ProjectId instead;
        /// e.g. 9 gives "ProjectId" = 9, while 0 gives "ProjectId" IS NULL.
        /// </summary>
        public ProjectCheckoutItemVO GetByElementGuidAndProjectId(string elementGuid, long? projectId)
        {
            string commandText = $"SELECT * FROM {Table} WHERE \"ElementGuid\" = '{EscapeLiteral(elementGuid)}' AND {(projectId != null && projectId > 0 ? $"\"ProjectId\" = {projectId}" : "\"ProjectId\" IS NULL")}";

            commandText = CommandAdjust(commandText);

            DataSet ds = Select(commandText);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // Returns on the first row, so any further matches are ignored; with no rows the
                // method falls through to null.
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    return LoadCurrentProjectCheckoutItem(dr);
                }
            }
            return null;
        }

        /// <summary>
        /// Searches the user's rows across all projects and returns only the first one, or null
        /// when the user has none.
        /// </summary>
        public ProjectCheckoutItemVO GetByUserId(long userId)
        {
            string commandText = string.Format("SELECT * FROM {0} WHERE \"UserId\" = {1}", Table, userId);
            commandText = CommandAdjust(commandText);

            DataSet ds = Select(commandText);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    return LoadCurrentProjectCheckoutItem(dr);
                }
            }
            return null;
        }

        /// <summary>
        /// Missing numeric columns become -1, text becomes empty and CreatedDate becomes
        /// default(DateTime). A null ProjectId therefore reads back as -1 here, whereas
        /// PackageDAOImpl keeps it null.
        /// </summary>
        private ProjectCheckoutItemVO LoadCurrentProjectCheckoutItem(DataRow currentRow)
        {
            return new ProjectCheckoutItemVO
            {
                Id = DAOContextManager.Instance.GetLongValue(currentRow, @"Id", -1),
                ProjectId = DAOContextManager.Instance.GetLongValue(currentRow, @"ProjectId", -1),
                UserId = DAOContextManager.Instance.GetLongValue(currentRow, @"UserId", -1),
                ElementItemType = (ElementItemTypeEnum)DAOContextManager.Instance.GetIntValue(currentRow, @"ElementItemType", -1),
                ElementName = DAOContextManager.Instance.GetStringValue(currentRow, @"ElementName", ""),
                ElementGuid = DAOContextManager.Instance.GetStringValue(currentRow, @"ElementGuid", ""),
                CreatedDate = DAOContextManager.Instance.GetDateTimeValue(currentRow, @"CreatedDate", default(DateTime)),
            };
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a '...' SQL literal, e.g. it's
        /// becomes it''s; null is returned unchanged.
        /// </summary>
        private static string EscapeLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
