/*
 * Maps project rows of the table named by Table to ProjectVO objects and back, on top of the
 * BaseDAO helpers Insert, Update, Delete, Select, SelectThrow and ExecuteNonQuery. Writes go
 * through PopulateProjectParameters, which builds a column-to-value dictionary that leaves out
 * unset fields. Reads build SQL text and turn each DataRow into an object with LoadCurrentProject.
 * Most reads also pass the text through CommandAdjust; GetProjects and GetProjectsExceptionLog do
 * not. The cascading delete picks one of three command templates by DbProvider, so the project and
 * its rows in eight child tables keyed by ProjectId are removed by one command.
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

namespace ObvoNo.ConnectUs.Core.DAO.Implementation.Parent.Project
{
    public class ProjectDAOImpl : BaseDAO
    {
        /// <summary>
        /// Declaração da tabela do banco de dados que esta sendo referenciada
        /// nessa classe.
        /// </summary>
        private string _tableName = "tbProject";
        /// <summary>
        /// Every command built in this class splices Table in as the target table. Setting it
        /// replaces _tableName, so all later statements from this instance use the new name.
        /// </summary>
        protected override string Table
        {
            get { return _tableName; }
            set { _tableName = value; }
        }

        /// <summary>
        /// Delete projeto e todos os filhos relacionados
        /// (projectcheckoutitem, history, mapper, mapconnector, mapcontrol, layout, package, folder)
        /// </summary>
        private const string FirebirdDeleteProjectAndChildrensByProjectId = @"EXECUTE BLOCK AS BEGIN
                                                                                DELETE FROM ""tbProjectCheckoutItem"" WHERE ""ProjectId"" = {0}; DELETE FROM ""tbHistory"" WHERE ""ProjectId"" = {0}; DELETE FROM ""tbMapper"" WHERE ""ProjectId"" = {0}; DELETE FROM ""tbMapConnector"" WHERE ""ProjectId"" = {0}; DELETE FROM ""tbMapControl"" WHERE ""ProjectId"" = {0}; DELETE FROM ""tbLayout"" WHERE ""ProjectId"" = {0}; DELETE FROM ""tbPackage"" WHERE ""ProjectId"" = {0}; DELETE FROM ""tbFolder"" WHERE ""ProjectId"" = {0}; DELETE FROM {1} WHERE ""Id"" = {0}; 
                                                                                END";

        /// <summary>
        /// Holds the same nine statements as the Firebird template, wrapped in an anonymous BEGIN
        /// ... END; block. {0} is the project id and {1} is the project table. The child tables are
        /// emptied first and the project row is deleted last.
        /// </summary>
        private const string OracleDeleteProjectAndChildrensByProjectId = @"BEGIN
                                                                                DELETE FROM ""tbProjectCheckoutItem"" WHERE ""ProjectId"" = {0}; DELETE FROM ""tbHistory"" WHERE ""ProjectId"" = {0}; DELETE FROM ""tbMapper"" WHERE ""ProjectId"" = {0}; DELETE FROM ""tbMapConnector"" WHERE ""ProjectId"" = {0}; DELETE FROM ""tbMapControl"" WHERE ""ProjectId"" = {0}; DELETE FROM ""tbLayout"" WHERE ""ProjectId"" = {0}; DELETE FROM ""tbPackage"" WHERE ""ProjectId"" = {0}; DELETE FROM ""tbFolder"" WHERE ""ProjectId"" = {0}; DELETE FROM {1} WHERE ""Id"" = {0}; 
                                                                                END;";

        /// <summary>
        /// Used for every other provider: the same statements as a plain semicolon-separated batch
        /// with no block wrapper.
        /// </summary>
        private const string DeleteByProject = @"DELETE FROM ""tbProjectCheckoutItem"" WHERE ""ProjectId"" = {0}; DELETE FROM ""tbHistory"" WHERE ""ProjectId"" = {0}; DELETE FROM ""tbMapper"" WHERE ""ProjectId"" = {0}; DELETE FROM ""tbMapConnector"" WHERE ""ProjectId"" = {0}; DELETE FROM ""tbMapControl"" WHERE ""ProjectId"" = {0}; DELETE FROM ""tbLayout"" WHERE ""ProjectId"" = {0}; DELETE FROM ""tbPackage"" WHERE ""ProjectId"" = {0}; DELETE FROM ""tbFolder"" WHERE ""ProjectId"" = {0}; DELETE FROM {1} WHERE ""Id"" = {0}; ";

        #region CONSTRUCTOR

        /// <summary>
        /// Construtor da classe base
        /// </summary>
        /// <param name="connectionString">String de conexão com o banco de dados</param>
        /// <param name="dbProvider">Tipo do banco de dados</param>
        /// <param name="isTransactionContext">Indica se está em contexto de transação</param>
        public ProjectDAOImpl(string connectionString, DbProviderTypeEnum dbProvider, bool isTransactionContext = false)
            : base(true, connectionString, dbProvider, isTransactionContext)
        {
        }

        #endregion

        #region IBascicDao Members - Methods

        /// <summary>
        /// Insere novo projeto no banco de dados
        /// de acordo com o objeto passado por parametro
        /// </summary>
        /// <param name="project">objeto projeto.</param>        
        /// <returns>Retorna se a inserção foi realizada</returns>
        public bool InsertProject(ProjectVO project)
        {
            // A new project usually has Id 0, so no "Id" entry is added. Fields that are null or
            // empty are left out of the insert, except Description.
            IDictionary<String, object> parameters = PopulateProjectParameters(project);

            // LastUpdateDate is not taken from the ProjectVO. It is passed separately with the
            // current local time and DbType.Date.
            var autoDateFields = new Dictionary<string, ParameterDBVO>
            {
                {
                    "LastUpdateDate", new ParameterDBVO
                    {
                        DbType = DbType.Date,
                        Value = DateTime.Now
                    }
                }
            };

            bool ok = Insert(parameters, autoDateFields);

            return ok;
        }

        /// <summary>
        /// Updates only when project.Id is greater than 0, because only then does
        /// PopulateProjectParameters add an "Id" key. Otherwise it returns false without running
        /// any command.
        /// </summary>
        public bool UpdateProject(ProjectVO project)
        {
            IDictionary<String, object> parameters = PopulateProjectParameters(project);

            if (parameters.ContainsKey("Id"))
            {
                // The id moves from the column set into the WHERE clause, so it is used only to
                // select the row. For example, Id 7 with Name "A" gives WHERE "Id" = 7 and sets
                // Name and Description.
                var criteria = @"WHERE ""Id"" = " + parameters["Id"];
                parameters.Remove("Id");

                var autoDateFields = new Dictionary<string, ParameterDBVO>
                {
                    {
                        "LastUpdateDate", new ParameterDBVO
                        {
                            DbType = DbType.Date,
                            Value = DateTime.Now
                        }
                    }
                };

                return Update(parameters, criteria, autoDateFields);
            }

            return false;
        }

        /// <summary>
        /// Builds the column map with these rules. Id is added only when it is greater than 0.
        /// IdentifierGuid, Name and WorkspaceDirectory are added only when not null or empty.
        /// Description is always added, with null turned into an empty string. So on an update, an
        /// empty Name leaves the stored name unchanged, while an empty Description clears it.
        /// </summary>
        private IDictionary<String, object> PopulateProjectParameters(ProjectVO project)
        {
            IDictionary<String, object> parameters = new Dictionary<string, object>();

            if (project.Id > 0)
            {
                parameters.Add("Id", project.Id);
            }

            if (!string.IsNullOrEmpty(project.IdentifierGuid))
            {
                parameters.Add("IdentifierGuid", project.IdentifierGuid);
            }

            if (!string.IsNullOrEmpty(project.Name))
            {
                parameters.Add("Name", project.Name);
            }

            parameters.Add("Description", string.IsNullOrEmpty(project.Description)
                    ? string.Empty
                    : project.Description);

            if (!string.IsNullOrEmpty(project.WorkspaceDirectory))
            {
                parameters.Add("WorkspaceDirectory", project.WorkspaceDirectory);
            }

            return parameters;
        }

        /// <summary>
        /// Removes only the project row through the base Delete. Child rows are not touched here;
        /// DeleteProjectAndChildrensByProjectId handles those.
        /// </summary>
        public bool DeleteProjectById(int projectId)
        {
            string criteria = @"WHERE ""Id"" = " + projectId;

            bool ok = Delete(criteria);

            return ok;
        }

        public bool DeleteProjectAndChildrensByProjectId(int projectId)
        {
            string command = string.Empty;

            // Oracle and Firebird need the batch wrapped in a block to run several statements in
            // one command. Every other provider gets the bare batch.
            switch (DbProvider)
            {
                case DbProviderTypeEnum.Oracle:
                    command = string.Format(OracleDeleteProjectAndChildrensByProjectId, projectId, Table);
                    break;
                case DbProviderTypeEnum.Firebird:
                    command = string.Format(FirebirdDeleteProjectAndChildrensByProjectId, projectId, Table);
                    break;
                default:
                    command = string.Format(DeleteByProject, projectId, Table);
                    break;
            }

            // CommandAdjust is applied after formatting, so it sees the final text with the id and
            // table name filled in.
            command = CommandAdjust(command);

            return ExecuteNonQuery(command);
        }

        public bool DeleteProjectByIdentifier(string projectIdentifier)
        {
            // EscapeLiteral doubles any single quote before the value is placed inside the quoted
            // literal. For example, a'b becomes 'a''b'.
            string criteria = @"WHERE ""IdentifierGuid"" = '" + EscapeLiteral(projectIdentifier) + "'";

            bool ok = Delete(criteria);

            return ok;
        }

        public ProjectVO GetProjectByIdentifier(string projectIdentifier)
        {
            ProjectVO projectVO = null;

            string command = string.Format(@"SELECT * FROM {0} WHERE ""IdentifierGuid"" = '{1}'", Table, EscapeLiteral(projectIdentifier));
            command = CommandAdjust(command);

            DataSet dsMathTypes = Select(command);

            // Returns null when the DataSet is null, has no table or has no rows. When several
            // rows match, only the first one is loaded.
            if (dsMathTypes != null && dsMathTypes.Tables.Count > 0 && dsMathTypes.Tables[0].Rows.Count > 0)
            {
                DataRow currentRow = dsMathTypes.Tables[0].Rows[0];

                projectVO = LoadCurrentProject<ProjectVO>(currentRow);
            }

            return projectVO;
        }

        public ProjectVO GetProjectById(int projectId)
        {
            ProjectVO projectVO = null;

            string command = string.Format(@"SELECT * FROM {0} WHERE ""Id"" = {1}", Table, projectId);
            command = CommandAdjust(command);

            DataSet dsMathTypes = Select(command);

            if (dsMathTypes != null && dsMathTypes.Tables.Count > 0 && dsMathTypes.Tables[0].Rows.Count > 0)
            {
                DataRow currentRow = dsMathTypes.Tables[0].Rows[0];

                projectVO = LoadCurrentProject<ProjectVO>(currentRow);
            }

            return projectVO;
        }

        /// <summary>
        /// ToList runs the lazy GetAllProjects at once and returns a list, which is empty when no
        /// rows come back.
        /// </summary>
        public List<ProjectVO> GetProjects()
        {
            string command = "SELECT * FROM " + Table;

            return GetAllProjects(command).ToList();
        }

        /// <summary>
        /// Because this is an iterator, Select runs only when the result is enumerated, and it runs
        /// again on each enumeration.
        /// </summary>
        private IEnumerable<ProjectVO> GetAllProjects(string command)
        {
            DataSet dsMathTypes = Select(command);

            if (dsMathTypes != null && dsMathTypes.Tables.Count > 0)
            {
                foreach (DataRow currentRow in dsMathTypes.Tables[0].Rows)
                {
                    ProjectVO projectVO = LoadCurrentProject<ProjectVO>(currentRow);
                    yield return projectVO;
                }
            }
        }

        /// <summary>
        /// This is a lazy iterator. The query runs only when a caller enumerates the result, and
        /// each enumeration queries again.
        /// </summary>
        public IEnumerable<CounterProjectVO> GetProjectsWithCounter()
        {
            // The first branch always yields one row named 'Global' with a NULL Id. It counts the
            // layouts and mappers whose ProjectId is NULL. The second branch yields one row per
            // project, with correlated subqueries counting that project's layouts and mappers.
            // UNION drops any duplicate rows.
            string command = "SELECT NULL \"Id\"" +
                                           ", NULL \"IdentifierGuid\"" +
                                            ", 'Global' \"Name\"" +
                                            ", 'Layouts, Mapeadores e conectores globais' \"Description\"" +
                                            ", NULL AS \"WorkspaceDirectory\"" +
                                            ", NULL AS \"LastUpdateDate\"" +
                                            ", NULL AS \"CreatedDate\"" +
                                            ", COUNT(LAYOUT.\"Id\") AS \"LAYOUTS\"" +
                    ", (SELECT COUNT(MAPPER.\"Id\") FROM \"tbMapper\" MAPPER WHERE MAPPER.\"ProjectId\" IS NULL) MAPPERS" +
                " FROM \"tbLayout\" LAYOUT WHERE LAYOUT.\"ProjectId\" IS NULL" +
                " UNION " +
                "SELECT PROJECT.\"Id\"" +
                                          ", PROJECT.\"IdentifierGuid\"" +
                                          ", PROJECT.\"Name\"" +
                                          ", PROJECT.\"Description\"" +
                                          ", PROJECT.\"WorkspaceDirectory\"" +
                                          ", PROJECT.\"LastUpdateDate\"" +
                                          ", PROJECT.\"CreatedDate\"" +
                                          ", (SELECT COUNT(LAYOUT.\"Id\") FROM \"tbLayout\" LAYOUT WHERE PROJECT.\"Id\" = LAYOUT.\"ProjectId\") LAYOUTS" +
                                          ", (SELECT COUNT(MAPPER.\"Id\") FROM \"tbMapper\" MAPPER WHERE PROJECT.\"Id\" = MAPPER.\"ProjectId\") MAPPERS" +
                " FROM " + Table + " PROJECT ";

            command = CommandAdjust(command);

            DataSet dsMathTypes = Select(command);

            if (dsMathTypes != null && dsMathTypes.Tables.Count > 0)
            {
                foreach (DataRow currentRow in dsMathTypes.Tables[0].Rows)
                {
                    CounterProjectVO projectVO = LoadCurrentProject<CounterProjectVO>(currentRow);
                    // LAYOUTS and MAPPERS are read by column name. -1 is the fallback value given
                    // to GetIntValue.
                    projectVO.Layouts = DAOContextManager.Instance.GetIntValue(currentRow, "LAYOUTS", -1);
                    projectVO.Mappers = DAOContextManager.Instance.GetIntValue(currentRow, "MAPPERS", -1);
                    yield return projectVO;
                }
            }
        }

        /// <summary>
        /// Unlike GetProjects, this method calls SelectThrow instead of Select and skips
        /// CommandAdjust. It returns an empty list, not null, when there are no rows.
        /// </summary>
        public List<ProjectVO> GetProjectsExceptionLog()
        {
            List<ProjectVO> lstProject = new List<ProjectVO>();

            string command = "SELECT * FROM " + Table;

            DataSet dsProjectLogVO = SelectThrow(command);

            if (dsProjectLogVO != null && dsProjectLogVO.Tables.Count > 0 && dsProjectLogVO.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow currentRow in dsProjectLogVO.Tables[0].Rows)
                {
                    ProjectVO project = LoadCurrentProject<ProjectVO>(currentRow);

                    lstProject.Add(project);
                }
            }
            return lstProject;
        }
        #endregion

        /// <summary>
        /// Doubles every single quote so the value can sit inside a single-quoted SQL literal. A
        /// null input comes back as null.
        /// </summary>
        private static string EscapeLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Popula projeto
        /// </summary>
        /// <param name="currentRow">Linha de banco onde possui dados a serem lidos</param>
        /// <returns>Retorna objeto projeto populado </returns>
        private T LoadCurrentProject<T>(DataRow currentRow) where T : ProjectVO, new()
        {
            // The new() constraint lets the same loader build either a ProjectVO or a
            // CounterProjectVO from a row.
            var project = new T();

            // The fallbacks -1, "" and default(DateTime) are passed to the DAOContextManager
            // readers for each column.
            project.Id = DAOContextManager.Instance.GetIntValue(currentRow, "Id", -1);
            project.IdentifierGuid = DAOContextManager.Instance.GetStringValue(currentRow, "IdentifierGuid", "");
            project.Name = DAOContextManager.Instance.GetStringValue(currentRow, "Name", "");
            project.Description = DAOContextManager.Instance.GetStringValue(currentRow, "Description", "");
            project.WorkspaceDirectory = DAOContextManager.Instance.GetStringValue(currentRow, "WorkspaceDirectory", "");

            project.LastUpdateDate = DAOContextManager.Instance.GetDateTimeValue(currentRow, "LastUpdateDate", default(DateTime));
            project.CreatedDate = DAOContextManager.Instance.GetDateTimeValue(currentRow, "CreatedDate", default(DateTime));

            // Rows whose Id reads below 1 get ProjectVO.GlobalWorkspace() as their directory,
            // replacing the value read from the row. This includes the 'Global' row from
            // GetProjectsWithCounter if its NULL Id comes back as the -1 fallback.
            if (project.Id < 1)
            {
                project.WorkspaceDirectory = ProjectVO.GlobalWorkspace();
            }

            return project;
        }
    }
}
