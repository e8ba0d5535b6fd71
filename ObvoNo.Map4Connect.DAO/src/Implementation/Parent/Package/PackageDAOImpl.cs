/*
 * Maps package rows to PackageVO objects and back, building each SQL statement as text in one of
 * two forms chosen by the provider type stored at construction. The Npgsql form double-quotes
 * column names and reads from public."tbPackage", while the other form leaves names bare. Write
 * paths first turn a PackageVO into a column-to-text dictionary through PopulatePackageParameters,
 * where the text "null" marks a package with no project. They then hand that dictionary to the
 * inherited Insert or Update, or build only a condition for Delete. Read paths pass each returned
 * row through LoadCurrentPackage, and string values placed inside quotes go through EscapeSqlValue
 * first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Parent;
using ObvoNo.Map4Connect.DAO.Parent;
using ObvoNo.Map4Connect.DAO.Implementation.Base;
using ObvoNo.Map4Connect.Interface.ValueObject.Configuration;


namespace ObvoNo.Map4Connect.DAO.Implementation.Parent.Package
{
    public class PackageDAOImpl : BaseDAO
    {
        private const String TableName = "tbPackage";
        /// <summary>
        /// Set once in the constructor and tested by every statement-building method to choose
        /// between the quoted Npgsql form and the bare form.
        /// </summary>
        private readonly DbProviderTypeEnum _dbProviderType;

        public PackageDAOImpl(string connectionString, DbProviderTypeEnum dbProvider, bool isTransactionContext = false)
            : base(connectionString, dbProvider, isTransactionContext)
        {
            this._dbProviderType = dbProvider;
        }

        /// <summary>
        /// Inserts every populated column, including Id only when the VO already has a positive id;
        /// the result is whatever the base Insert returns.
        /// </summary>
        public bool InsertPackage(PackageVO package)
        {
            //Get parameters
            IDictionary<String, String> parameters = this.PopulatePackageParameters(package);

            //Insert
            return base.Insert(PackageDAOImpl.TableName, parameters);
        }

        /// <summary>
        /// Matches the row by PackageGuid, and also by ProjectId when the package has one. The guid
        /// is removed from the dictionary before Update, so it appears only in the WHERE clause and
        /// is not written as a column. A positive Id stays in the column set and is written too.
        /// </summary>
        public Boolean UpdatePackage(PackageVO package)
        {
            //Prepare parameters
            IDictionary<String, String> parameters = this.PopulatePackageParameters(package);
            
            // Validating if the header exists for updating
            if (parameters.ContainsKey("PackageGuid"))
            {
                var condition = "";

                //Make where statement
                if (this._dbProviderType != DbProviderTypeEnum.Npgsql)
                {
                    // Example: guid ab'c with ProjectId 7 gives WHERE PackageGuid = 'ab''c' AND
                    // ProjectId = 7. With ProjectId -1 the parameter holds the text "null", so
                    // only the guid clause is used and rows are matched regardless of project.
                    condition = parameters["ProjectId"] != "null" ? String.Format("WHERE PackageGuid = '{0}' AND ProjectId = {1}", EscapeSqlValue(parameters["PackageGuid"]), parameters["ProjectId"]) : String.Format("WHERE PackageGuid = '{0}'", EscapeSqlValue(parameters["PackageGuid"]));
                }
                else
                {
                    // Same choice with quoted names, because PostgreSQL folds unquoted identifiers
                    // to lower case and would not find the mixed-case columns.
                    condition = parameters["ProjectId"] != "null" ? String.Format("WHERE \"PackageGuid\" = '{0}' AND \"ProjectId\" = {1}", EscapeSqlValue(parameters["PackageGuid"]), parameters["ProjectId"]) : String.Format("WHERE \"PackageGuid\" = '{0}'", EscapeSqlValue(parameters["PackageGuid"]));
                }

                //Remove condition parameter for code
                parameters.Remove("PackageGuid");

                //Update
                return this.Update(PackageDAOImpl.TableName, parameters, condition);
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Keys are column names and values are their text form. Each key is added once, so
        /// Dictionary.Add does not throw. Id is added only for positive ids, and any ProjectId
        /// below 0 becomes the literal text "null", which UpdatePackage tests for.
        /// </summary>
        private IDictionary<String, String> PopulatePackageParameters(PackageVO package)
        {
            //Prepare parameters
            IDictionary<String, String> parameters = new Dictionary<String, String>();

            //In case of update
            if (package.Id > 0)
            {
                parameters.Add(new KeyValuePair<String, String>("Id", package.Id.ToString()));
            }

            //Populate
            parameters.Add(new KeyValuePair<String, String>("PackageGuid", package.PackageGuid));
            parameters.Add(new KeyValuePair<String, String>("Name", package.Name));
            parameters.Add(new KeyValuePair<String, String>("Description", package.Description));
            parameters.Add(new KeyValuePair<String, String>("Sequence", package.Sequence.ToString()));
            // Text fields are added as they are; unlike the WHERE values they are not escaped
            // here.
            parameters.Add(new KeyValuePair<String, String>("FolderGuid", package.FolderGuid));
         
            //Foreign key ProjectId can be null. Because of that, we have to populate null value for this VO field
            parameters.Add(package.ProjectId > -1 ? new KeyValuePair<String, String>("ProjectId", package.ProjectId.ToString()) : new KeyValuePair<String, String>("ProjectId", "null"));

            return parameters;
        }
        
        public bool DeletePackage(int packageId)
        {
            // packageId is an int formatted straight into the condition, so it needs no quoting or
            // escaping.
            var condition = String.Format(this._dbProviderType != DbProviderTypeEnum.Npgsql ? "WHERE Id = {0}" : "WHERE \"Id\" = {0}", packageId);
            return base.Delete(PackageDAOImpl.TableName, condition);
        }

        public bool DeletePackageByFolderGuid(String folderGuid)
        {
            // FolderGuid is a quoted text value and is escaped first. A null folderGuid formats as
            // an empty string, giving FolderGuid = ''.
            var condition = String.Format(this._dbProviderType != DbProviderTypeEnum.Npgsql ? "WHERE FolderGuid = '{0}'" : "WHERE \"FolderGuid\" = '{0}'", EscapeSqlValue(folderGuid));
            return base.Delete(PackageDAOImpl.TableName, condition);
        }

        /// <summary>
        /// Get all packages
        /// </summary>
        /// <returns></returns>
        public List<PackageVO> GetPackages()
        {
            var packages = new List<PackageVO>();

            var sbSelect = new StringBuilder();

            // Npgsql needs the schema-qualified, quoted table name to match the mixed-case table.
            sbSelect.Append(this._dbProviderType != DbProviderTypeEnum.Npgsql ? "SELECT * FROM tbPackage" : "SELECT * FROM public.\"tbPackage\"");
                         
            DataSet ds = this.Select(sbSelect.ToString());

            // A null result, a result with no tables or one with no rows all yield an empty list,
            // never null.
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    PackageVO p = LoadCurrentPackage(row);

                    packages.Add(p);
                }
            }

            return packages;
        }

        /// <summary>
        /// Get packages by projectId
        /// </summary>
        /// <returns></returns>
        public List<PackageVO> GetPackagesByProjectId(long projectId)
        {
            // Returns the project's own packages plus global packages whose ProjectId is NULL. For
            // example, projectId 5 matches rows with ProjectId 5 or NULL, but not 6.
            var packages = new List<PackageVO>();

            //Prepare select operation
            var operation = this._dbProviderType != DbProviderTypeEnum.Npgsql ? String.Format("SELECT * FROM tbPackage WHERE ProjectId = {0} OR ProjectId IS NULL", projectId) : String.Format("SELECT * FROM public.\"tbPackage\" WHERE \"ProjectId\" = {0} OR \"ProjectId\" IS NULL", projectId);

            DataSet ds = this.Select(operation);

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    PackageVO p = this.LoadCurrentPackage(row);

                    packages.Add(p);
                }
            }

            return packages;
        }

        /// <summary>
        /// True when another package in the same project already uses this name. The caller's own
        /// PackageGuid is excluded, so keeping a package's current name is not reported. Because
        /// ProjectId = n never matches NULL, packages with no project are not checked here.
        /// </summary>
        public bool VerifyPackageExistsByName(string name, string packageGuid, long projectId)
        {
            //Prepare select operation
            var operation = this._dbProviderType != DbProviderTypeEnum.Npgsql ? String.Format("SELECT * FROM tbPackage WHERE Name = '{0}' AND PackageGuid != '{1}' AND ProjectId = {2}", EscapeSqlValue(name), EscapeSqlValue(packageGuid), projectId) : String.Format("SELECT * FROM public.\"tbPackage\" WHERE \"Name\" = '{0}' AND \"PackageGuid\" != '{1}' AND \"ProjectId\" = {2}", EscapeSqlValue(name), EscapeSqlValue(packageGuid), projectId);

            DataSet ds = this.Select(operation);

            // Only presence matters, so matching rows are not turned into value objects.
            return ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0 && ds.Tables[0].Rows.Cast<DataRow>().Any();
        }

        /// <summary>
        /// Returns only packages with no project, the same rows that GetPackagesByProjectId adds to
        /// every project's list.
        /// </summary>
        public List<PackageVO> GetGlobalPackages()
        {
            var packages = new List<PackageVO>();

            //Prepare select operation
            var operation = this._dbProviderType != DbProviderTypeEnum.Npgsql ? "SELECT * FROM tbPackage WHERE ProjectId IS NULL" : "SELECT * FROM public.\"tbPackage\" WHERE \"ProjectId\" IS NULL";

            DataSet ds = this.Select(operation);

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    PackageVO p = this.LoadCurrentPackage(row);

                    packages.Add(p);
                }
            }

            return packages;
        }

        /// <summary>
        /// Each getter is given a default: -1 for Id, Sequence and ProjectId, empty strings for
        /// text and DateTime's default for CreatedDate. A ProjectId of -1 becomes the "null" text
        /// again if the package is saved through PopulatePackageParameters.
        /// </summary>
        private PackageVO LoadCurrentPackage(DataRow currentRow)
        {
            var pack = new PackageVO
            {
                Id = DAOContextManager.Instance.GetIntValue(currentRow, "Id", -1),
                PackageGuid = DAOContextManager.Instance.GetStringValue(currentRow, "PackageGuid", ""),
                FolderGuid = DAOContextManager.Instance.GetStringValue(currentRow,"FolderGuid",""),
                Name = DAOContextManager.Instance.GetStringValue(currentRow, "Name", ""),
                Description = DAOContextManager.Instance.GetStringValue(currentRow, "Description", ""),
                Sequence = DAOContextManager.Instance.GetIntValue(currentRow, "Sequence", -1),
                ProjectId = DAOContextManager.Instance.GetLongValue(currentRow, "ProjectId", -1),
                CreatedDate = DAOContextManager.Instance.GetDateTimeValue(currentRow, "CreatedDate", new DateTime())
            };

            return pack;
        }

        /// <summary>
        /// Escape single quotes of a value used inside a statement
        /// </summary>
        private static String EscapeSqlValue(String value)
        {
            // Doubles every single quote so the value stays inside one SQL string literal, e.g.
            // it's becomes it''s; null is returned unchanged.
            return value == null ? null : value.Replace("'", "''");
        }
    }

}
