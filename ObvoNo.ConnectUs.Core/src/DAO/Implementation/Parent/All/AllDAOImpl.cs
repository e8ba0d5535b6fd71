/*
 * Empties the application's tables, either all of them or only one project's rows, by picking a
 * SQL script for the configured database provider and running it as one non-query command.
 * ClearAllTables chooses the template from DbProvider and projectId and fills in the project id
 * with string.Format. It then hands the text to ExecuteClear, which substitutes the schema prefix,
 * lets the base class adjust the command and executes it. Full clears also reset identity counters
 * or sequences where that provider's script includes such a step. RollBack and Commit give callers
 * the base class's connection rollback and close.
 */
namespace ObvoNo.ConnectUs.Core.DAO.Implementation.Parent.All
{
    using System;
    using System.Linq;
    using Base;
    using Interface.ValueObject.Configuration;

    public class AllDAOImpl : BaseDAO
    {
        /// <summary>
        /// Per-project delete for SQL Server, SQLite, PostgreSQL, MySQL, DB2 and any unlisted
        /// provider. string.Format fills {0}, so projectId 7 yields WHERE "ProjectId" = 7 in each
        /// statement. tbDataType has no ProjectId condition, so it is emptied completely here too.
        /// tbProject, tbUser and tbEmail are not touched.
        /// </summary>
        private const string DeleteRegistersByProject = @"DELETE FROM ""tbMapper"" WHERE ""ProjectId"" = {0}; " +
                                                        @"DELETE FROM ""tbLayout"" WHERE ""ProjectId"" = {0}; " +
                                                        @"DELETE FROM ""tbPackage"" WHERE ""ProjectId"" = {0}; " +
                                                        @"DELETE FROM ""tbFolder"" WHERE ""ProjectId"" = {0}; " +
                                                        @"DELETE FROM ""tbDataType""; " +
                                                        @"DELETE FROM ""tbMapConnector"" WHERE ""ProjectId"" = {0}; " +
                                                        @"DELETE FROM ""tbMapControl"" WHERE ""ProjectId"" = {0}; " +
                                                        @"DELETE FROM ""tbHistory"" WHERE ""ProjectId"" = {0}; " +
                                                        @"DELETE FROM ""tbProjectCheckoutItem"" WHERE ""ProjectId"" = {0};";

        /// <summary>
        /// Full clear for SQLite, MySQL and the default case: plain deletes with no counter reset.
        /// tbProject and tbUser come last, after the tables that carry a ProjectId.
        /// </summary>
        private const string DeleteClearAllTables = @"DELETE FROM ""tbMapper""; " +
                                                    @"DELETE FROM ""tbLayout""; " +
                                                    @"DELETE FROM ""tbPackage""; " +
                                                    @"DELETE FROM ""tbFolder""; " +
                                                    @"DELETE FROM ""tbDataType""; " +
                                                    @"DELETE FROM ""tbEmail""; " +
                                                    @"DELETE FROM ""tbMapConnector""; " +
                                                    @"DELETE FROM ""tbMapControl""; " +
                                                    @"DELETE FROM ""tbHistory""; " +
                                                    @"DELETE FROM ""tbProjectCheckoutItem""; " +
                                                    @"DELETE FROM ""tbProject""; " +
                                                    @"DELETE FROM ""tbUser""; ";

