using System;
using System.Collections.Generic;
using System.Data.Common;
using Oracle.ManagedDataAccess.Client;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.SmartDbInput.Others;

namespace ObvoNo.ConnectUs.Core.DAO.Parent.Child
{
    /// <summary>
    /// A OracleDAO class that implements simple funcionalities for Oracle database querys.
    /// Note: To use this class make sure that the queries are made in this SQL language.
    /// </summary>
    public class OracleDAO : BaseProviderDAO<OracleConnection, OracleCommand, OracleDataAdapter>
    {
        #region Default Methods

        private OracleParameter output;

        /// <summary>
        /// A default constructor that initalize a new class of BaseSqlServerDao.
        /// </summary>
        /// <param name="connectionString">The connection string.</param>
        public OracleDAO(string connectionString, int commandTimeoutExecution, bool isTransactionContext = false)
            : base(connectionString, commandTimeoutExecution, isTransactionContext)
        {
        }

        protected override DbParameter SetParameter(string parameterName, ParameterDBVO parameterVO, DbCommand command)
        {
            var p = base.SetParameter(parameterName, parameterVO, command);
            if (parameterVO.Output)
                this.output = p as OracleParameter;
            if (parameterVO.ParamType == SmartDbInputTypeValueEnum.NText)
                (p as OracleParameter).OracleDbType = OracleDbType.Clob;
            return p;
        }

        public override object ExecuteScalar(string commandText, Dictionary<string, ParameterDBVO> parameters = null)
        {
            this.output = null;
            using (DbCommand _cmd = this.LoadCommand(commandText, parameters))
            {
                var valueReturn = _cmd.ExecuteScalar();
                if (!this._isTransactionContext)
                {
                    _cmd.Dispose();
                }
                if ((valueReturn == DBNull.Value || valueReturn == null) && _cmd.Parameters.Count > 0)
                    return this.output?.Value;
                return valueReturn;
            }
        }

        #endregion
    }
}
