using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ObvoNo.Map4Connect.DAO.Implementation.Base;
using ObvoNo.Map4Connect.DAO.Parent;
using ObvoNo.Map4Connect.Interface.ValueObject.Configuration;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Parent;

namespace ObvoNo.Map4Connect.DAO.Implementation.Parent.Folder
{
    /// <summary>
    /// This class is responsible for performing the basic data manipulation in the
    /// database related to the folders.
    /// </summary>
    public class FolderDAOImpl : BaseDAO
    {

        /// <summary>
        /// Table name passed to the base Insert, Update and Delete helpers; the SELECT statements
        /// below spell it out instead, quoted and schema-qualified for PostgreSQL.
        /// </summary>
        private const string TableName = "tbFolder";
        private readonly DbProviderTypeEnum _dbProviderType;

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="FolderDAOImpl"/> class.
        /// </summary>
        /// <param name="connectionString">The connection string.</param>
        /// <param name="dbProvider">The db provider.</param>
        /// <param name="isTransactionContext">if set to <c>true</c> [is transaction context].</param>
        public FolderDAOImpl(string connectionString, DbProviderTypeEnum dbProvider, bool isTransactionContext = false)
            : base(connectionString, dbProvider, isTransactionContext)
        {
            // Kept here because every statement built in this class must quote identifiers for
            // PostgreSQL and leave them bare for the other provider.
            _dbProviderType = dbProvider;
        }

        #endregion

        #region Insert/Update/Delete Methods

        /// <summary>
        /// Inserts the folder.
        /// </summary>
        /// <param name="folder">The folder.</param>
        /// <returns>True, if the insert was sucessfully performed.</returns>
        public bool InsertFolder(FolderVO folder)
        {
            var dctParameters = PopulateFolderParameters(folder);

            return Insert(TableName, dctParameters);
        }

        /// <summary>
        /// Updates the folder.
        /// </summary>
        /// <param name="folder">The folder.</param>
        /// <returns>True, if the folder was successfully updated.</returns>
        public bool UpdateFolder(FolderVO folder)
        {
            var dctParameters = PopulateFolderParameters(folder);
            // FolderGuid is always added by PopulateFolderParameters, so this is only false if
            // that method stops adding it.
            if (dctParameters.ContainsKey("FolderGuid"))
            {
                string where;
                // The guid sits inside a quoted literal, so single quotes are doubled first; a
                // null guid becomes an empty literal.
                var folderGuid = EscapeSqlValue(dctParameters["FolderGuid"]);

                if (_dbProviderType == DbProviderTypeEnum.PostgreSQL)
                {
                    // The literal "null" is the marker PopulateFolderParameters uses for a global
                    // folder, so in that case the update matches by guid alone rather than
                    // comparing ProjectId to NULL, which never matches.
                    if (dctParameters["ProjectId"] != "null")
                        where = string.Format("WHERE \"FolderGuid\" = '{0}' AND \"ProjectId\" = {1}", folderGuid, dctParameters["ProjectId"]);
                    else
                        where = string.Format("WHERE \"FolderGuid\" = '{0}'", folderGuid);
                }
                else
                {
                    if (dctParameters["ProjectId"] != "null")
                        where = string.Format("WHERE FolderGuid = '{0}' AND ProjectId = {1}", folderGuid, dctParameters["ProjectId"]);
                    else
                        where = string.Format("WHERE FolderGuid = '{0}'", folderGuid);
                }

                // The guid identifies the row in the WHERE clause and is removed so it is not also
                // written as a SET column.
                dctParameters.Remove("FolderGuid");

                return Update(TableName, dctParameters, where);
            }
            // No statement is executed here, so callers cannot tell this from a failed update.
            return false;
        }
        
        /// <summary>
        /// Populates the folder parameters.
        /// </summary>
        /// <param name="folder">The folder.</param>
        /// <returns>A dictionary of parameters.</returns>
        private IDictionary<string, string> PopulateFolderParameters(FolderVO folder)
        {
            IDictionary<string, string> dctParameters = new Dictionary<string, string>();

            // Id is added only when positive; Ids of zero or less stay out of the column list.
            if (folder.Id > 0)
                dctParameters.Add(new KeyValuePair<string, string>("Id", folder.Id.ToString()));

            dctParameters.Add(new KeyValuePair<string, string>("FolderGuid", folder.FolderGuid));
            dctParameters.Add(new KeyValuePair<string, string>("Name", folder.Name));
            dctParameters.Add(new KeyValuePair<string, string>("Description", folder.Description));
            dctParameters.Add(new KeyValuePair<string, string>("Sequence", folder.Sequence.ToString()));
            // Any ProjectId below zero, such as the -1 that LoadCurrentFolder gives a NULL column,
            // is written as the text "null" so the folder is stored as global.
            dctParameters.Add(folder.ProjectId > -1 ? new KeyValuePair<string, string>("ProjectId", folder.ProjectId.ToString()) : new KeyValuePair<string, string>("ProjectId", "null"));

            return dctParameters;
        }

        /// <summary>
        /// Deletes the folder.
        /// </summary>
        /// <param name="folderId">The folder id.</param>
        /// <returns>True, if the folder was successfully deleted.</returns>
        public bool DeleteFolder(int folderId)
        {
            // folderId is an int, so formatting it straight into the clause cannot break out of
            // it.
            var where = string.Format(_dbProviderType != DbProviderTypeEnum.PostgreSQL ? "WHERE Id = {0}" : "WHERE \"Id\" = {0}", folderId);
            return Delete(TableName, where);
        }

        #endregion

        #region Methods that retrieve data from the database and return a list of objects

