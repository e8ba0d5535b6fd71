/*
 * Persists folders in the folder table, each tied either to one project or, when ProjectId is
 * null, shared across projects. Writes build a column map with PopulateFolderParameters, and
 * updates find their row by FolderGuid plus project rather than by Id. The project-scoped reads
 * and the duplicate-name check match the given project or a null project, so shared folders appear
 * in every project's results. Text placed inside SQL literals has its single quotes doubled, and
 * rows returned as folders go through LoadCurrentFolder.
 */
using ObvoNo.ConnectUs.Core.DAO.Implementation.Base;
using ObvoNo.ConnectUs.Core.DAO.Parent;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.Configuration;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;


namespace ObvoNo.ConnectUs.Core.DAO.Implementation.Parent.Folder
{
    public class FolderDAOImpl : BaseDAO
    {
        /// <summary>
        /// Backing value of Table; the SELECT commands below read from it, and the setter replaces
        /// it.
        /// </summary>
        private string _tableName = "tbFolder";

        protected override string Table
        {
            get { return _tableName; }
            set { _tableName = value; }
        }

        public FolderDAOImpl(string connectionString, DbProviderTypeEnum dbProvider, Boolean isTransactionContext = false)
            : base(true, connectionString, dbProvider, isTransactionContext, "") { }

        public Boolean InsertFolder(FolderVO folder)
        {
            IDictionary<String, Object> folderParameters = PopulateFolderParameters(folder);

            return Insert(folderParameters);
        }

        public Boolean UpdateFolder(FolderVO folder)
        {
            IDictionary<String, Object> folderParameters = PopulateFolderParameters(folder);

            if (folderParameters.ContainsKey("FolderGuid"))
            {
                // ProjectId is null for a shared folder; the WHERE clause then uses IS NULL,
                // because = NULL never matches in SQL.
                Object projectId = folderParameters["ProjectId"];
                // For guid ab'c and project 7 this builds WHERE "FolderGuid" = 'ab''c' AND
                // "ProjectId" = 7; with a null project the second part becomes "ProjectId" IS
                // NULL.
                String where = String.Concat("WHERE \"FolderGuid\" = '", Convert.ToString(folderParameters["FolderGuid"]).Replace("'", "''"), "' AND ", projectId == null ? "\"ProjectId\" IS NULL" : "\"ProjectId\" = " + projectId);
                // FolderGuid leaves the column map once it is in the WHERE clause; Id, when
                // positive, stays in the map.
                folderParameters.Remove("FolderGuid");
                return Update(folderParameters, where);
            }

            return false;
        }

        private IDictionary<String, Object> PopulateFolderParameters(FolderVO folder)
        {
            Dictionary<String, Object> paramList = new Dictionary<String, Object>();

            // New folders, with Id 0 or less, carry no Id.
            if (folder.Id > 0)
            {
                paramList.Add("Id", folder.Id);
            }

            paramList.Add("FolderGuid", folder.FolderGuid);
            paramList.Add("Name", folder.Name);
            paramList.Add("Description", folder.Description);
            paramList.Add("Sequence", folder.Sequence);
            // ProjectId is added even when null; UpdateFolder reads this key directly to choose
            // between = and IS NULL.
            paramList.Add("ProjectId", folder.ProjectId);

            return paramList;
        }

        public bool DeleteFolder(int folderId)
        {
            // Deletes by numeric Id, whereas UpdateFolder matches by guid and project.
            String where = "WHERE \"Id\" = " + folderId;

            return Delete(where);
        }

        public List<FolderVO> GetFolders()
        {
            List<FolderVO> folderList = new List<FolderVO>();

            String command = "SELECT * FROM " + Table;
            DataSet ds = Select(command);

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    FolderVO folder = LoadCurrentFolder(dr);
                    folderList.Add(folder);
                }
            }

            return folderList;
        }

        public Boolean VerifyFolderExistsByName(String name, String folderGuid, long projectId)
        {
            // True when another folder, one with a different guid, has the same name in the
            // project or among shared folders; the folder named by folderGuid never counts against
            // itself. For name Docs, guid g1 and project 3, a folder g2 named Docs with project 3
            // or null gives true. A null name or guid becomes an empty literal.
            String command = String.Format("SELECT * FROM {0} WHERE \"FolderGuid\" != '{1}' AND \"Name\" = '{2}' AND (\"ProjectId\" = {3} OR \"ProjectId\" IS NULL)", Table, (folderGuid ?? String.Empty).Replace("'", "''"), (name ?? String.Empty).Replace("'", "''"), projectId);
            command = CommandAdjust(command);
            DataSet ds = Select(command);

            return ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0 && ds.Tables[0].Rows.Cast<DataRow>().Any();
            
        }

        public List<FolderVO> GetFoldersByProjectId(long projectId)
        {
            List<FolderVO> folderList = new List<FolderVO>();

            // Shared folders, those with a null ProjectId, come back together with the project's
            // own folders.
            String command = String.Format("SELECT * FROM {0} WHERE \"ProjectId\" = {1} OR \"ProjectId\" IS NULL", Table, projectId);
            command = CommandAdjust(command);
            DataSet ds = Select(command);

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    FolderVO folder = LoadCurrentFolder(dr);
                    folderList.Add(folder);
                }
            }

            return folderList;
        }

        public FolderVO GetFolder(string folderGuid, long projectId)
        {
            // A null guid becomes an empty literal and so matches only a row whose guid is empty.
            String command = "SELECT * FROM " + Table + " WHERE \"FolderGuid\" = '" + (folderGuid ?? String.Empty).Replace("'", "''") + "' AND (\"ProjectId\" =" + projectId + " OR \"ProjectId\" IS NULL)";
            command = CommandAdjust(command);
            DataSet ds = Select(command);

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // Only the first row is returned; if a project folder and a shared folder share
                // the guid, the database's row order decides which one comes back.
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    FolderVO folder = LoadCurrentFolder(dr);
                    return folder;
                }
            }

            // No matching row gives null.
            return null;
        }

        /// <summary>
        /// A null project id reads back as null, so a shared folder loaded here is later
        /// updated by IS NULL.
        /// </summary>
        private FolderVO LoadCurrentFolder(DataRow currentRow)
        {
            FolderVO folder = new FolderVO()
            {
                Id = DAOContextManager.Instance.GetIntValue(currentRow, "Id", -1),
                FolderGuid = DAOContextManager.Instance.GetStringValue(currentRow, "FolderGuid", ""),
                Name = DAOContextManager.Instance.GetStringValue(currentRow, "Name", ""),
                Description = DAOContextManager.Instance.GetStringValue(currentRow, "Description", ""),
                Sequence = DAOContextManager.Instance.GetIntValue(currentRow, "Sequence", -1),
                ProjectId = currentRow.IsNull("ProjectId") ? (long?)null : DAOContextManager.Instance.GetLongValue(currentRow, "ProjectId", -1),
                CreatedDate = DAOContextManager.Instance.GetDateTimeValue(currentRow, "CreatedDate"),
            };

            return folder;
        }
    }
}