        /// <summary>
        /// SQL Server full clear: after the deletes, DBCC CHECKIDENT RESEED 0 on each table makes
        /// the next identity issued 1 on tables that have held rows. The {schema} token is left for
        /// ExecuteClear. This template must never go through string.Format, because "{schema}" is
        /// not a valid format item and would raise a FormatException.
        /// </summary>
        private const string SqlServerClearAllTables = @"DELETE FROM ""tbMapper""; " +
                                                    @"DELETE FROM ""tbLayout""; " +
                                                    @"DELETE FROM ""tbPackage""; " +
                                                    @"DELETE FROM ""tbFolder""; " +
                                                    @"DELETE FROM ""tbDataType""; " +
                                                    @"DELETE FROM ""tbEmail""; " +
                                                    @"DELETE FROM ""tbMapConnector""; " +
                                                    @"DELETE FROM ""tbMapControl""; " +
                                                    @"DELETE FROM ""tbHistory""; " +
                                                    @"DELETE FROM ""tbProjectCheckoutItem""; " +
                                                    @"DELETE FROM ""tbProject""; " +
                                                    @"DELETE FROM ""tbUser""; 
												DBCC CHECKIDENT ('{schema}tbEmail', RESEED, 0);

												DBCC CHECKIDENT ('{schema}tbDataType', RESEED, 0);

												DBCC CHECKIDENT ('{schema}tbHistory', RESEED, 0);

												DBCC CHECKIDENT ('{schema}tbProjectCheckoutItem', RESEED, 0);

												DBCC CHECKIDENT ('{schema}tbUser', RESEED, 0);
												
												DBCC CHECKIDENT ('{schema}tbMapper', RESEED, 0);

												DBCC CHECKIDENT ('{schema}tbLayout', RESEED, 0);

												DBCC CHECKIDENT ('{schema}tbPackage', RESEED, 0);

												DBCC CHECKIDENT ('{schema}tbFolder', RESEED, 0);

												DBCC CHECKIDENT ('{schema}tbMapConnector', RESEED, 0);

												DBCC CHECKIDENT ('{schema}tbMapControl', RESEED, 0);

												DBCC CHECKIDENT ('{schema}tbProject', RESEED, 0);";

        /// <summary>
        /// Oracle needs the deletes inside an anonymous PL/SQL BEGIN...END block so they run as one
        /// command. After the deletes it calls the database-side RESET_SEQUENCE procedure once per
        /// table sequence.
        /// </summary>
        private const string OracleClearAllTables = @"BEGIN
                                                DELETE FROM ""tbMapper""; DELETE FROM ""tbLayout""; DELETE FROM ""tbPackage""; DELETE FROM ""tbFolder""; DELETE FROM ""tbDataType""; DELETE FROM ""tbEmail""; DELETE FROM ""tbMapConnector""; DELETE FROM ""tbMapControl""; DELETE FROM ""tbHistory""; DELETE FROM ""tbProjectCheckoutItem""; DELETE FROM ""tbProject""; DELETE FROM ""tbUser""; 

                                                RESET_SEQUENCE('SEQ_TBDATATYPE');
                                                RESET_SEQUENCE('SEQ_TBEMAIL');
                                                RESET_SEQUENCE('SEQ_TBFOLDER');
                                                RESET_SEQUENCE('SEQ_TBHISTORY');
                                                RESET_SEQUENCE('SEQ_TBLAYOUT');
                                                RESET_SEQUENCE('SEQ_TBMAPCONNECTOR');
                                                RESET_SEQUENCE('SEQ_TBMAPCONTROL');
                                                RESET_SEQUENCE('SEQ_TBMAPPER');
                                                RESET_SEQUENCE('SEQ_TBPACKAGE');
                                                RESET_SEQUENCE('SEQ_TBPROJECT');
                                                RESET_SEQUENCE('SEQ_TBPROJECTCHECKOUTITEM');
                                                RESET_SEQUENCE('SEQ_TBUSER');
END;";

