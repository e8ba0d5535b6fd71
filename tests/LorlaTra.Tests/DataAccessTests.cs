/*
 * Tests the lorlaTra DAOs on SQLite files and on a local PostgreSQL database. The ADO DAO is never
 * built directly: AdoDao loads every resource found in the DAO assembly's folder into a named
 * application context and takes its "DBComponentDAO" object, so the tests also cover that wiring.
 * Each test instance owns one temporary .db path, removed in Dispose. That path is shared by the
 * ADO DAO, by the SQLite DAO's static methods and by a web service DAO that calls an in-process
 * DAOServer. The assertions pin down how text parameters are converted by declared type, how a
 * BOM, a zero date and the text "DBNull" are stored, and which .NET types come back.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using JalvaTec.Core.Application;
using lorlaTra.Client.Data.DAO;
using lorlaTra.Client.Data.Model;
using lorlaTra.Client.Data.Model.DBComplex;
using Xunit;

namespace LorlaTra.Tests
{
    // lorlaTra data access (006): DAOs on SQLite and PostgreSQL; the ADO DAO comes from an object context built from the modules' XML (JalvaTec.Core, 021).
    public class DataAccessTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for every test, so each test gets its own GUID-named file.
        /// </summary>
        private readonly string _db = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");

        public void Dispose()
        {
            // File.Delete does nothing when the file was never created, so tests that never
            // touched the database still dispose without error.
            File.Delete(_db);
        }

        /// <summary>The ADO DAO from an object context built from the modules' XML beside 006.</summary>
        private static IDBComponentDAO AdoDao(string contextName, DBProviderEnum provider, string connectionString)
        {
            // The two tests use different context names, DAOTEST and DAOPGTEST, so each one builds
            // its own context with its own provider and connection string.
            var context = ApplicationContextManager.CreateContext(contextName, new ApplicationContextData
            {
                DBProviderKind = provider,
                ConnectionString = connectionString,
                ConfigurationLocations = new List<string>(ApplicationHelper.GetAllResources(new[] { Path.GetDirectoryName(typeof(DBComponentDAOImpl).Assembly.Location) }))
            });
            // The cast fails at once if the configuration maps "DBComponentDAO" to an object that
            // doesn't implement IDBComponentDAO.
            return (IDBComponentDAO)context.GetObject("DBComponentDAO");
        }

        [Fact]
        public void AdoDaoFromModuleContextRunsTypedCommands()
        {
            // Version=3 selects the SQLite 3 format in a System.Data.SQLite connection string.
            var dao = AdoDao("DAOTEST", DBProviderEnum.dprSQLite, "Data Source=" + _db + ";Version=3;");

            dao.ExecuteNonQuery("CREATE TABLE doc (id INTEGER, name TEXT, issued DATETIME)", new Dictionary<string, object>());
            // In the dictionary form every value is text. @id has no ParamType yet goes into an
            // INTEGER column, @name begins with a byte order mark, and @issued is declared
            // DATETIME with the minimum date. @unused matches no placeholder, so the test expects
            // extra entries to be ignored rather than to fail the insert.
            dao.ExecuteNonQuery("INSERT INTO doc VALUES (@id, @name, @issued)", new Dictionary<string, ParameterDBVO>
            {
                { "@id", new ParameterDBVO { Value = "1" } },
                { "@name", new ParameterDBVO { Value = "\uFEFFnota" } },
                { "@issued", new ParameterDBVO { Value = "0001-01-01", ParamType = "DATETIME" } },
                { "@unused", new ParameterDBVO { Value = "x" } }
            });
            // In the typed form each DBParamVO carries a DbType. The literal text "DBNull" for
            // @name is expected to be stored as NULL, which the scalar read of row 2 checks.
            var parameters = new DBParamsVO();
            parameters.DBParams.Add(new DBParamVO("@id", "2") { DbTypeEnum = DbType.Int32 });
            parameters.DBParams.Add(new DBParamVO("@name", "DBNull"));
            dao.ExecuteNonQuery("INSERT INTO doc (id, name) VALUES (@id, @name)", parameters, DBProviderEnum.dprSQLite);

            // System.Data.SQLite returns COUNT(*) as a 64-bit integer, hence 2L; null stands for
            // "no parameters".
            Assert.Equal(2L, dao.ExecuteScalar("SELECT COUNT(*) FROM doc", null));
            var query = new DBParamsVO();
            query.DBParams.Add(new DBParamVO("@id", "1") { DbTypeEnum = DbType.Int32 });
            DataRow row = dao.ExecuteQuery("SELECT name, issued FROM doc WHERE id = @id", query).Tables[0].Rows[0];
            Assert.Equal("nota", row["name"]);          // BOM removed
            Assert.Equal(DBNull.Value, row["issued"]);  // a zero date is stored as NULL
            Assert.Equal(DBNull.Value, dao.ExecuteScalar("SELECT name FROM doc WHERE id = 2", null));
            // VerifyIsToExecute is expected to return false when the query finds a row (id 1
            // exists) and true when it finds none (id 9).
            Assert.False(dao.VerifyIsToExecute("SELECT 1 FROM doc WHERE id = @id", new[] { new SpecialParameterVO { ParameterName = "@id", ParameterValue = "1" } }));
            Assert.True(dao.VerifyIsToExecute("SELECT 1 FROM doc WHERE id = @id", new[] { new SpecialParameterVO { ParameterName = "@id", ParameterValue = "9" } }));
            // ReturnCurrentId is expected to return the first column of the last row as text: ids
            // 1 and 2 in ascending order give "2".
            Assert.Equal("2", dao.ReturnCurrentId("SELECT id FROM doc ORDER BY id"));
        }

        [Fact]
        public void AdoDaoBindsTypedTextValuesOnPostgreSQL()
        {
            // The local PostgreSQL of .ci/run (role and database "lorlatratest").
            var dao = AdoDao("DAOPGTEST", DBProviderEnum.dprPostgreSQL, "Host=localhost;Database=lorlatratest;Username=lorlatratest;Password=lorlatratest");

            var query = new DBParamsVO();
            query.DBParams.Add(new DBParamVO("@id", "41") { DbTypeEnum = DbType.Int32 });
            // With DbType Int32, the text "41" must reach PostgreSQL as an integer, or @id + 1
            // would fail on a text operand; the result comes back as the int 42.
            Assert.Equal(42, dao.ExecuteQuery("SELECT @id + 1 AS n", query).Tables[0].Rows[0]["n"]);
            // DECIMAL and DATETIME text must be converted before binding, so 3 × 2 plus the year
            // of @issued gives 2032, which is expected back as a decimal.
            Assert.Equal(2032m, dao.ExecuteScalar("SELECT @amount * 2 + EXTRACT(YEAR FROM @issued)", new Dictionary<string, ParameterDBVO>
            {
                { "@amount", new ParameterDBVO { Value = "3", ParamType = "DECIMAL" } },
                { "@issued", new ParameterDBVO { Value = "2026-12-14 10:00:00", ParamType = "DATETIME" } }
            }));
            var culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("pt-BR");   // a fixed number of places is written with a decimal comma
            try
            {
                // With two decimal places under pt-BR, "1.234,56" is expected to read the period
                // as a thousands separator and the comma as the decimal point, giving 1234.56.
                Assert.Equal(1234.56m, dao.ExecuteScalar("SELECT @amount", new Dictionary<string, ParameterDBVO>
                {
                    { "@amount", new ParameterDBVO { Value = "1.234,56", ParamType = "DECIMAL", NumberOfDecimalPlaces = "2" } }
                }));
            }
            finally
            {
                // The culture is restored in finally, so later code on this thread doesn't parse
                // numbers as pt-BR even when the assertion fails.
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void SQLiteDaoRunsCommandsOnAFile()
        {
            var none = new DBParamsVO();
            // These static methods take the file path itself rather than a connection string, and
            // an empty DBParamsVO means no parameters.
            DBComponentDAOSQLiteImpl.ExecuteNonQuery("CREATE TABLE item (code TEXT, qty INTEGER)", none, _db);
            var insert = new DBParamsVO();
            insert.DBParams.Add(new DBParamVO("@code", "A1"));
            insert.DBParams.Add(new DBParamVO("@qty", "3"));
            DBComponentDAOSQLiteImpl.ExecuteNonQuery("INSERT INTO item VALUES (@code, @qty)", insert, _db);

            // The scalar count returns a long, but the test expects ExecuteQuery to give qty back
            // as the text "3".
            Assert.Equal(1L, DBComponentDAOSQLiteImpl.ExecuteScalarQuery("SELECT COUNT(*) FROM item", none, _db));
            DataTable table = DBComponentDAOSQLiteImpl.ExecuteQuery("SELECT code, qty FROM item", null, _db).Tables[0];
            Assert.Equal("A1", table.Rows[0]["code"]);
            Assert.Equal("3", table.Rows[0]["qty"]);

            // A failing statement still closes the file's shared connection, so the next call gets it.
            foreach (Action failing in new Action[] {
                () => DBComponentDAOSQLiteImpl.ExecuteNonQuery("INSERT INTO nothing VALUES (1)", none, _db),
                () => DBComponentDAOSQLiteImpl.ExecuteScalarQuery("SELECT nothing FROM item", none, _db),
                () => DBComponentDAOSQLiteImpl.ExecuteQuery("SELECT nothing FROM item", null, _db) })
            {
                // Each bad statement must raise SQLiteException. The count that follows runs on
                // another thread and Wait gives it 10 s, so a connection left locked makes Wait
                // return false instead of hanging the test run.
                Assert.ThrowsAny<SQLiteException>(failing);
                Assert.True(Task.Run(() => DBComponentDAOSQLiteImpl.ExecuteScalarQuery("SELECT COUNT(*) FROM item", none, _db)).Wait(10000));
            }
        }

        [Fact]
        public void WebServiceDaoRunsCommandsThroughTheService()
        {
            DBComponentDAOSQLiteImpl.ExecuteNonQuery("CREATE TABLE item (code TEXT, qty INTEGER)", new DBParamsVO(), _db);
            // Random.Next excludes its upper bound, so the port falls between 20000 and 39999.
            string url = "http://127.0.0.1:" + new Random().Next(20000, 40000) + "/";
            // Disposing the server at the end of the using block stops it even when an assertion
            // fails.
            using (new DAOWebService.DAOServer(url))
            {
                // The client calls dao.asmx under the server's base URL and sends the provider and
                // connection string with each call, so the service opens the same file the SQLite
                // DAO created.
                var dao = new DBComponentDAOWebService(url + "dao.asmx");
                var insert = new DBParamsVO();
                insert.DBParams.Add(new DBParamVO("@code", "B2"));
                insert.DBParams.Add(new DBParamVO("@qty", "7"));
                // The service returns the number of affected rows: 1 for the single insert.
                Assert.Equal(1, dao.ExecuteNonQuery(DBProviderEnum.dprSQLite, "Data Source=" + _db, "INSERT INTO item VALUES (@code, @qty)", insert));

                var query = new DBParamsVO();
                query.DBParams.Add(new DBParamVO("@code", "B2"));
                DataRow row = dao.ExecuteQuery(DBProviderEnum.dprSQLite, "Data Source=" + _db, "SELECT qty FROM item WHERE code = @code", query).Tables[0].Rows[0];
                // Through the service, qty comes back as the long 7, unlike the text that the
                // static ExecuteQuery gave in the SQLite test.
                Assert.Equal(7L, row["qty"]);
            }
        }
    }
}
