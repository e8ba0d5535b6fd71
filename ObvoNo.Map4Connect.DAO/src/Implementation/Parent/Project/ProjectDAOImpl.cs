/*
 * Maps project records between ProjectVO objects and the tbProject table, building SQL text that
 * differs between PostgreSQL and other providers. Writes go through PopulateProjectParameters,
 * which turns a ProjectVO into a column-to-string dictionary for the base class Insert or Update.
 * Reads build a SELECT, pass it to Select, and turn each returned DataRow into a ProjectVO through
 * LoadCurrentProject. Ids and identifiers are formatted straight into the WHERE clauses, with
 * string values first passed through EscapeSqlLiteral. The provider type is fixed at construction
 * and decides the quoting style in every method.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ObvoNo.Map4Connect.DAO.Parent;
using ObvoNo.Map4Connect.DAO.Implementation.Base;
using ObvoNo.Map4Connect.Interface.ValueObject.Configuration;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Parent;

namespace ObvoNo.Map4Connect.DAO.Implementation.Parent.Project
{
    public class ProjectDAOImpl : BaseDAO
    {
        private const string TableName = "tbProject";
        /// <summary>
        /// Set once in the constructor and kept here so each method can choose between
        /// double-quoted PostgreSQL identifiers and bare ones.
        /// </summary>
        private readonly DbProviderTypeEnum _dbProviderType;

        public ProjectDAOImpl(String connectionString, DbProviderTypeEnum dbProvider, Boolean isTransactionContext = false)
            : base(connectionString, dbProvider, isTransactionContext)
        {
            _dbProviderType = dbProvider;
        }

        /// <summary>
        /// Returns whatever the base Insert returns for the dictionary. Id is only included when
        /// positive, so a new ProjectVO with Id 0 sends no Id column.
        /// </summary>
        public Boolean InsertProject(ProjectVO project)
        {
            var projectInsertParameters = PopulateProjectParameters(project);
            return this.Insert(TableName, projectInsertParameters);
        }
        /// <summary>
        /// Returns false without touching the database when the project has no positive Id, because
        /// PopulateProjectParameters then leaves out the Id key. For Id 7 the clause is WHERE Id =
        /// 7, or WHERE "Id" = 7 on PostgreSQL.
        /// </summary>
        public Boolean UpdateProject(ProjectVO project)
        {
            var projectInsertParameters = PopulateProjectParameters(project);

            if (projectInsertParameters.ContainsKey("Id"))
            {
                var wherePart = String.Format(_dbProviderType == DbProviderTypeEnum.PostgreSQL ? "WHERE \"Id\" = {0}" : "WHERE Id = {0}", projectInsertParameters["Id"]);
                // Removed only after the WHERE clause has read it, so the dictionary handed to
                // Update no longer carries Id and the row is picked by the condition alone.
                projectInsertParameters.Remove("Id");
                return this.Update(TableName, projectInsertParameters, wherePart);
            }

            return false;
        }

        /// <summary>
        /// IdentifierGuid, Name and WorkspaceDirectory are left out when null or empty, so an
        /// update with a blank Name omits that column instead of writing an empty value.
        /// </summary>
        private IDictionary<String, String> PopulateProjectParameters(ProjectVO project)
        {
            IDictionary<String, String> projectParameters = new Dictionary<String, String>();

            if (project.Id > 0)
                projectParameters.Add(new KeyValuePair<string, string>("Id", project.Id.ToString()));

            if (!String.IsNullOrEmpty(project.IdentifierGuid))
                projectParameters.Add(new KeyValuePair<string, string>("IdentifierGuid", project.IdentifierGuid));

            if (!String.IsNullOrEmpty(project.Name))
                projectParameters.Add(new KeyValuePair<string, string>("Name", project.Name));

            // Description is always present, with null or empty turned into an empty string, so
            // unlike Name an update always writes it.
            projectParameters.Add(new KeyValuePair<string, string>("Description", !String.IsNullOrEmpty(project.Description) ? project.Description : String.Empty));

            if (!String.IsNullOrEmpty(project.WorkspaceDirectory))
                projectParameters.Add(new KeyValuePair<string, string>("WorkspaceDirectory", project.WorkspaceDirectory));

            // Stamped on every call with the local clock in the sortable "s" pattern
            // (yyyy-MM-ddTHH:mm:ss), so both insert and update refresh it. CreatedDate is never
            // written here.
            projectParameters.Add(new KeyValuePair<string, string>("LastUpdateDate", DateTime.Now.ToString("s")));
            return projectParameters;
        }

        /// <summary>
        /// The integer is formatted straight into the condition, and the result is that of the base
        /// Delete.
        /// </summary>
        public Boolean DeleteProjectById(int projectId)
        {
            var wherePart = String.Format(_dbProviderType == DbProviderTypeEnum.PostgreSQL ? "WHERE \"Id\" = {0}" : "WHERE Id = {0}", projectId);
            return this.Delete(TableName, wherePart);
        }

        /// <summary>
        /// Declares the id once as a T-SQL variable and reuses it across seven DELETE statements.
        /// The parent row goes first, then the rows in six other tables whose ProjectId points to
        /// it.
        /// </summary>
        private const string SqlServerDeleteProjectAndChildrensByProjectId = "DECLARE @ProjectId INT = {0};" +
                                                                                "DELETE FROM tbProject WHERE Id = @ProjectId;" +
                                                                                "DELETE FROM tbProjectCheckoutItem WHERE ProjectId = @ProjectId;" +
                                                                                "DELETE FROM tbDataType WHERE ProjectId = @ProjectId;" +
                                                                                "DELETE FROM tbLayout WHERE ProjectId = @ProjectId;" +
                                                                                "DELETE FROM tbMapper WHERE ProjectId = @ProjectId;" +
                                                                                "DELETE FROM tbFolder WHERE ProjectId = @ProjectId;" +
                                                                                "DELETE FROM tbPackage WHERE ProjectId = @ProjectId;";

        /// <summary>
        /// The id is repeated through {0} in every statement instead of being declared once. Names
        /// are double-quoted under the public schema because PostgreSQL folds unquoted identifiers
        /// to lower case, which would not match the mixed-case table and column names.
        /// </summary>
        private const string PostgreSqlDeleteProjectAndChildrensByProjectId = "DELETE FROM public.\"tbProject\" WHERE \"Id\" = {0}; " +
                                                                               "DELETE FROM public.\"tbProjectCheckoutItem\" WHERE \"ProjectId\" = {0}; " +
                                                                               "DELETE FROM public.\"tbDataType\" WHERE \"ProjectId\" = {0}; " +
                                                                               "DELETE FROM public.\"tbLayout\" WHERE \"ProjectId\" = {0}; " +
                                                                               "DELETE FROM public.\"tbMapper\" WHERE \"ProjectId\" = {0}; " +
                                                                               "DELETE FROM public.\"tbFolder\" WHERE \"ProjectId\" = {0}; " +
                                                                               "DELETE FROM public.\"tbPackage\" WHERE \"ProjectId\" = {0};";

        public Boolean DeleteProjectAndChildrensByProjectId(int projectId)
        {
            string commandText = String.Format(_dbProviderType == DbProviderTypeEnum.PostgreSQL ? PostgreSqlDeleteProjectAndChildrensByProjectId : SqlServerDeleteProjectAndChildrensByProjectId, projectId);
            return this.ExecuteNonQuery(commandText);
        }

        /// <summary>
        /// The identifier goes inside single quotes after EscapeSqlLiteral has doubled any quote it
        /// contains.
        /// </summary>
        public Boolean DeleteProjectByIdentifier(String projectIdentifier)
        {
            var wherePart = String.Format(_dbProviderType == DbProviderTypeEnum.PostgreSQL ? "WHERE \"IdentifierGuid\" = '{0}'" : "WHERE IdentifierGuid = '{0}'", EscapeSqlLiteral(projectIdentifier));
            return this.Delete(TableName, wherePart);
        }

        /// <summary>
        /// Returns null when Select yields no DataSet, no table or no row. When several rows share
        /// the identifier, only the first is mapped.
        /// </summary>
        public ProjectVO GetProjectByIdentifier(String projectIdentifier)
        {
            ProjectVO currentProject = null;
            string sqlSelectProjectByIdentifier;

            if (_dbProviderType != DbProviderTypeEnum.PostgreSQL)
            {
                sqlSelectProjectByIdentifier = String.Format("SELECT * FROM tbProject WHERE IdentifierGuid = '{0}'", EscapeSqlLiteral(projectIdentifier));
            }
            else
            {
                sqlSelectProjectByIdentifier = String.Format("SELECT * FROM public.\"tbProject\" WHERE \"IdentifierGuid\" = '{0}'", EscapeSqlLiteral(projectIdentifier));
            }

            var projectData = this.Select(sqlSelectProjectByIdentifier);
            if ((projectData != null) && (projectData.Tables.Count > 0) && (projectData.Tables[0].Rows.Count > 0))
            {
                DataRow projectDataRow = projectData.Tables[0].Rows[0];
                currentProject = LoadCurrentProject(projectDataRow);
            }

            return currentProject;
        }

        /// <summary>
        /// Same flow as GetProjectByIdentifier but keyed on the numeric Id. An Int32 formats to
        /// digits with at most a leading minus, so it goes in unquoted.
        /// </summary>
        public ProjectVO GetProjectById(Int32 projectId)
        {
            ProjectVO currentProject = null;
            string sqlSelectProjectById;

            if (_dbProviderType != DbProviderTypeEnum.PostgreSQL)
            {
                sqlSelectProjectById = string.Format("SELECT * FROM tbProject WHERE Id = {0}", projectId);
            }
            else
            {
                sqlSelectProjectById = string.Format("SELECT * FROM public.\"tbProject\" WHERE \"Id\" = {0}", projectId);
            }

            var projectData = this.Select(sqlSelectProjectById);
            if ((projectData != null) && (projectData.Tables.Count > 0) && (projectData.Tables[0].Rows.Count > 0))
            {
                DataRow projectDataRow = projectData.Tables[0].Rows[0];
                currentProject = LoadCurrentProject(projectDataRow);
            }

            return currentProject;
        }

        /// <summary>
        /// Returns an empty list, not null, when the table is empty or Select returns nothing. Rows
        /// are mapped in the order the DataTable holds them.
        /// </summary>
        public List<ProjectVO> GetProjects()
        {
            List<ProjectVO> projects = new List<ProjectVO>();
            string sqlSelectProjects = _dbProviderType != DbProviderTypeEnum.PostgreSQL ? "SELECT * FROM tbProject" : "SELECT * FROM public.\"tbProject\"";
            var projectsData = this.Select(sqlSelectProjects);
            if ((projectsData != null) && (projectsData.Tables.Count > 0) && (projectsData.Tables[0].Rows.Count > 0))
            {
                foreach (DataRow projectDataRow in projectsData.Tables[0].Rows)
                {
                    ProjectVO project = LoadCurrentProject(projectDataRow);
                    projects.Add(project);
                }
            }

            return projects;
        }

        /// <summary>
        /// Builds a ProjectVO from one row through the DAOContextManager getters, passing -1,
        /// String.Empty or new DateTime() as the last argument of each. This is the only place here
        /// that reads CreatedDate.
        /// </summary>
        private ProjectVO LoadCurrentProject(DataRow currentRow)
        {
            return new ProjectVO
            {
                Id = DAOContextManager.Instance.GetIntValue(currentRow, "Id", -1),
                IdentifierGuid = DAOContextManager.Instance.GetStringValue(currentRow, "IdentifierGuid", String.Empty),
                Name = DAOContextManager.Instance.GetStringValue(currentRow, "Name", String.Empty),
                Description = DAOContextManager.Instance.GetStringValue(currentRow, "Description", String.Empty),
                WorkspaceDirectory = DAOContextManager.Instance.GetStringValue(currentRow, "WorkspaceDirectory", String.Empty),
                LastUpdateDate = DAOContextManager.Instance.GetDateTimeValue(currentRow, "LastUpdateDate", new DateTime()),
                CreatedDate = DAOContextManager.Instance.GetDateTimeValue(currentRow, "CreatedDate", new DateTime())
            };
        }

        /// <summary>
        /// Doubles each single quote, so a'b becomes a''b inside a quoted literal. Null stays null,
        /// which String.Format then renders as nothing between the quotes.
        /// </summary>
        private static String EscapeSqlLiteral(String value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