        /// <summary>
        /// Oracle per-project variant, with the same table list and the same unfiltered tbDataType
        /// delete as DeleteRegistersByProject, wrapped in a PL/SQL block.
        /// </summary>
        private const string OracleDeleteRegisters = @"BEGIN
                                                DELETE FROM ""tbMapper"" WHERE ""ProjectId"" = {0}; DELETE FROM ""tbLayout"" WHERE ""ProjectId"" = {0}; DELETE FROM ""tbPackage"" WHERE ""ProjectId"" = {0}; DELETE FROM ""tbFolder"" WHERE ""ProjectId"" = {0}; DELETE FROM ""tbDataType""; DELETE FROM ""tbMapConnector"" WHERE ""ProjectId"" = {0}; DELETE FROM ""tbMapControl"" WHERE ""ProjectId"" = {0}; DELETE FROM ""tbHistory"" WHERE ""ProjectId"" = {0}; DELETE FROM ""tbProjectCheckoutItem"" WHERE ""ProjectId"" = {0};
                                                END;";

        /// <summary>
        /// Firebird fragment repeated once for each entry of _allTables, with {0} replaced by text
        /// substitution rather than string.Format. The SELECT reads RDB$GENERATORS, builds a "SET
        /// GENERATOR &lt;name&gt; TO 0" statement for the generator named &lt;TABLE&gt;_GENERATOR,
        /// stores it in X and runs it with EXECUTE STATEMENT. For example, TBMAPPER gives DELETE
        /// FROM {schema}TBMAPPER and looks up TBMAPPER_GENERATOR.
        /// </summary>
        private const string FirebirdClearAllTables = @"DELETE FROM {schema}{0};
	
  	                                                    SELECT 'SET GENERATOR '||TRIM(F.RDB$GENERATOR_NAME)||'  TO 0'
	                                                    FROM RDB$GENERATORS F
	                                                    WHERE F.RDB$GENERATOR_NAME = '{0}_GENERATOR'
	                                                     INTO :X;

  	                                                    EXECUTE STATEMENT X;
  	                                                    ";

        /// <summary>
        /// Firebird per-project delete; EXECUTE BLOCK lets the nine statements be sent as a single
        /// command.
        /// </summary>
        private const string FirebirdDeleteRegisters = @"EXECUTE BLOCK AS BEGIN
                                                        DELETE FROM ""tbMapper"" WHERE ""ProjectId"" = {0}; DELETE FROM ""tbLayout"" WHERE ""ProjectId"" = {0}; DELETE FROM ""tbPackage"" WHERE ""ProjectId"" = {0}; DELETE FROM ""tbFolder"" WHERE ""ProjectId"" = {0}; DELETE FROM ""tbDataType""; DELETE FROM ""tbMapConnector"" WHERE ""ProjectId"" = {0}; DELETE FROM ""tbMapControl"" WHERE ""ProjectId"" = {0}; DELETE FROM ""tbHistory"" WHERE ""ProjectId"" = {0}; DELETE FROM ""tbProjectCheckoutItem"" WHERE ""ProjectId"" = {0};
                                                        END";

        /// <summary>
        /// PostgreSQL full clear uses TRUNCATE with RESTART IDENTITY, which resets sequences owned
        /// by the table's columns. CASCADE also truncates any table that references the target by
        /// foreign key.
        /// </summary>
        private const string PostgreSqlClearAllTable = @"TRUNCATE TABLE {schema}""tbMapper"" RESTART IDENTITY CASCADE; TRUNCATE TABLE {schema}""tbLayout"" RESTART IDENTITY CASCADE; TRUNCATE TABLE {schema}""tbMapConnector"" RESTART IDENTITY CASCADE; TRUNCATE TABLE {schema}""tbPackage"" RESTART IDENTITY CASCADE; TRUNCATE TABLE {schema}""tbFolder"" RESTART IDENTITY CASCADE; TRUNCATE TABLE {schema}""tbMapControl"" RESTART IDENTITY CASCADE; TRUNCATE TABLE {schema}""tbDataType"" RESTART IDENTITY CASCADE; TRUNCATE TABLE {schema}""tbHistory"" RESTART IDENTITY CASCADE; TRUNCATE TABLE {schema}""tbProjectCheckoutItem"" RESTART IDENTITY CASCADE; TRUNCATE TABLE {schema}""tbProject"" RESTART IDENTITY CASCADE; TRUNCATE TABLE {schema}""tbUser"" RESTART IDENTITY CASCADE; TRUNCATE TABLE {schema}""tbEmail"" RESTART IDENTITY CASCADE;";

