/*
 * Maps user records between UserVO objects and the user table on top of BaseDAO. Writes build a
 * column-name-to-value dictionary in LoadUserParameters and hand it to BaseDAO's Insert or Update.
 * Lookups compose SELECT text, which most of them pass through CommandAdjust before calling
 * Select. Each returned row becomes a UserVO through LoadCurrentUser. Passwords are encrypted with
 * UtilHelper before they are stored or compared, and decrypted when a row is read back.
 */
using System;
using System.Collections.Generic;
using System.Data;
using ObvoNo.ConnectUs.Core.DAO.Parent;
using ObvoNo.ConnectUs.Core.DAO.Implementation.Base;
using ObvoNo.ConnectUs.Core.Helper.General;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.Configuration;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent;

namespace ObvoNo.ConnectUs.Core.DAO.Implementation.Parent.User
{
    public class UserDAOImpl : BaseDAO
    {
        #region InternalProperties
        /// <summary>
        /// Backing field for Table, which supplies the table name to every query this class builds.
        /// </summary>
        private string _tableName = "tbUser";
        #endregion

        #region PublicProperties
        protected override string Table { get => this._tableName; set => this._tableName = value; }

        #endregion
        #region DefaultMethods

        public UserDAOImpl(string connectionString, DbProviderTypeEnum dbProvider, bool isTransactionContext = false)
            : base(true, connectionString, dbProvider, isTransactionContext, "")
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns whatever BaseDAO.Insert reports; the Id column is present only when newUser.Id
        /// is positive.
        /// </summary>
        public bool InsertUser(UserVO newUser)
        {
            IDictionary<string, object> param = this.LoadUserParameters(newUser);

            return base.Insert(param, null, true);
        }

        private IDictionary<string, object> LoadUserParameters(UserVO user)
        {
            IDictionary<string, object> param = new Dictionary<string, object>();
            // Only a positive Id is sent, so UpdateUser finds no "Id" key for an Id of zero or
            // less and returns false.
            if (user.Id > 0)
                param.Add("Id", user.Id);
            param.Add("UserName", user.UserName);
            // The enum is stored as its integer value, and LoadCurrentUser casts that integer
            // back.
            param.Add("TypeUser", Convert.ToInt32(user.TypeUser));
            param.Add("Email", user.Email);
            // The date is sent as text: four-digit year first for every provider except Oracle,
            // which gets day first and a two-digit year; a missing date still adds the key, with a
            // null value.
            if (user.ExpirationDate.HasValue)
                param.Add("ExpirationDate", this.DbProvider != DbProviderTypeEnum.Oracle ? user.ExpirationDate.Value.ToString("yyyy-MM-dd") : user.ExpirationDate.Value.ToString("dd-MM-yy"));
            else
                param.Add("ExpirationDate", null);
            // Stored passwords are encrypted, so LoadCurrentUser decrypts them and the
            // name-and-password lookup encrypts its input before comparing.
            string password = UtilHelper.EncryptValue(user.Password);
            param.Add("Password", password);

            return param;
        }

        /// <summary>
        /// Reuses the insert parameters; the Id becomes the WHERE filter and the remaining columns
        /// are the ones set.
        /// </summary>
        public bool UpdateUser(UserVO currentUser)
        {
            IDictionary<string, object> param = this.LoadUserParameters(currentUser);

            if (param.ContainsKey("Id"))
            {
                string where = "WHERE \"Id\" = " + param["Id"];
                // Removing Id keeps it out of the updated columns, since it is already used in the
                // filter.
                param.Remove("Id");
                return base.Update(param, where, null);
            }
            return false;
        }

        public bool DeleteUser(int userId)
        {
            string where = "WHERE \"Id\" = " + userId;

            return base.Delete(where);
        }
        /// <summary>
        /// Returns the first matching row or null; the user name match ignores case because both
        /// sides are lowercased.
        /// </summary>
        public UserVO GetUserByUserNameAndPassword(string userName, string password)
        {
            // The stored column holds the encrypted form, so the candidate password is encrypted
            // before the equality test.
            password = UtilHelper.EncryptValue(password);

            // Single quotes are doubled inside the literals, so a name such as a'b is written as
            // 'a''b'.
            string command = string.Format("SELECT * FROM {0} WHERE LOWER(\"UserName\") = '{1}' AND \"Password\" = '{2}';", this.Table, userName?.ToLower().Replace("'", "''"), password?.Replace("'", "''"));
            command = this.CommandAdjust(command);
            DataSet list = Select(command);
            // A null DataSet, no tables or no rows all end in null.
            if (list != null && list.Tables.Count > 0 && list.Tables[0].Rows.Count > 0)
            {
                DataRow currentRow = list.Tables[0].Rows[0];
                return LoadCurrentUser(currentRow);
            }
            return null;
        }

