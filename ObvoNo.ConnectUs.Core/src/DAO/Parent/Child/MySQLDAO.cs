/*
 * Runs MySQL commands through the shared provider base, with one change: every backslash in the
 * command text is doubled before the base builds the command.
 */
using System.Collections.Generic;
using System.Data.Common;
using MySql.Data.MySqlClient;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.SmartDbInput.Others;

namespace ObvoNo.ConnectUs.Core.DAO.Parent.Child
{
    public class MySQLDAO : BaseProviderDAO<MySqlConnection, MySqlCommand, MySqlDataAdapter>
    {
        #region Default Methods
        /// <summary>
        /// A default constructor that initalize a new class of BaseSqlServerDao.
        /// </summary>
        /// <param name="connectionString">The connection string.</param>
        public MySQLDAO(string connectionString, int commandTimeoutExecution, bool isTransactionContext = false)
            : base(connectionString, commandTimeoutExecution, isTransactionContext)
        {
        }
        #endregion


        protected override DbCommand LoadCommand(string commandText, Dictionary<string, ParameterDBVO> parameters)
        {
            // In MySQL's default mode a backslash escapes inside string literals, so doubling it
            // keeps the character literal; for example, a\b in the text is sent as a\\b. Null text
            // stays null.
            commandText = commandText?.Replace(@"\", @"\\");
            return base.LoadCommand(commandText, parameters);
        }
    }
}
