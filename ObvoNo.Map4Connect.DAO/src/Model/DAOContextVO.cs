/*
 * Holds the settings of one named database context: its provider, the DAO built for that provider,
 * whether its work runs inside a transaction, and the command timeout.
 */
using ObvoNo.Map4Connect.DAO.Parent.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Configuration;

namespace ObvoNo.Map4Connect.DAO.Model
{
    public class DAOContextVO
    {
        public DbProviderTypeEnum DBProvider;
        public SqlServerDAO SqlServerDAO;
        public PostgreSqlDAO PostgreSqlDAO;
        public bool IsTransactionContext;
        public int CommandTimeoutExecution;

        /// <summary>
        /// Defaults to SqlServer.
        /// </summary>
        public DAOContextVO()
        {
            DBProvider = DbProviderTypeEnum.SqlServer;
        }
    }
}