        /// <summary>
        /// DB2 full clear deletes the rows and then restarts each table's "Id" identity column at
        /// 1. The deletes are unqualified, while the ALTER statements take the {schema} prefix.
        /// </summary>
        private const string DB2ClearAllTable = @"DELETE FROM ""tbMapper""; DELETE FROM ""tbLayout""; DELETE FROM ""tbPackage""; DELETE FROM ""tbFolder""; DELETE FROM ""tbDataType""; DELETE FROM ""tbEmail""; DELETE FROM ""tbMapConnector""; DELETE FROM ""tbMapControl""; DELETE FROM ""tbHistory""; DELETE FROM ""tbProjectCheckoutItem""; DELETE FROM ""tbProject""; DELETE FROM ""tbUser"";  ALTER TABLE {schema}""tbMapper"" ALTER COLUMN ""Id"" RESTART WITH 1;ALTER TABLE {schema}""tbLayout"" ALTER COLUMN ""Id"" RESTART WITH 1; ALTER TABLE {schema}""tbMapConnector"" ALTER COLUMN ""Id"" RESTART WITH 1; ALTER TABLE {schema}""tbPackage"" ALTER COLUMN ""Id"" RESTART WITH 1; ALTER TABLE {schema}""tbFolder"" ALTER COLUMN ""Id"" RESTART WITH 1; ALTER TABLE {schema}""tbMapControl"" ALTER COLUMN ""Id"" RESTART WITH 1; ALTER TABLE {schema}""tbDataType"" ALTER COLUMN ""Id"" RESTART WITH 1; ALTER TABLE {schema}""tbHistory"" ALTER COLUMN ""Id"" RESTART WITH 1; ALTER TABLE {schema}""tbProjectCheckoutItem"" ALTER COLUMN ""Id"" RESTART WITH 1; ALTER TABLE {schema}""tbProject"" ALTER COLUMN ""Id"" RESTART WITH 1; ALTER TABLE {schema}""tbUser"" ALTER COLUMN ""Id"" RESTART WITH 1; ALTER TABLE {schema}""tbEmail"" ALTER COLUMN ""Id"" RESTART WITH 1;";

        /// <summary>
        /// Fixed to the empty string, and assignments are ignored, because this DAO works across
        /// many tables through its own SQL rather than one bound table.
        /// </summary>
        protected override string Table
        {
            get { return string.Empty; }
            set { }
        }

        /// <summary>
        /// Uppercase names used only by the Firebird full clear, both as unquoted table names and
        /// as the prefix of each &lt;NAME&gt;_GENERATOR lookup. The array order is the order of
        /// deletion. A table added to the Firebird full clear needs an entry here and a matching
        /// generator.
        /// </summary>
        private readonly string[] _allTables = new[] { "TBMAPPER", "TBLAYOUT", "TBMAPCONNECTOR", "TBPACKAGE", "TBFOLDER", "TBMAPCONTROL", "TBDATATYPE", "TBHISTORY", "TBPROJECTCHECKOUTITEM", "TBPROJECT", "TBEMAIL", "TBUSER" };

        /// <summary>
        /// Passes the connection string, provider and transaction flag to BaseDAO with an empty
        /// table name; the body adds nothing.
        /// </summary>
        public AllDAOImpl(string connectionString, DbProviderTypeEnum dbProviderType, bool isTransactionContext = false) : base(true, connectionString,
                                                     dbProviderType, isTransactionContext, "")
        {

        }

