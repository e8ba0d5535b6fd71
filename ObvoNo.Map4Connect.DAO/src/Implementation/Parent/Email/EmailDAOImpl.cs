using System.Collections.Generic;
using System.Data;
using ObvoNo.Map4Connect.DAO.Implementation.Base;
using ObvoNo.Map4Connect.DAO.Parent;
using ObvoNo.Map4Connect.Helper.General;
using ObvoNo.Map4Connect.Interface.ValueObject.Configuration;
using ObvoNo.Map4Connect.Interface.ValueObject.Email;

namespace ObvoNo.Map4Connect.DAO.Implementation.Parent.Email
{
    /// <summary>
    /// This class is responsible for performing the basic data manipulation in the
    /// database related to the email table.
    /// </summary>
    public class EmailDAOImpl : BaseDAO
    {

        private const string TableName = "tbEmail";
        private readonly DbProviderTypeEnum _dbProviderType;

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="EmailDAOImpl"/> class.
        /// </summary>
        /// <param name="connectionString">The connection string.</param>
        /// <param name="dbProvider">The db provider.</param>
        /// <param name="isTransactionContext">if set to <c>true</c> [is transaction context].</param>
        public EmailDAOImpl(string connectionString, DbProviderTypeEnum dbProvider, bool isTransactionContext = false)
            : base(connectionString, dbProvider, isTransactionContext)
        {
            // Kept so WHERE clauses can quote "Id" for PostgreSQL and leave it bare for the other
            // provider.
            _dbProviderType = dbProvider;
        }

        #endregion


        #region Insert/Update/Delete Methods

        /// <summary>
        /// Inserts the email.
        /// </summary>
        /// <param name="emailTable">The email table.</param>
        /// <returns>True, if the insert was sucessfully performed.</returns>
        public bool InsertEmail(EmailTableVO emailTable)
        {
            var dctParameters = PopulateEmailParameters(emailTable);

            return Insert(TableName, dctParameters);
        }

        /// <summary>
        /// Updates the email.
        /// </summary>
        /// <param name="emailTable">The email table.</param>
        /// <returns>True, if the email was successfully updated.</returns>
        public bool UpdateEmail(EmailTableVO emailTable)
        {
            var dctParameters = PopulateEmailParameters(emailTable);
            // Id is present only when the entry's Id is positive, so an unsaved entry reports
            // false without touching the database.
            if (dctParameters.ContainsKey("Id"))
            {
                // The value came from a numeric Id via ToString, so it needs no quoting.
                var where = string.Format(_dbProviderType != DbProviderTypeEnum.PostgreSQL ? "WHERE Id = {0}" : "WHERE \"Id\" = {0}", dctParameters["Id"]);

                // Removed so the key column is used only in the WHERE clause and not written back
                // as a SET value.
                dctParameters.Remove("Id");

                return Update(TableName, dctParameters, where);
            }
            return false;
        }

        /// <summary>
        /// Populates the email parameters.
        /// </summary>
        /// <param name="emailTable">The email table.</param>
        /// <returns>A dictionary of parameters.</returns>
        private IDictionary<string, string> PopulateEmailParameters(EmailTableVO emailTable)
        {
            IDictionary<string, string> dctParameters = new Dictionary<string, string>();

            if (emailTable.Id > 0)
                dctParameters.Add(new KeyValuePair<string, string>("Id", emailTable.Id.ToString()));

            dctParameters.Add(new KeyValuePair<string, string>("EmailGuid", emailTable.EmailGuid));
            dctParameters.Add(new KeyValuePair<string, string>("Name", emailTable.Name));
            // Only the date part is stored; the time of day is dropped, so a value read back has
            // midnight as its time.
            dctParameters.Add(new KeyValuePair<string, string>("LastUpdateDate", emailTable.LastUpdateDate.ToString("yyyy-MM-dd")));

            // The content is stored encrypted and LoadCurrentEmailTable decrypts it, so the two
            // UtilHelper calls must stay paired.
            var encValue = UtilHelper.EncryptValue(emailTable.ValueContent);
            // The ciphertext may contain single quotes, which are doubled here; the other text
            // values in this dictionary are passed on as they are.
            dctParameters.Add(new KeyValuePair<string,string>("ValueContent", encValue.Replace("'", "''")));

            return dctParameters;
        }

        /// <summary>
        /// Deletes the email.
        /// </summary>
        /// <param name="emailId">The email id.</param>
        /// <returns>True, if the email was successfully deleted.</returns>
        public bool DeleteEmail(string emailId)
        {
            long id;
            // Non-numeric ids return false without a query, and the parsed long is what goes into
            // the SQL, not the caller's string.
            if (!long.TryParse(emailId, out id))
                return false;

            var where = string.Format(_dbProviderType != DbProviderTypeEnum.PostgreSQL ? "WHERE Id = {0}" : "WHERE \"Id\" = {0}", id);

            return Delete(TableName, where);
        }

        #endregion

        #region Methods that retrieve data from the database and return a list of objects

        /// <summary>
        /// Gets all the emails from the database.
        /// </summary>
        /// <returns>A list of emails.</returns>
        public List<EmailTableVO> GetEmails()
        {
            var emailTableList = new List<EmailTableVO>();
            var strSQL = _dbProviderType != DbProviderTypeEnum.PostgreSQL ? "SELECT * FROM tbEmail" : "SELECT * FROM public.\"tbEmail\"";

            var dsEmailTables = Select(strSQL);

            // Each level is checked separately so a missing dataset, table or row set gives an
            // empty list.
            if (dsEmailTables != null)
                if (dsEmailTables.Tables.Count > 0)
                    if (dsEmailTables.Tables[0].Rows.Count > 0)
                        foreach (DataRow currentRow in dsEmailTables.Tables[0].Rows)
                        {
                            var emailTable = LoadCurrentEmailTable(currentRow);
                            emailTableList.Add(emailTable);
                        }

            return emailTableList;
        }

        /// <summary>
        /// Loads the current email table.
        /// </summary>
        /// <param name="currentRow">The current data row.</param>
        /// <returns>Email table value object.</returns>
        private EmailTableVO LoadCurrentEmailTable(DataRow currentRow)
        {
            var emailTable = new EmailTableVO
                                               {
                                                   Id = DAOContextManager.Instance.GetIntValue(currentRow, "Id", -1),
                                                   EmailGuid = DAOContextManager.Instance.GetStringValue(currentRow, "EmailGuid", ""),
                                                   Name = DAOContextManager.Instance.GetStringValue(currentRow, "Name", ""),
                                                   ValueContent = DAOContextManager.Instance.GetStringValue(currentRow, "ValueContent", "")
                                               };

            emailTable.LastUpdateDate = DAOContextManager.Instance.GetDateTimeValue(currentRow, "LastUpdateDate");
            // Decryption runs after the object is built; a missing column gives an empty string,
            // and that empty string is what gets passed to DecryptValue.
            emailTable.ValueContent = UtilHelper.DecryptValue(emailTable.ValueContent);


            return emailTable;
        }

        #endregion
    }
}