        public UserVO GetUserByUserName(string userName)
        {
            string command = string.Format("SELECT * FROM {0} WHERE LOWER(\"UserName\") = '{1}'", this.Table, userName?.ToLower().Replace("'", "''"));
            command = this.CommandAdjust(command);
            DataSet list = Select(command);
            if (list != null && list.Tables.Count > 0 && list.Tables[0].Rows.Count > 0)
            {
                DataRow currentRow = list.Tables[0].Rows[0];
                return LoadCurrentUser(currentRow);
            }
            return null;
        }


        /// <summary>
        /// True when the table has at least one row; it reads the Id column rather than counting.
        /// </summary>
        public bool IsExistsUsers()
        {
            string command = this.CommandAdjust("SELECT \"Id\" COUNTER FROM " + this.Table);
            DataSet list = Select(command);
            if (list != null && list.Tables.Count > 0 && list.Tables[0].Rows.Count > 0)
                return true;
            return false;
        }

        /// <summary>
        /// True when some row other than userId has TypeUser stored as 2.
        /// </summary>
        public bool IsExistsOtherUserIsAdmin(int userId)
        {
            string command = string.Format("SELECT \"Id\" FROM {0} WHERE \"TypeUser\" = 2 AND \"Id\" != {1}", this.Table, userId);
            command = this.CommandAdjust(command);
            DataSet list = Select(command);
            if (list != null && list.Tables.Count > 0 && list.Tables[0].Rows.Count > 0)
                return true;
            return false;
        }
        public UserVO GetUserById(long userId)
        {
            string command = string.Format("SELECT * FROM {0} WHERE \"Id\" = {1}", this.Table, userId);
            command = this.CommandAdjust(command);
            DataSet list = Select(command);
            if (list != null && list.Tables.Count > 0 && list.Tables[0].Rows.Count > 0)
            {
                DataRow currentRow = list.Tables[0].Rows[0];
                return LoadCurrentUser(currentRow);
            }
            return null;
        }

        /// <summary>
        /// Returns an empty list, never null, when nothing is read; this command does not go
        /// through CommandAdjust.
        /// </summary>
        public List<UserVO> GetUsers()
        {
            List<UserVO> listUsers = new List<UserVO>();
            string command = "SELECT * FROM " + this.Table;
            DataSet list = Select(command);
            if (list != null && list.Tables.Count > 0 && list.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow currentRow in list.Tables[0].Rows)
                {
                    var currentUser = LoadCurrentUser(currentRow);
                    listUsers.Add(currentUser);
                }
            }
            return listUsers;
        }
        /// <summary>
        /// Returns the Counter value of the first row; any exception, or an empty result, yields 0.
        /// </summary>
        public int GetCountOfUsers()
        {
            try
            {
                string command = string.Format("SELECT COUNT(*) Counter FROM {0}", this.Table);
                DataSet list = Select(command);
                if (list != null && list.Tables.Count > 0 && list.Tables[0].Rows.Count > 0)
                {
                    // The loop returns on its first row, so only that row is read.
                    foreach (var item in list.Tables[0].Rows)
                    {
                        DataRow currentRow = (DataRow)item;
                        return Convert.ToInt32(currentRow["Counter"].ToString());
                    }
                }
            }
            catch (Exception)
            {
            }

            return 0;
        }
        #endregion
        #region Private methods
        /// <summary>
        /// Builds a UserVO from one row. Id and TypeUser pass -1 to GetIntValue as the fallback
        /// argument. A DBNull expiration date becomes null, and the password is decrypted last. A
        /// missing column makes the DataRow indexer throw.
        /// </summary>
        private UserVO LoadCurrentUser(DataRow currentRow)
        {
            UserVO currentUser = new UserVO();
            currentUser.Id = (int)DAOContextManager.Instance.GetIntValue(currentRow, "Id", -1);
            currentUser.UserName = currentRow["UserName"]?.ToString();
            currentUser.Password = currentRow["Password"]?.ToString();
            currentUser.Email = currentRow["Email"]?.ToString();
            currentUser.TypeUser = (TypeUserEnum)DAOContextManager.Instance.GetIntValue(currentRow, "TypeUser", -1);
            currentUser.ExpirationDate = currentRow["ExpirationDate"] == DBNull.Value ? (DateTime?)null : DAOContextManager.Instance.GetDateTimeValue(currentRow, "ExpirationDate");
            currentUser.CreatedDate = DAOContextManager.Instance.GetDateTimeValue(currentRow, "CreatedDate");
            currentUser.Password = UtilHelper.DecryptValue(currentUser.Password);
            return currentUser;
        }
        #endregion
    }
}
