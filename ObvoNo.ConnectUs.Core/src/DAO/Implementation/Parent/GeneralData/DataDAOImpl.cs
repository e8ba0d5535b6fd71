/*
 * Runs SQL text supplied by the caller against the configured connection instead of working on a
 * fixed table, so Table is empty and its setter ignores values. Each public method hands its
 * command to a BaseDAO or DAOContextManager call under this object's context name.
 * CloseTheConnection and RollBackTheConnection let callers end the connection themselves, which
 * GetXml leaves open when isTransactionContext is true.
 */
using ObvoNo.ConnectUs.Core.DAO.Implementation.Base;
using ObvoNo.ConnectUs.Core.DAO.Parent;
using ObvoNo.ConnectUs.Core.Interface.DAO.Parent.GeneralData;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.Configuration;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.SmartDbInput.Others;
using System;
using System.Collections.Generic;
using System.Data;


namespace ObvoNo.ConnectUs.Core.DAO.Implementation.Parent.GeneralData
{
    public class DataDAOImpl : BaseDAO
    {
        protected override string Table
        {
            get { return String.Empty; }
            set { }
        }

        public DataDAOImpl(string connectionString, DbProviderTypeEnum dbProvider, Boolean isTransactionContext = false)
            : base(false, connectionString, dbProvider, isTransactionContext, "") { }

        public DataSet GetDataSet(string commandText)
        {
            return SelectThrow(commandText);
        }

        public void ExecutePosQuery(String commandText)
        {
            ExecuteNonQueryUpException(commandText);
        }

        public Object ExecuteQuery(String commandText, Dictionary<string, ParameterDBVO> parameters)
        {
            return QueryExecute(commandText, parameters);
        }

        public void ExecuteQuery(String commandText, List<Dictionary<string, ParameterDBVO>> parameters)
        {
            QueryExecute(commandText, parameters);
        }

        public void CloseTheConnection()
        {
            CloseConnection();
        }

        public void RollBackTheConnection()
        {
            RollBackConnection();
        }

        /// <summary>
        /// The reader is returned as produced, and unlike GetXml nothing here closes the connection
        /// after the call.
        /// </summary>
        public IDataReader LazyReader(String commandText, Dictionary<string, ParameterDBVO> parameters = null, CommandBehavior behavior = CommandBehavior.Default)
        {
            return DAOContextManager.Instance.LazyReader(_contextName, commandText, parameters, behavior);
        }

        public String GetXml(String command)
        {
            try
            {
                return DAOContextManager.Instance.ExecuteXmlThrow(_contextName, command, null);
            }
            finally
            {
                // Outside a transaction the connection is closed even when ExecuteXmlThrow throws;
                // inside one it stays open for the transaction's later commands.
                if (!_isTransactionContext)
                {
                    CloseConnection();
                }
            }
        }
    }
}
