/*
 * Stores and reads rows of the email table, each holding a guid, a name, a content value and a
 * last-update date. Inserts and updates share PopulateEmailParameters for the plain columns, then
 * add LastUpdateDate and the encrypted ValueContent as typed parameters. Reads pass each row
 * through LoadCurrentEmailTable, which decrypts ValueContent again, so callers work with plain
 * content while the table holds the encrypted form. Updates need a positive Id to build their
 * WHERE clause.
 */
using ObvoNo.ConnectUs.Core.DAO.Implementation.Base;
using ObvoNo.ConnectUs.Core.DAO.Parent;
using ObvoNo.ConnectUs.Core.Helper.General;
using ObvoNo.ConnectUs.Core.Interface.DAO.Parent.Email;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.Configuration;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.Email;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.SmartDbInput.Others;
using System;
using System.Data;
using System.Collections.Generic;

namespace ObvoNo.ConnectUs.Core.DAO.Implementation.Parent.Email
{
    public class EmailDAOImpl : BaseDAO
    {
        /// <summary>
        /// Backing value of Table; GetEmails reads from it in its SELECT, and the setter replaces
        /// it.
        /// </summary>
        private string _tableName = "tbEmail";

        protected override string Table
        {
            get { return _tableName; }
            set { _tableName = value; }
        }

        public EmailDAOImpl(string connectionString, DbProviderTypeEnum dbProvider, Boolean isTransactionContext = false)
            : base(true, connectionString, dbProvider, isTransactionContext, "") { }

        public Boolean InsertEmail(EmailTableVO emailTable)
        {
            IDictionary<String, Object> commandParameters = PopulateEmailParameters(emailTable);

            // ValueContent is encrypted before it is written and decrypted in
            // LoadCurrentEmailTable on read, so the two calls must stay paired.
            string encoded = UtilHelper.EncryptValue(emailTable.ValueContent);

            // LastUpdateDate is stamped with the local clock on each insert, and the content goes
            // as an NText string parameter rather than through the plain column map.
            Dictionary<String, ParameterDBVO> dynamicParameters = new Dictionary<string, ParameterDBVO>() {
                { "LastUpdateDate", new ParameterDBVO() { DbType = DbType.Date, Value = DateTime.Now } },
                { "ValueContent" , new ParameterDBVO() { DbType = DbType.String, ParamType = SmartDbInputTypeValueEnum.NText , Value = encoded.Replace("'","''")} }
            };

            return Insert(commandParameters, dynamicParameters);
        }

        public Boolean UpdateEmail(EmailTableVO emailTable)
        {
            IDictionary<String, Object> commandParameters = PopulateEmailParameters(emailTable);

            // Id is in the map only when emailTable.Id is positive, so an email with Id 0 or less
            // is not updated and false comes back.
            if (commandParameters.ContainsKey("Id"))
            {
                // For Id 42 this yields WHERE "Id" = 42; Id is then removed so it is not among the
                // columns handed to Update.
                String where = String.Format("WHERE \"{0}\" = {1}", "Id", commandParameters["Id"]);
                commandParameters.Remove("Id");

                string encoded = UtilHelper.EncryptValue(emailTable.ValueContent);

                var dynamicParameters = new Dictionary<string, ParameterDBVO>() {
                    { "LastUpdateDate", new ParameterDBVO() { DbType = DbType.Date, Value = DateTime.Now } },
                    { "ValueContent" , new ParameterDBVO() { DbType = DbType.String, ParamType = SmartDbInputTypeValueEnum.NText , Value = encoded.Replace("'","''")} }
                };

                return Update(commandParameters, where, dynamicParameters);
            }

            return false;
        }

        private IDictionary<String, Object> PopulateEmailParameters(EmailTableVO emailTable)
        {
            Dictionary<String, Object> paramList = new Dictionary<String, Object>();

            // New rows, with Id 0 or less, carry no Id, which is also how UpdateEmail tells a
            // stored row from a new one.
            if (emailTable.Id > 0)
            {
                paramList.Add("Id", emailTable.Id);
            }

            paramList.Add("EmailGuid", emailTable.EmailGuid);
            paramList.Add("Name", emailTable.Name);

            return paramList;
        }

        public Boolean DeleteEmail(String emailId)
        {
            Int64 parsedId;
            // Text that is not a whole number, such as "12a" or null, returns false without
            // reaching Delete, and only the parsed number is placed in the WHERE clause.
            if (!Int64.TryParse(emailId, out parsedId))
            {
                return false;
            }

            String where = "WHERE \"Id\" = " + parsedId;
            return Delete(where);
        }

        public List<EmailTableVO> GetEmails()
        {
            List<EmailTableVO> emailTableList = new List<EmailTableVO>();

            String command = "SELECT * FROM " + Table;
            DataSet ds = Select(command);

            // A null DataSet or an empty table gives an empty list, not null.
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    EmailTableVO emailTable = LoadCurrentEmailTable(dr);
                    emailTableList.Add(emailTable);
                }
            }

            return emailTableList;
        }

        private EmailTableVO LoadCurrentEmailTable(DataRow currentRow)
        {
            // The third arguments are fallback values passed to DAOContextManager: -1 for Id and
            // empty strings for the text fields.
            EmailTableVO emailTable = new EmailTableVO()
            {
                Id = DAOContextManager.Instance.GetIntValue(currentRow, "Id", -1),
                EmailGuid = DAOContextManager.Instance.GetStringValue(currentRow, "EmailGuid", ""),
                Name = DAOContextManager.Instance.GetStringValue(currentRow, "Name", ""),
                ValueContent = DAOContextManager.Instance.GetStringValue(currentRow, "ValueContent", "")
            };

            emailTable.LastUpdateDate = DAOContextManager.Instance.GetDateTimeValue(currentRow, "LastUpdateDate");

            // Undoes the EncryptValue applied by InsertEmail and UpdateEmail.
            emailTable.ValueContent = UtilHelper.DecryptValue(emailTable.ValueContent);

            return emailTable;
        }
    }
}
