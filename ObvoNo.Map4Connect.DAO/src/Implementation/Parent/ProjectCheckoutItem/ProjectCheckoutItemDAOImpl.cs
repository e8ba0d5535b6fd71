/*
 * Stores and reads rows of tbProjectCheckoutItem, each linking an element (given by ElementGuid
 * and ElementItemType) to a project and a user. Writes turn a ProjectCheckoutItemVO into a column
 * dictionary through PopulateProjectCheckoutItemParameters and hand it to the base Insert or
 * Update. Reads build provider-specific SELECT text, run it through Select and map rows with
 * LoadCurrentProjectCheckoutItem. Single-item lookups return the first matching row or null, while
 * list lookups return a possibly empty list. The provider type given to the constructor decides
 * between quoted PostgreSQL identifiers and bare ones throughout.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ObvoNo.Map4Connect.DAO.Parent;
using ObvoNo.Map4Connect.DAO.Implementation.Base;
using ObvoNo.Map4Connect.Interface.ValueObject.Configuration;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Parent;

namespace ObvoNo.Map4Connect.DAO.Implementation.Parent.ProjectCheckoutItem
{
    public class ProjectCheckoutItemDAOImpl : BaseDAO
    {
        private const string TableName = "tbProjectCheckoutItem";
        /// <summary>
        /// Fixed at construction; every query and WHERE clause below branches on it.
        /// </summary>
        private readonly DbProviderTypeEnum _dbProviderType;

        public ProjectCheckoutItemDAOImpl(String connectionString, DbProviderTypeEnum dbProvider, Boolean isTransactionContext = false)
            : base(connectionString, dbProvider, isTransactionContext)
        {
            _dbProviderType = dbProvider;
        }

        /// <summary>
        /// The Insert result is passed through unchanged. Id, ProjectId and UserId appear only when
        /// positive, so an item with ProjectId 0 leaves that column out of the insert.
        /// </summary>
        public Boolean InsertProjectCheckoutItem(ProjectCheckoutItemVO projectCheckoutItem)
        {
            var projectCheckoutItemInsertParameters = PopulateProjectCheckoutItemParameters(projectCheckoutItem);
            return this.Insert(TableName, projectCheckoutItemInsertParameters);
        }

        /// <summary>
        /// Without a positive Id the method returns false and sends nothing. Otherwise Id moves
        /// from the column set into the WHERE clause; for example, Id 3 gives WHERE Id = 3.
        /// </summary>
        public Boolean UpdateProjectCheckoutItem(ProjectCheckoutItemVO projectCheckoutItem)
        {
            var projectCheckoutItemInsertParameters = PopulateProjectCheckoutItemParameters(projectCheckoutItem);
            if (projectCheckoutItemInsertParameters.ContainsKey("Id"))
            {
                var wherePart = String.Format(_dbProviderType == DbProviderTypeEnum.PostgreSQL ? "WHERE \"Id\" = {0}" : "WHERE Id = {0}", projectCheckoutItemInsertParameters["Id"]);
                // Dropped after the clause is built, so the dictionary passed to Update describes
                // only the columns to write.
                projectCheckoutItemInsertParameters.Remove("Id");
                return this.Update(TableName, projectCheckoutItemInsertParameters, wherePart);
            }

            return false;
        }

        /// <summary>
        /// Numeric keys count as present only when greater than zero, and text keys only when
        /// non-empty. Absent keys are simply not added.
        /// </summary>
        private IDictionary<String, String> PopulateProjectCheckoutItemParameters(ProjectCheckoutItemVO projectCheckoutItem)
        {
            IDictionary<String, String> projectCheckoutItemParameters = new Dictionary<String, String>();

            if (projectCheckoutItem.Id > 0)
                projectCheckoutItemParameters.Add(new KeyValuePair<string, string>("Id", projectCheckoutItem.Id.ToString()));

            if (projectCheckoutItem.ProjectId > 0)
                projectCheckoutItemParameters.Add(new KeyValuePair<string, string>("ProjectId", projectCheckoutItem.ProjectId.ToString()));

            if (projectCheckoutItem.UserId > 0)
                projectCheckoutItemParameters.Add(new KeyValuePair<string, string>("UserId", projectCheckoutItem.UserId.ToString()));

            // Always written, converted from the enum to its integer value so the column holds a
            // number. For example, a member with underlying value 2 is stored as "2".
            projectCheckoutItemParameters.Add(new KeyValuePair<string, string>("ElementItemType", Convert.ToInt32(projectCheckoutItem.ElementItemType).ToString()));

            if (!String.IsNullOrEmpty(projectCheckoutItem.ElementName))
                projectCheckoutItemParameters.Add(new KeyValuePair<string, string>("ElementName", projectCheckoutItem.ElementName));

            if (!String.IsNullOrEmpty(projectCheckoutItem.ElementGuid))
                projectCheckoutItemParameters.Add(new KeyValuePair<string, string>("ElementGuid", projectCheckoutItem.ElementGuid));

            return projectCheckoutItemParameters;
        }

        /// <summary>
        /// The id is formatted straight into the condition, and the result is that of the base
        /// Delete.
        /// </summary>
        public Boolean DeleteProjectCheckoutItem(int projectCheckoutItemId)
        {
            var wherePart = String.Format(_dbProviderType == DbProviderTypeEnum.PostgreSQL ? "WHERE \"Id\" = {0}" : "WHERE Id = {0}", projectCheckoutItemId);
            return this.Delete(TableName, wherePart);
        }

        /// <summary>
        /// Deletes only rows matching both the element and the user, so other users' rows for the
        /// same element remain. For "ab'c" and user 5 the clause is WHERE ElementGuid = 'ab''c' AND
        /// UserId = 5.
        /// </summary>
        public Boolean DeleteByElementIdentifierAndUserId(string elementIdentifier, Int64 userId)
        {
            var wherePart = String.Format(_dbProviderType == DbProviderTypeEnum.PostgreSQL ? "WHERE \"ElementGuid\" = '{0}' AND \"UserId\" = {1}" : "WHERE ElementGuid = '{0}' AND UserId = {1}", EscapeSqlLiteral(elementIdentifier), userId);
            return this.Delete(TableName, wherePart);
        }

        /// <summary>
        /// Returns every row in table order, or an empty list when there are none or Select returns
        /// nothing.
        /// </summary>
        public List<ProjectCheckoutItemVO> GetProjectCheckoutItens()
        {
            List<ProjectCheckoutItemVO> projectsCheckoutItens = new List<ProjectCheckoutItemVO>();
            string sqlSelectProjectChekcoutItens = _dbProviderType != DbProviderTypeEnum.PostgreSQL ? "SELECT * FROM tbProjectCheckoutItem" : "SELECT * FROM public.\"tbProjectCheckoutItem\"";
            var projectsCheckoutItensData = this.Select(sqlSelectProjectChekcoutItens);
            if ((projectsCheckoutItensData != null) && (projectsCheckoutItensData.Tables.Count > 0) && (projectsCheckoutItensData.Tables[0].Rows.Count > 0))
            {
                foreach (DataRow projectCheckoutItemDataRow in projectsCheckoutItensData.Tables[0].Rows)
                {
                    ProjectCheckoutItemVO projectCheckoutItem = LoadCurrentProjectCheckoutItem(projectCheckoutItemDataRow);
                    projectsCheckoutItens.Add(projectCheckoutItem);
                }
            }

            return projectsCheckoutItens;
        }

        /// <summary>
        /// Same mapping as GetProjectCheckoutItens, restricted to one ProjectId formatted as a
        /// plain number.
        /// </summary>
        public List<ProjectCheckoutItemVO> GetProjectCheckoutItensByProjectId(Int64 projectId)
        {
            List<ProjectCheckoutItemVO> projectsCheckoutItens = new List<ProjectCheckoutItemVO>();
            string sqlSelectProjectChekcoutItens = String.Format(_dbProviderType != DbProviderTypeEnum.PostgreSQL ? "SELECT * FROM tbProjectCheckoutItem WHERE ProjectId = {0}" : "SELECT * FROM public.\"tbProjectCheckoutItem\" WHERE \"ProjectId\" = {0}", projectId);
            var projectsCheckoutItensData = this.Select(sqlSelectProjectChekcoutItens);
            if ((projectsCheckoutItensData != null) && (projectsCheckoutItensData.Tables.Count > 0) && (projectsCheckoutItensData.Tables[0].Rows.Count > 0))
            {
                foreach (DataRow projectCheckoutItemDataRow in projectsCheckoutItensData.Tables[0].Rows)
                {
                    ProjectCheckoutItemVO projectCheckoutItem = LoadCurrentProjectCheckoutItem(projectCheckoutItemDataRow);
                    projectsCheckoutItens.Add(projectCheckoutItem);
                }
            }

            return projectsCheckoutItens;
        }

        /// <summary>
        /// For other providers, only a null projectId selects rows whose ProjectId IS NULL, and 0
        /// is compared literally. On PostgreSQL, null, 0 and negative values all select the IS NULL
        /// rows, because the lifted comparison null &gt; 0 is false.
        /// </summary>
        public ProjectCheckoutItemVO GetByElementGuidAndProjectId(String elementGuid, Int64? projectId)
        {
            string sqlSelectProjectChekcoutItem;

            if (_dbProviderType != DbProviderTypeEnum.PostgreSQL)
            {
                if (!projectId.HasValue)
                    sqlSelectProjectChekcoutItem = String.Format("SELECT * FROM tbProjectCheckoutItem WHERE ElementGuid = '{0}' AND ProjectId IS NULL", EscapeSqlLiteral(elementGuid));
                else
                    sqlSelectProjectChekcoutItem = String.Format("SELECT * FROM tbProjectCheckoutItem WHERE ElementGuid = '{0}' AND ProjectId = {1}", EscapeSqlLiteral(elementGuid), projectId);
            }
            else
            {
                if ((projectId) > 0)
                    sqlSelectProjectChekcoutItem = String.Format("SELECT * FROM public.\"tbProjectCheckoutItem\" WHERE \"ElementGuid\" = '{0}' and \"ProjectId\" = {1}", EscapeSqlLiteral(elementGuid), projectId);
                else
                    sqlSelectProjectChekcoutItem = String.Format("SELECT * FROM public.\"tbProjectCheckoutItem\" WHERE \"ElementGuid\" = '{0}' and \"ProjectId\" IS NULL", EscapeSqlLiteral(elementGuid));
            }

            var projectCheckoutItemData = this.Select(sqlSelectProjectChekcoutItem);
            if ((projectCheckoutItemData != null) && (projectCheckoutItemData.Tables.Count > 0) && (projectCheckoutItemData.Tables[0].Rows.Count > 0))
            {
                // The loop returns on its first pass, so only the first matching row is mapped
                // even when several match.
                foreach (DataRow projectCheckoutItemDataRow in projectCheckoutItemData.Tables[0].Rows)
                {
                    return LoadCurrentProjectCheckoutItem(projectCheckoutItemDataRow);
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the first row found for the user, or null. The query has no ORDER BY, so when a
        /// user has several items the one returned follows the database's row order.
        /// </summary>
        public ProjectCheckoutItemVO GetByUserId(long userId)
        {
            string sqlSelectProjectChekcoutItem = String.Format(_dbProviderType != DbProviderTypeEnum.PostgreSQL ? "SELECT * FROM tbProjectCheckoutItem WHERE UserId = {0}" : "SELECT * FROM public.\"tbProjectCheckoutItem\" WHERE \"UserId\" = {0}", userId);
            var projectCheckoutItemData = this.Select(sqlSelectProjectChekcoutItem);
            if ((projectCheckoutItemData != null) && (projectCheckoutItemData.Tables.Count > 0) && (projectCheckoutItemData.Tables[0].Rows.Count > 0))
            {
                foreach (DataRow projectCheckoutItemDataRow in projectCheckoutItemData.Tables[0].Rows)
                {
                    return LoadCurrentProjectCheckoutItem(projectCheckoutItemDataRow);
                }
            }

            return null;
        }

        /// <summary>
        /// Id, ProjectId and UserId are read as long, passing -1 as the last getter argument. The
        /// int read for ElementItemType is cast to the enum directly, and C# accepts values that
        /// name no member.
        /// </summary>
        private ProjectCheckoutItemVO LoadCurrentProjectCheckoutItem(DataRow currentRow)
        {
            return new ProjectCheckoutItemVO
                {
                    Id = DAOContextManager.Instance.GetLongValue(currentRow, "Id", -1),
                    ProjectId = DAOContextManager.Instance.GetLongValue(currentRow, "ProjectId", -1),
                    UserId = DAOContextManager.Instance.GetLongValue(currentRow, "UserId", -1),
                    ElementItemType = (ElementItemTypeEnum)DAOContextManager.Instance.GetIntValue(currentRow, "ElementItemType", -1),
                    ElementName = DAOContextManager.Instance.GetStringValue(currentRow, "ElementName", String.Empty),
                    ElementGuid = DAOContextManager.Instance.GetStringValue(currentRow, "ElementGuid", String.Empty),
                    CreatedDate = DAOContextManager.Instance.GetDateTimeValue(currentRow, "CreatedDate", new DateTime())
                };
        }

        /// <summary>
        /// Doubles single quotes in the same way as in ProjectDAOImpl. Null passes through, and
        /// String.Format renders it as nothing between the quotes.
        /// </summary>
        private static String EscapeSqlLiteral(String value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
