using FirebirdSql.Data.FirebirdClient;

namespace ObvoNo.ConnectUs.Core.DAO.Parent.Child
{
    /// <summary>
    /// A FirebirdDAO class that implements simple funcionalities for Firebird database querys.
    /// Note: To use this class make sure that the queries are made in this SQL language.
    /// </summary>
    public class FirebirdDAO : BaseProviderDAO<FbConnection, FbCommand, FbDataAdapter>
    {
        /// <summary>
        /// A default constructor that initalize a new class of BaseSqlServerDao.
        /// </summary>
        /// <param name="connectionString">The connection string.</param>
        public FirebirdDAO(string connectionString, int commandTimeoutExecution, bool isTransactionContext = false)
            : base(connectionString, commandTimeoutExecution, isTransactionContext)
        {
        }
    }
}