        /// <summary>
        /// Final step shared by every script: resolves {schema}, lets the base class rewrite the
        /// text through CommandAdjust, and returns ExecuteNonQuery's result unchanged.
        /// </summary>
        private bool ExecuteClear(string command)
        {
            // With Schema "APP", '{schema}tbEmail' becomes 'APP.tbEmail'; with a null or empty
            // Schema it becomes 'tbEmail'. Templates without the token pass through unchanged.
            command = command.Replace("{schema}", string.IsNullOrEmpty(Schema) ? string.Empty : Schema + '.');

            command = CommandAdjust(command);

            return ExecuteNonQuery(command);
        }

        /// <summary>
        /// A projectId of -1, the default, selects the full clear of every table. Any other value,
        /// including 0 or other negatives, selects the per-project delete for that id.
        /// </summary>
        public bool ClearAllTables(int projectId = -1)
        {
            switch (DbProvider)
            {
                case DbProviderTypeEnum.SqlServer:
                    // The full-clear text is never formatted; only the per-project template, which
                    // has no {schema} token, goes through string.Format.
                    return ExecuteClear(projectId == -1 ? SqlServerClearAllTables : string.Format(DeleteRegistersByProject, projectId));

                case DbProviderTypeEnum.SqLite:
                    // SQLite shares the generic delete scripts, so its full clear resets no
                    // counters.
                    return ExecuteClear(projectId == -1 ? DeleteClearAllTables : string.Format(DeleteRegistersByProject, projectId));

                case DbProviderTypeEnum.Oracle:
                    // The Oracle template chosen here already carries its own PL/SQL block, so
                    // ExecuteClear receives one anonymous block in either case.
                    string command = projectId == -1 ? OracleClearAllTables : string.Format(OracleDeleteRegisters, projectId);
                    return ExecuteClear(command);

                case DbProviderTypeEnum.Firebird:
                    if (projectId == -1)
                    {
                        // Builds one fragment per table, twelve in all, each deleting the table
                        // and resetting its generator through the shared variable X.
                        var tables = _allTables.Select(x => FirebirdClearAllTables.Replace("{0}", x)).ToArray();

                        // Wraps the joined fragments in one EXECUTE BLOCK that declares X, so the
                        // whole clear runs as a single command. The fragments are passed as a
                        // format argument, so any braces inside them are not parsed by
                        // string.Format.
                        var finalCommand = string.Format(@"EXECUTE BLOCK AS
                          DECLARE VARIABLE X VARCHAR(500);
                        BEGIN
                           {0}
                        END", string.Join(string.Empty, tables));

                        return ExecuteClear(finalCommand);
                    }
                    else
                    {
                        // Per-project Firebird delete; it touches no generators.
                        return ExecuteClear(string.Format(FirebirdDeleteRegisters, projectId));
                    }

                case DbProviderTypeEnum.PostgreSQL:
                    // Only the full clear is PostgreSQL-specific; the per-project path uses the
                    // generic deletes.
                    return ExecuteClear(projectId == -1 ? PostgreSqlClearAllTable : string.Format(DeleteRegistersByProject, projectId));

                case DbProviderTypeEnum.MySql:
                    return ExecuteClear(projectId == -1 ? DeleteClearAllTables : string.Format(DeleteRegistersByProject, projectId));
                case DbProviderTypeEnum.DB2:
                    // DB2 full clear restarts the identity columns, while its per-project path
                    // uses the generic deletes.
                    return ExecuteClear(projectId == -1 ? DB2ClearAllTable : string.Format(DeleteRegistersByProject, projectId));

                default:
                    // Providers not listed above fall back to the generic deletes with no counter
                    // reset.
                    return ExecuteClear(projectId == -1 ? DeleteClearAllTables : string.Format(DeleteRegistersByProject, projectId));
            }
        }

        public void RollBack()
        {
            // Hands the rollback to the base class's RollBackConnection.
            RollBackConnection();
        }

        public void Commit()
        {
            // Ends the work through the base class's CloseConnection.
            CloseConnection();
        }
    }
}
