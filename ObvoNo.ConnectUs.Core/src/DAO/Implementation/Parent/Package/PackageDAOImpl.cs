/*
 * Maps package rows of the table named by Table to PackageVO objects and back. Writes go through
 * PopulatePackageParameters, which turns a PackageVO into a column-name-to-value dictionary for
 * the inherited Insert or Update. Reads build SQL text, pass it to the inherited Select, and turn
 * each row of the first result table into a PackageVO through LoadCurrentPackage. Strings placed
 * inside SQL literals first go through EscapeLiteral. The project-scoped queries return rows with
 * a null ProjectId alongside those of the requested project.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ObvoNo.ConnectUs.Core.DAO.Implementation.Base;
using ObvoNo.ConnectUs.Core.DAO.Parent;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.Configuration;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent;

namespace ObvoNo.ConnectUs.Core.DAO.Implementation.Parent.Package
{
    public class PackageDAOImpl : BaseDAO
    {
        /// <summary>
        /// Backing field of the overridden Table property; every SQL string built in this class
        /// reads the table name through Table.
        /// </summary>
        private string _tableName = "tbPackage";
        protected override string Table
        {
            get { return _tableName; }
            set { _tableName = value; }
        }

        public PackageDAOImpl(string connectionString, DbProviderTypeEnum dbProvider, bool isTransactionContext = false)
            : base(true, connectionString, dbProvider, isTransactionContext, "") { }


        /// <summary>
        /// Inserts every column built by PopulatePackageParameters; Id is included only when
        /// package.Id is positive, so a new package with Id 0 leaves Id out of the column list.
        /// </summary>
        public bool InsertPackage(PackageVO package)
        {
            IDictionary<string, object> parameters = PopulatePackageParameters(package);
            return Insert(parameters, null, true);
        }

        /// <summary>
        /// Rows are matched by PackageGuid together with ProjectId rather than by Id, so a package
        /// with the same guid under a different project is not changed.
        /// </summary>
        public bool UpdatePackage(PackageVO package)
        {
            IDictionary<string, object> parameters = PopulatePackageParameters(package);

            if (parameters.ContainsKey("PackageGuid"))
            {
                var projectIdValue = parameters["ProjectId"];

                // A null ProjectId has to be matched with IS NULL, because comparing a column to
                // NULL with = matches no row; e.g. a global package gives "ProjectId" IS NULL,
                // project 7 gives "ProjectId" = 7.
                var projectIdWhere = projectIdValue == null ?
                    "\"ProjectId\" IS NULL" : "\"ProjectId\" = " + projectIdValue;

                var whereCondition = $"WHERE \"PackageGuid\" = '{EscapeLiteral(Convert.ToString(parameters["PackageGuid"]))}' AND {projectIdWhere}";

                // PackageGuid is removed only after the WHERE clause is built, so it is not among
                // the columns Update writes; ProjectId, and Id when positive, stay in the set
                // list.
                parameters.Remove("PackageGuid");
                return Update(parameters, whereCondition, null);
            }

            return false;
        }

        /// <summary>
        /// Name, Description, FolderGuid and ProjectId are added even when null, so an update can
        /// write nulls into those columns; Id is the only field left out, and only when it is zero
        /// or negative.
        /// </summary>
        private IDictionary<string, object> PopulatePackageParameters(PackageVO package)
        {
            IDictionary<string, object> parameters = new Dictionary<string, object>();

            if (package.Id > 0)
                parameters.Add(@"Id", package.Id);

            parameters.Add(@"PackageGuid", package.PackageGuid);
            parameters.Add(@"Name", package.Name);
            parameters.Add(@"Description", package.Description);
            parameters.Add(@"Sequence", package.Sequence);
            parameters.Add(@"FolderGuid", package.FolderGuid);
            parameters.Add(@"ProjectId", package.ProjectId);

            return parameters;
        }

        /// <summary>
        /// Deletes by numeric Id only; the result is whatever the inherited Delete reports.
        /// </summary>
        public bool DeletePackage(int packageId)
        {
            string strWhere = "WHERE \"Id\" = " + packageId;
            return Delete(strWhere);
        }

        /// <summary>
        /// Reads every row with no filter; a null DataSet, no tables or no rows all give an empty
        /// list rather than null.
        /// </summary>
        public List<PackageVO> GetPackages()
        {
            List<PackageVO> packageList = new List<PackageVO>();
            string commandText = "SELECT * FROM " + Table;

            DataSet ds = Select(commandText);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    PackageVO package = LoadCurrentPackage(dr);
                    packageList.Add(package);
                }
            }
            return packageList;
        }

        /// <summary>
        /// Includes rows with a null ProjectId besides those of projectId; e.g. projectId 5 yields
        /// the packages of project 5 plus all packages whose ProjectId is null.
        /// </summary>
        public List<PackageVO> GetPackagesByProjectId(long projectId)
        {
            List<PackageVO> packageList = new List<PackageVO>();
            string commandText = string.Format("SELECT * FROM {0} WHERE \"ProjectId\" = {1} OR \"ProjectId\" IS NULL", Table, projectId);

            commandText = CommandAdjust(commandText);

            DataSet ds = Select(commandText);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    PackageVO package = LoadCurrentPackage(dr);
                    packageList.Add(package);
                }
            }
            return packageList;
        }

        /// <summary>
        /// True when a package with a different PackageGuid already has exactly this name, either
        /// within projectId or with a null ProjectId. Excluding packageGuid means a package
        /// compared against its own stored row does not count as a duplicate.
        /// </summary>
        public bool VerifyPackageExistsByName(string name, string packageGuid, long projectId)
        {
            string commandText = string.Format("SELECT * FROM {0} WHERE \"Name\" = '{1}' AND \"PackageGuid\" != '{2}' AND (\"ProjectId\" = {3} OR \"ProjectId\" IS NULL)", Table, EscapeLiteral(name), EscapeLiteral(packageGuid), projectId);

            commandText = CommandAdjust(commandText);

            DataSet ds = Select(commandText);
            return ds != null && ds.Tables.Count > 0 &&
                ds.Tables[0].Rows.Count > 0 &&
                ds.Tables[0].Rows.Cast<DataRow>().Any();
        }

        /// <summary>
        /// Returns only packages whose ProjectId is null.
        /// </summary>
        public List<PackageVO> GetGlobalPackages()
        {
            List<PackageVO> packageList = new List<PackageVO>();
            string commandText = string.Format("SELECT * FROM {0} WHERE \"ProjectId\" IS NULL", Table);

            commandText = CommandAdjust(commandText);

            DataSet ds = Select(commandText);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    PackageVO package = LoadCurrentPackage(dr);
                    packageList.Add(package);
                }
            }
            return packageList;
        }

        /// <summary>
        /// Missing values fall back to -1 for Id and Sequence, empty strings for text columns and
        /// default(DateTime) for CreatedDate. ProjectId is tested with IsNull first, so a database
        /// null stays null instead of becoming -1.
        /// </summary>
        private PackageVO LoadCurrentPackage(DataRow currentRow)
        {
            return new PackageVO
            {
                Id = DAOContextManager.Instance.GetIntValue(currentRow, @"Id", -1),
                PackageGuid = DAOContextManager.Instance.GetStringValue(currentRow, @"PackageGuid", ""),
                FolderGuid = DAOContextManager.Instance.GetStringValue(currentRow, @"FolderGuid", ""),
                Name = DAOContextManager.Instance.GetStringValue(currentRow, @"Name", ""),
                Description = DAOContextManager.Instance.GetStringValue(currentRow, @"Description", ""),
                Sequence = DAOContextManager.Instance.GetIntValue(currentRow, @"Sequence", -1),
                ProjectId = currentRow.IsNull(@"ProjectId") ? (long?)null : DAOContextManager.Instance.GetLongValue(currentRow, @"ProjectId", -1),
                CreatedDate = DAOContextManager.Instance.GetDateTimeValue(currentRow, @"CreatedDate", default(DateTime)),
            };
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a '...' SQL literal, e.g. it's
        /// becomes it''s; null passes through as null.
        /// </summary>
        private static string EscapeLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
