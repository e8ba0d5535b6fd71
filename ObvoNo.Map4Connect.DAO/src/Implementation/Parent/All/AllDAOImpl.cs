/*
 * Empties the mapping tables of the current context, either wholesale or for one project, using
 * provider-specific SQL batches held as constants. Each public method picks the SQL Server or
 * PostgreSQL batch and runs it through the base ExecuteNonQuery. It then calls CloseConnection
 * when the batch succeeded or RollBackConnection when it failed. With any provider other than
 * those two the result stays false, so the rollback path runs and false is returned.
 */
using System.Data.SqlClient;
using System.Data.SqlTypes;
using ObvoNo.Map4Connect.DAO.Implementation.Base;
using ObvoNo.Map4Connect.Interface.ValueObject.Configuration;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Parent;

namespace ObvoNo.Map4Connect.DAO.Implementation.Parent.All
{
    public class AllDAOImpl : BaseDAO
    {
        #region Private Fields

        /// <summary>
        /// Kept here because the base class field holding the provider is private.
        /// </summary>
        private readonly DbProviderTypeEnum _dbProviderTypeEnum;

        #endregion

        /// <summary>
        /// Truncates all seven tables on SQL Server; used when no project is given.
        /// </summary>
        private const string SqlServerClearAllTables = @"TRUNCATE TABLE tbLayout;
                                                TRUNCATE TABLE tbUser;
                                                TRUNCATE TABLE tbPackage;
                                                TRUNCATE TABLE tbFolder;
                                                TRUNCATE TABLE tbDataType;
                                                TRUNCATE TABLE tbEmail;
                                                TRUNCATE TABLE tbMapper;";

        /// <summary>
        /// Composite format string where {0} is the project id, e.g. 3 gives DELETE FROM tbLayout
        /// WHERE ProjectId = 3 OR ProjectId Is Null. Rows with no project are removed as well,
        /// while users and emails are truncated whatever the project.
        /// </summary>
        private const string SqlServerDeleteRegisters = @"DELETE FROM tbLayout WHERE ProjectId = {0} OR ProjectId Is Null;
                                                            DELETE FROM tbPackage WHERE ProjectId = {0} OR ProjectId Is Null;
                                                            DELETE FROM tbFolder WHERE ProjectId = {0} OR ProjectId Is Null;
                                                            DELETE FROM tbDataType WHERE ProjectId = {0} OR ProjectId Is Null;
                                                            DELETE FROM tbMapper WHERE ProjectId = {0} OR ProjectId Is Null;

                                                            TRUNCATE TABLE tbUser;
                                                            TRUNCATE TABLE tbEmail;";

        /// <summary>
        /// Clears only layouts, packages and folders.
        /// </summary>
        private const string SqlServerClearTables = @"TRUNCATE TABLE tbLayout;
                                                TRUNCATE TABLE tbPackage;
                                                TRUNCATE TABLE tbFolder;";


        /// <summary>
        /// RESTART IDENTITY also resets the sequences owned by columns of the truncated tables, so
        /// new rows are numbered from the start again.
        /// </summary>
        private const string PostgreSqlClearAllTable = 
            @"TRUNCATE TABLE public.""tbLayout"" RESTART IDENTITY; " +
            @"TRUNCATE TABLE public.""tbPackage"" RESTART IDENTITY; " +
            @"TRUNCATE TABLE public.""tbFolder"" RESTART IDENTITY; " +
            @"TRUNCATE TABLE public.""tbMapper"" RESTART IDENTITY; " +
            @"TRUNCATE TABLE public.""tbUser"" RESTART IDENTITY; " +
            @"TRUNCATE TABLE public.""tbEmail"" RESTART IDENTITY; " +
            @"TRUNCATE TABLE public.""tbDataType"" RESTART IDENTITY;";

        /// <summary>
        /// PostgreSQL counterpart of the per-project batch, with quoted mixed-case names; {0} is
        /// filled in by string.Format.
        /// </summary>
        private const string PostgreSqlDeleteRegisters =
            @"DELETE FROM public.""tbLayout"" WHERE ""ProjectId"" = {0} OR ""ProjectId"" Is Null; " +
            @"DELETE FROM public.""tbPackage"" WHERE ""ProjectId"" = {0} OR ""ProjectId"" Is Null; " +
            @"DELETE FROM public.""tbFolder"" WHERE ""ProjectId"" = {0} OR ""ProjectId"" Is Null; " +
        
            @" DELETE FROM public.""tbDataType"" WHERE ""ProjectId"" = {0} OR ""ProjectId"" Is Null; " +
            @"DELETE FROM public.""tbMapper"" WHERE ""ProjectId"" = {0} OR ""ProjectId"" Is Null; " +
            @"TRUNCATE TABLE public.""tbUser"" RESTART IDENTITY; " + 
            @"TRUNCATE TABLE public.""tbEmail"" RESTART IDENTITY;";

        private const string PostgreSqlClearTables = @"TRUNCATE TABLE public.""tbLayout"" RESTART IDENTITY; " +
            @"TRUNCATE TABLE public.""tbPackage"" RESTART IDENTITY; " +
            @"TRUNCATE TABLE public.""tbFolder""";

        public AllDAOImpl(string connectionString, DbProviderTypeEnum dbProviderType, bool isTransactionContext = false)
            : base(connectionString, dbProviderType, isTransactionContext)
        {
            _dbProviderTypeEnum = dbProviderType;
        }

        #region Public Methods
        /// <summary>
        /// The default -1 means clear every table; any other value, including 0, selects the
        /// per-project delete batch.
        /// </summary>
        public bool ClearAllTables(int projectId = -1)
        {
            bool result = false;
            switch (_dbProviderTypeEnum)
            {
                case DbProviderTypeEnum.SqlServer:
                    result = ExecuteNonQuery(projectId == -1 ? SqlServerClearAllTables
                                                     : string.Format(SqlServerDeleteRegisters, projectId));
                    break;
                case DbProviderTypeEnum.PostgreSql:
                    result = ExecuteNonQuery(projectId == -1 ? PostgreSqlClearAllTable
                                                     : string.Format(PostgreSqlDeleteRegisters, projectId));
                    break;
            }
            // The connection is closed only after success; a failed batch, including one skipped
            // for an unsupported provider, rolls the context back instead.
            if (result)
            {
                CloseConnection();
            }
            else
            {
                RollBackConnection();
            }
            return result;
        }

        /// <summary>
        /// Same run-then-close-or-rollback sequence as ClearAllTables, but limited to the layout,
        /// package and folder tables and with no project filter.
        /// </summary>
        public bool ClearTables()
        {
            var result = false;
            switch (_dbProviderTypeEnum)
            {
                case DbProviderTypeEnum.SqlServer:
                    result = ExecuteNonQuery(SqlServerClearTables);
                    break;
                case DbProviderTypeEnum.PostgreSql:
                    result =  ExecuteNonQuery(PostgreSqlClearTables);
                    break;
            }
            if (result)
            {
                CloseConnection();
            }
            else
            {
                RollBackConnection();
            }
            return result;
        }
        #endregion
    }
}
