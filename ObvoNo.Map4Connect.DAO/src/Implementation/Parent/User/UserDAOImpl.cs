/*
 * Reads and writes the user table as UserVO objects, building SQL text in either a quoted Npgsql
 * form or a bare form according to the provider stored at construction. Writes go through
 * LoadUserParameters, which replaces the password with UtilHelper's encrypted form before it
 * reaches Insert or Update. Reads go through LoadCurrentUser, which decrypts it again, so UserVO
 * objects read here carry the decrypted value. Login lookup encrypts the supplied password the
 * same way and compares the result in SQL. Quoted text values pass through EscapeSqlValue, and the
 * existence and count queries report only whether or how many rows came back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Parent;
using ObvoNo.Map4Connect.Helper.General;
using ObvoNo.Map4Connect.DAO.Parent;
using ObvoNo.Map4Connect.DAO.Implementation.Base;
using ObvoNo.Map4Connect.Interface.ValueObject.Configuration;

namespace ObvoNo.Map4Connect.DAO.Implementation.Parent.User
{
    public class UserDAOImpl : BaseDAO
    {
        private const String TableName = "tbUser";
        /// <summary>
        /// Set once in the constructor and used by every query to choose quoted or bare
        /// identifiers.
        /// </summary>
        private readonly DbProviderTypeEnum _dbProviderType;

        public UserDAOImpl(string connectionString, DbProviderTypeEnum dbProvider, bool isTransactionContext = false)
            : base(connectionString, dbProvider, isTransactionContext)
        {
            this._dbProviderType = dbProvider;
        }

        /// <summary>
        /// Save a new User
        /// </summary>
        /// <param name="newUser"></param>
        public bool InsertUser(UserVO newUser)
        {
            //Get parameters
            IDictionary<String, String> parameters = this.LoadUserParameters(newUser);

            //Insert
            return base.Insert(UserDAOImpl.TableName, parameters);
        }

        /// <summary>
        /// Builds the column map shared by insert and update. Id appears only when positive, which
        /// is the key UpdateUser checks. The Password entry always holds the encrypted value, never
        /// the plain text from the VO.
        /// </summary>
        private IDictionary<String, String> LoadUserParameters(UserVO user)
        {
            //Prepare parameters
            IDictionary<String, String> parameters = new Dictionary<String, String>();

            //In case of update
            if (user.Id > 0)
            {
                parameters.Add(new KeyValuePair<String, String>("Id", user.Id.ToString()));
            }

            //Encrypt password
            var encryptPassword = UtilHelper.EncryptValue(user.Password);

            //Populate
            parameters.Add(new KeyValuePair<String, String>("UserName", user.UserName));
            // Stores the enum as its integer value, the same number LoadCurrentUser casts back to
            // TypeUserEnum.
            parameters.Add(new KeyValuePair<String, String>("TypeUser",  ((Int32)user.TypeUser).ToString()));
            parameters.Add(new KeyValuePair<String, String>("Email", user.Email));
            //Expiration date 
            if (user.ExpirationDate != null)
            {
                // Only the date part is kept, in yyyy-MM-dd form, so any time of day on
                // ExpirationDate is dropped.
                parameters.Add(new KeyValuePair<String, String>("ExpirationDate", "" + user.ExpirationDate.Value.ToString("yyyy-MM-dd") + ""));
            }
            else
            {
                // The text "null" marks a user without expiration, the same convention
                // PackageDAOImpl uses for a missing ProjectId.
                parameters.Add(new KeyValuePair<String, String>("ExpirationDate", "null"));
            }   
            //Password
            parameters.Add(new KeyValuePair<String, String>("Password", encryptPassword));

            return parameters;
        }

        /// <summary>
        ///  Update current user
        /// </summary>
        /// <param name="currentUser"></param>
        public Boolean UpdateUser(UserVO currentUser)
        {
            //Load parameters 
            IDictionary<String, String> parameters = this.LoadUserParameters(currentUser);

            // Validating if the header exists for updating
            if (parameters.ContainsKey("Id"))
            {
                //Make where statement
                var condition = String.Format(this._dbProviderType != DbProviderTypeEnum.Npgsql ? "WHERE Id = {0}" : "WHERE \"Id\" = {0}", parameters["Id"]);

                //Remove condition parameter for code
                parameters.Remove("Id");

                //Update
                return this.Update(UserDAOImpl.TableName, parameters, condition);
            }
            else
            {
                // Reached for a user whose Id is 0 or negative, because LoadUserParameters then
                // omits the Id key; no statement runs and the caller gets false.
                return false;
            }
        }

        /// <summary>
        /// Delete a User by Id
        /// </summary>
        /// <param name="userId"></param>
        public bool DeleteUser(int userId)
        {
            // Delete a User by using the ID number used in the database
            var condition = String.Format(this._dbProviderType != DbProviderTypeEnum.Npgsql ? "WHERE Id = {0}" : "WHERE \"Id\" = {0}", userId);
            // userId is an int formatted directly into the condition, so it needs no escaping.
            return base.Delete(UserDAOImpl.TableName, condition);
        }

        /// <summary>
        /// Get the user by username and password
        /// </summary>
        /// <param name="userName"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        public UserVO GetUserByUserNameAndPassword(string userName, string password)
        {
            // Compares user names case-insensitively by applying LOWER to both sides. The password
            // must equal the stored encrypted text exactly. Returns the first matching row as a
            // user, or null when none matches.
            var builder = new StringBuilder();

            // The column holds the encrypted form written by LoadUserParameters, so the supplied
            // password is encrypted before the comparison. A match therefore depends on
            // EncryptValue giving the same output for the same input.
            password = UtilHelper.EncryptValue(password);

            builder.AppendFormat(this._dbProviderType != DbProviderTypeEnum.Npgsql ? "SELECT * FROM tbUser WHERE LOWER(UserName) = LOWER('{0}') AND Password = '{1}';" : "SELECT * FROM public.\"tbUser\" WHERE LOWER(\"UserName\") = LOWER('{0}') AND \"Password\" = '{1}';", EscapeSqlValue(userName), EscapeSqlValue(password));

            DataSet ds = this.Select(builder.ToString());

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // If several stored names differ only in letter case, only the first returned row
                // is used.
                DataRow row = ds.Tables[0].Rows[0];

                return this.LoadCurrentUser(row);
            }

            return null;
        }

        public UserVO GetUserByUserName(string userName)
        {
            var builder = new StringBuilder();
            
            // Same case-insensitive name lookup without a password check; returns null when no row
            // matches.
            builder.AppendFormat(this._dbProviderType != DbProviderTypeEnum.Npgsql ?  "SELECT * FROM tbUser WHERE LOWER(UserName) = LOWER('{0}');" : "SELECT * FROM public.\"tbUser\" WHERE LOWER(\"UserName\") = LOWER('{0}');", EscapeSqlValue(userName));

            DataSet ds = this.Select(builder.ToString());

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                DataRow row = ds.Tables[0].Rows[0];

                return this.LoadCurrentUser(row);
            }

            return null;
        }

        public Boolean IsExistsUsers()
        {
            var builder = new StringBuilder();

            // Selects only Id, since the answer depends only on whether the table has any row.
            builder.Append(this._dbProviderType != DbProviderTypeEnum.Npgsql ? "SELECT Id FROM tbUser" : "SELECT \"Id\" FROM public.\"tbUser\"");

            DataSet ds = this.Select(builder.ToString());

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                return true;
            }

            return false;
        }

        public Boolean IsExistsOtherUserIsAdmin(int userId)
        {
            var builder = new StringBuilder();

            //Get the other admin users
            builder.AppendFormat(this._dbProviderType != DbProviderTypeEnum.Npgsql ? "SELECT Id FROM tbUser WHERE TypeUser = 2 AND Id != {0}" : "SELECT \"Id\" FROM public.\"tbUser\" WHERE \"TypeUser\" = 2 AND \"Id\" != {0}", userId);

            // Looks for rows with TypeUser 2 other than the given user. For userId 4, the result
            // is true only if a different row with TypeUser 2 exists; the user's own row never
            // counts.
            DataSet ds = this.Select(builder.ToString());

            //Verify if any exists
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Get a user by Id
        /// </summary>
        public UserVO GetUserById(long userId)
        {
            StringBuilder builder = new StringBuilder();
            
            // userId is a long formatted directly into the condition.
            builder.AppendFormat(this._dbProviderType != DbProviderTypeEnum.Npgsql ? "SELECT * FROM tbUser WHERE Id = {0}" : "SELECT * FROM public.\"tbUser\" WHERE \"Id\" = {0}", userId);
            
            DataSet ds = this.Select(builder.ToString());

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                DataRow row = ds.Tables[0].Rows[0];
                
                return this.LoadCurrentUser(row);
            }

            return null;
        }

        /// <summary>
        /// Get all user configured in the system
        /// </summary>
        public List<UserVO> GetUsers()
        {
            var users = new List<UserVO>();
            
            var builder = new StringBuilder();

            builder.Append(this._dbProviderType != DbProviderTypeEnum.Npgsql ? "SELECT * FROM tbUser" : "SELECT * FROM public.\"tbUser\"");

            DataSet ds = this.Select(builder.ToString());

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // Each row goes through LoadCurrentUser, so every returned user carries a
                // decrypted password.
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    UserVO user = LoadCurrentUser(row);
                    users.Add(user);
                }
            }
            return users;
        }

        //Count
        public Int32 GetCountOfUsers()
        {
            try
            {
                // The two forms write the alias differently, in brackets or bare, but both name it
                // Counter so the read below works for either provider.
                var operation = this._dbProviderType != DbProviderTypeEnum.Npgsql ? "SELECT COUNT(Id)[Counter] FROM tbUser" : "SELECT COUNT(\"Id\") Counter FROM public.\"tbUser\"";

                var ds = base.Select(operation);

                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    // Any exception, whether from the query or from the conversion, is caught and
                    // the method returns 0. So 0 can mean either an empty table or a failure.
                    return Convert.ToInt32(ds.Tables[0].Rows[0]["Counter"].ToString());
                }
            }
            catch (Exception)
            {
            }

            return 0;
        }
        
        /// <summary>
        /// Most columns are read straight from the row, so a missing column throws. A DBNull Id or
        /// CreatedDate makes Convert throw, while DBNull text columns become empty strings. Only
        /// TypeUser uses a DAOContextManager default (-1), and ExpirationDate maps DBNull to null.
        /// The password is decrypted after the object is built.
        /// </summary>
        private UserVO LoadCurrentUser(DataRow currentRow)
        {
            UserVO user = new UserVO()
            {
                Id = Convert.ToInt32(currentRow["Id"]),
                UserName = currentRow["UserName"].ToString(),
                Password = currentRow["Password"].ToString(),
                Email = currentRow["Email"].ToString(),
                TypeUser = (TypeUserEnum)DAOContextManager.Instance.GetIntValue(currentRow, "TypeUser", -1),
                ExpirationDate = currentRow["ExpirationDate"] == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(currentRow["ExpirationDate"]),
                CreatedDate = Convert.ToDateTime(currentRow["CreatedDate"])
            };
            //Decrypt password
            user.Password = UtilHelper.DecryptValue(user.Password);

            return user;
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
