using System.Data.SQLite;
using ObvoNo.ConnectUs.Core.Helper.General;

namespace ObvoNo.ConnectUs.Core.DAO.Parent.Child
{
    /// <summary>
    /// A SQLiteDAO class that implements simple funcionalities for SQLite database querys.
    /// Note: To use this class make sure that the queries are made in this SQL language.
    /// </summary>
    public class SqLiteDAO : BaseProviderDAO<SQLiteConnection, SQLiteCommand, SQLiteDataAdapter>
    {
        #region Default Methods

        /// <summary>
        /// A default constructor that initalize a new class of SqLiteDAO.
        /// </summary>
        /// <param name="connectionString">The connection string.</param>
        public SqLiteDAO(string connectionString, int commandTimeoutExecution, bool isTransactionContext = false)
            : base(connectionString, commandTimeoutExecution, isTransactionContext)
        {
        }

        #endregion
    }
}
