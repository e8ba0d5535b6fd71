/*
 * Wraps the inherited base data-access calls so that callers can run arbitrary SQL text. Callers
 * can fetch a DataSet, test whether a query returns rows, execute a statement and close the
 * connection.
 */
using System;
using System.Data;
using ObvoNo.Map4Connect.DAO.Implementation.Base;
using ObvoNo.Map4Connect.Interface.ValueObject.Configuration;

namespace ObvoNo.Map4Connect.DAO.Implementation.Parent.GeneralData
{
    public class DataDAOImpl : BaseDAO
    {
        public DataDAOImpl(string connectionString, DbProviderTypeEnum dbProvider, bool isTransactionContext = false)
            : base(connectionString, dbProvider, isTransactionContext)
        {
        }

        public DataSet GetDataSet(string commandText)
        {
            return SelectThrow(commandText);
        }

        public bool IsToExecuteProcess(string commandText)
        {
            bool result = false;

            // Any exception is swallowed, including one raised when the result has no tables, so
            // the method reports false instead of failing. It returns true only when the first
            // table has at least one row.
            try
            {
                DataSet ds = Select(commandText);

                if (ds != null && ds.Tables[0].Rows.Count > 0)
                {
                    result = true;
                }
            }
            catch (Exception)
            {

            }

            return result;
        }

        public void ExecutePosQuery(string commandText)
        {
            ExecuteNonQueryUpException(commandText);
        }

        public void CloseTheConnection()
        {
            CloseConnection();
        }
    }
}