        /// <summary>
        /// Gets all the folders from the database.
        /// </summary>
        /// <returns>A list of folders.</returns>
        public List<FolderVO> GetFolders()
        {
            var folderList = new List<FolderVO>();
            var strSQL = _dbProviderType != DbProviderTypeEnum.PostgreSQL ? "SELECT * FROM tbFolder" : "SELECT * FROM public.\"tbFolder\"";

            var dsFolders = Select(strSQL);

            // Each level is checked separately so a missing dataset, table or row set yields an
            // empty list instead of an exception.
            if (dsFolders != null)
                if (dsFolders.Tables.Count > 0)
                    if (dsFolders.Tables[0].Rows.Count > 0)
                        foreach (DataRow currentRow in dsFolders.Tables[0].Rows)
                        {
                            var folder = LoadCurrentFolder(currentRow);
                            folderList.Add(folder);
                        }

            return folderList;
        }

        /// <summary>
        /// Verifies if the folder name exists.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="folderGuid">The folder id.</param>
        /// <param name="projectId">The project id.</param>
        /// <returns>If the folder name exists in the database.</returns>
        public bool VerifyFolderExistsByName(string name, string folderGuid, long projectId)
        {
            string strSQL;
            // Only name and guid are escaped; projectId is a long and goes in as digits.
            if (_dbProviderType != DbProviderTypeEnum.PostgreSQL)
                strSQL = string.Format("SELECT * FROM tbFolder WHERE Name = '{0}' AND FolderGuid != '{1}' AND ProjectId = {2}", EscapeSqlValue(name), EscapeSqlValue(folderGuid), projectId);
            else
                strSQL = string.Format("SELECT * FROM public.\"tbFolder\" WHERE \"Name\" = '{0}' AND \"FolderGuid\" != '{1}' AND \"ProjectId\" = {2}", EscapeSqlValue(name), EscapeSqlValue(folderGuid), projectId);

            var ds = Select(strSQL);

            // The same guid is excluded so a folder being renamed does not count as its own
            // duplicate. ProjectId is compared with "=", so for a project below zero (stored as
            // NULL) no row matches and this returns false.
            return ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0 && ds.Tables[0].Rows.Cast<DataRow>().Any();
        }

        /// <summary>
        /// Gets all folders by project id.
        /// </summary>
        /// <param name="projectId">The project id.</param>
        /// <returns>A list of folders.</returns>
        public List<FolderVO> GetFoldersByProjectId(long projectId)
        {
            var folderList = new List<FolderVO>();
            string strSQL;
            if (_dbProviderType != DbProviderTypeEnum.PostgreSQL)
                strSQL = string.Format("SELECT * FROM tbFolder WHERE ProjectId = {0} OR ProjectId IS NULL", projectId);
            else
                strSQL = string.Format("SELECT * FROM public.\"tbFolder\" WHERE \"ProjectId\" = {0} OR \"ProjectId\" IS NULL", projectId);

            var dsFolders = Select(strSQL);

            if (dsFolders != null && dsFolders.Tables.Count > 0 && dsFolders.Tables[0].Rows.Count > 0)
                foreach (DataRow currentRow in dsFolders.Tables[0].Rows)
                {
                    var folder = LoadCurrentFolder(currentRow);
                    folderList.Add(folder);
                }

            return folderList;
        }

        /// <summary>
        /// Gets the global folders.
        /// </summary>
        /// <returns>A list of global folders (foldders with project id setted to null).</returns>
        public List<FolderVO> GetGlobalFolders()
        {
            var folderList = new List<FolderVO>();
            string strSQL;
            if (_dbProviderType != DbProviderTypeEnum.PostgreSQL)
                strSQL = "SELECT * FROM tbFolder WHERE ProjectId IS NULL";
            else
                strSQL = "SELECT * FROM public.\"tbFolder\" WHERE \"ProjectId\" IS NULL";

            var dsFolders = Select(strSQL);

            if (dsFolders != null && dsFolders.Tables.Count > 0 && dsFolders.Tables[0].Rows.Count > 0)
                foreach (DataRow currentRow in dsFolders.Tables[0].Rows)
                {
                    var folder = LoadCurrentFolder(currentRow);
                    folderList.Add(folder);
                }

            return folderList;
        }

        /// <summary>
        /// Loads the current folder.
        /// </summary>
        /// <param name="currentRow">The current data row.</param>
        /// <returns>Folder value object.</returns>
        private FolderVO LoadCurrentFolder(DataRow currentRow)
        {
            // Missing columns fall back to -1 for numbers, an empty string for text and
            // DateTime.MinValue for the date; a ProjectId of -1 is what marks a global folder on
            // the way back in.
            var folder = new FolderVO
                                    {
                                        Id = DAOContextManager.Instance.GetIntValue(currentRow, "Id", -1),
                                        FolderGuid = DAOContextManager.Instance.GetStringValue(currentRow, "FolderGuid", ""),
                                        Name = DAOContextManager.Instance.GetStringValue(currentRow, "Name", ""),
                                        Description = DAOContextManager.Instance.GetStringValue(currentRow, "Description", ""),
                                        Sequence = DAOContextManager.Instance.GetIntValue(currentRow, "Sequence", -1),
                                        ProjectId = DAOContextManager.Instance.GetLongValue(currentRow, "ProjectId", -1),
                                        CreatedDate =
                                            DAOContextManager.Instance.GetDateTimeValue(currentRow, "CreatedDate", new DateTime())
                                    };
            return folder;
        }

        /// <summary>
        /// Escapes a value to be placed inside a quoted SQL literal.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>The escaped value.</returns>
        private static string EscapeSqlValue(string value)
        {
            // Doubles single quotes so the value stays inside one SQL literal, for example O'Brien
            // becomes O''Brien; null is treated as an empty string.
            return (value ?? "").Replace("'", "''");
        }
        
        #endregion
    }
}
