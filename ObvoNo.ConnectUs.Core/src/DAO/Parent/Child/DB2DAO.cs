using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Linq;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.SmartDbInput.Others;

namespace ObvoNo.ConnectUs.Core.DAO.Parent.Child
{
    /// <summary>
    /// A DB2DAO class that implements simple funcionalities for DB2 database querys.
    /// Note: To use this class make sure that the queries are made in this SQL language.
    /// </summary>
    public class DB2DAO : BaseProviderDAO<OleDbConnection, OleDbCommand, OleDbDataAdapter>
    {

        #region Default Methods

        /// <summary>
        /// A default constructor that initalize a new class of BaseSqlServerDao.
        /// </summary>
        /// <param name="connectionString">The connection string.</param>
        public DB2DAO(string connectionString, int commandTimeoutExecution, bool isTransactionContext = false)
            : base(connectionString, commandTimeoutExecution, isTransactionContext)
        {
        }

        protected override DbParameter SetParameter(string parameterName, ParameterDBVO parameterVO, DbCommand command)
        {
            var p = base.SetParameter(parameterName, parameterVO, command);
            if (parameterVO.ParamType == SmartDbInputTypeValueEnum.NText)
            {
                (p as OleDbParameter).OleDbType = OleDbType.Binary;
                (p as OleDbParameter).DbType = DbType.String;
            }
            return p;
        }

        /// <summary>
        ///  Returns a System.Data.Common.DBCommand loaded with all parameters.
        /// </summary>
        /// <param name="commandText">The command text to execute.</param>
        /// <param name="parameters">The parameters of the command.</param>
        /// <returns>System.Data.Common.DbCommand</returns>
        protected override DbCommand LoadCommand(string commandText, Dictionary<string, ParameterDBVO> parameters = null)
        {
            if (parameters != null)
                foreach (var parameter in parameters.OrderByDescending(x => x.Key.Length))
                    commandText = commandText.Replace('@' + parameter.Key, "?");

            return base.LoadCommand(commandText, parameters);
        }

        #endregion
    }
}
