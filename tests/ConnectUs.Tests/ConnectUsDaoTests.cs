/*
 * Runs the ConnectUs data access layer against PostgreSQL, MySQL and SQLite. One helper drives
 * every engine through the same steps: it registers a DAO context named after the provider, runs
 * that engine's schema scripts through it, then inserts, reads, lists and deletes one layout row
 * through the layout DAO. PostgreSQL and MySQL take connection strings from environment variables
 * with local defaults, while SQLite gets a new temporary file each time. The remaining tests check
 * that setting map control values yields text starting with "M4C", and that connection string
 * validation accepts working settings and rejects an altered password or a missing SQLite file.
 */
using System;
using System.IO;
using ObvoNo.ConnectUs.Core.DAO.Implementation.Parent.Layout;
using ObvoNo.ConnectUs.Core.DAO.Parent;
using ObvoNo.ConnectUs.Core.Helper.General;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.Configuration;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Child.Xml.Layout;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent;
using Xunit;

namespace ConnectUs.Tests
{
    public class ConnectUsDaoTests
    {
        // Servers started by .ci/run; the role and database are named after the tests.
        private static readonly string PostgreSqlConnectionString = Environment.GetEnvironmentVariable("CONNECTUS_TEST_PG")
            ?? "Host=localhost;Port=5432;Database=connectustest;Username=connectustest;Password=connectustest";

        /// <summary>
        /// CONNECTUS_TEST_MYSQL replaces this default, which points at a local server on MySQL's
        /// standard port 3306.
        /// </summary>
        private static readonly string MySqlConnectionString = Environment.GetEnvironmentVariable("CONNECTUS_TEST_MYSQL")
            ?? "Server=localhost;Port=3306;Database=connectustest;Uid=connectustest;Pwd=connectustest";

        /// <summary>
        /// Schema scripts are read from the test assembly's folder, so they must be copied beside
        /// the build; a missing script throws here and fails the test before any layout is written.
        /// </summary>
        private static string SchemaFile(string name)
        {
            return File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name));
        }

        /// <summary>
        /// Each call makes a new path in the temp folder from a GUID in "N" format (32 hex digits,
        /// no dashes), so SQLite tests never share a database. The file itself is not created here,
        /// which the validation test relies on.
        /// </summary>
        private static string NewSqLiteDatabase()
        {
            return "Data Source=" + Path.Combine(Path.GetTempPath(), "connectus_" + Guid.NewGuid().ToString("N") + ".db");
        }

        /// <summary>
        /// Creates the tables through the DAO context, then writes, reads and deletes a layout row
        /// through the layout DAO; the layout content goes in compressed and encrypted and comes back
        /// as the same layout.
        /// </summary>
        private static void CreateReadDeleteLayout(DbProviderTypeEnum provider, string connectionString, params string[] schemaFiles)
        {
            // The context name carries the provider, so each engine registers a context of its
            // own. The scripts then run through it in the order given; PostgreSQL takes two of
            // them.
            DAOContextManager.Instance.CreateContext("connectus_schema_" + provider, provider, connectionString);
            foreach (var schemaFile in schemaFiles)
            {
                DAOContextManager.Instance.ExecuteNonQuery("connectus_schema_" + provider, SchemaFile(schemaFile));
            }

            // A fresh GUID keys the row, so a row left over from an earlier run can't match the
            // lookups below.
            var layoutGuid = Guid.NewGuid().ToString();
            var layoutDao = new LayoutDAOImpl(connectionString, provider);
            // The name holds single quotes, so a quoting error in the DAO's SQL would fail the
            // insert or change the name that comes back.
            var layoutTable = new LayoutTableVO
            {
                LayoutGuid = layoutGuid,
                Name = "Pedido 'A'",
                LayoutType = LayoutTypeEnum.Xml,
                Element = new XmlLayoutVO { LayoutGuid = layoutGuid, Name = "Pedido 'A'", EncodingName = "utf-8" }
            };

            Assert.True(layoutDao.InsertLayout(layoutTable));

            // The read-back is expected to return Content starting with "M4C" and an Element
            // rebuilt as an XmlLayoutVO with the same GUID and encoding, so the stored text is
            // turned back into a typed layout.
            var stored = layoutDao.GetLayoutByGuidAndProjectId(layoutGuid, 1);
            Assert.NotNull(stored);
            Assert.Equal("Pedido 'A'", stored.Name);
            Assert.StartsWith("M4C", stored.Content);
            var layout = Assert.IsType<XmlLayoutVO>(stored.Element);
            Assert.Equal(layoutGuid, layout.LayoutGuid);
            Assert.Equal("utf-8", layout.EncodingName);
            Assert.Contains(layoutDao.GetLayoutsByProjectId(1), x => x.LayoutGuid == layoutGuid);

            // The delete uses the database Id from the read, not the GUID; the null lookup
            // afterwards shows the row is gone.
            Assert.True(layoutDao.DeleteLayout(stored.Id));
            Assert.Null(layoutDao.GetLayoutByGuidAndProjectId(layoutGuid, 1));
        }

        [Fact]
        public void LayoutRowOnPostgreSql()
        {
            CreateReadDeleteLayout(DbProviderTypeEnum.PostgreSQL, PostgreSqlConnectionString, "Map4Connect.PostgreSQL.sql", "PostgreSQL.sql");
        }

        [Fact]
        public void LayoutRowOnMySql()
        {
            CreateReadDeleteLayout(DbProviderTypeEnum.MySql, MySqlConnectionString, "MySQL.sql");
        }

        [Fact]
        public void LayoutRowOnSqLite()
        {
            // A new file for each run means no table from an earlier run is in the way of
            // SQLite.sql.
            CreateReadDeleteLayout(DbProviderTypeEnum.SqLite, NewSqLiteDatabase(), "SQLite.sql");
        }

        [Fact]
        public void MapControlSettingsAssignedAreStoredEncrypted()
        {
            // Only the object property is set; the test expects ValueContent to be derived from it
            // while the object still returns the same AlertEmails.
            var mapControl = new MapControlTableVO { ObjectValueContent = new MapControlValueContentVO { AlertEmails = "a@x.com" } };

            Assert.StartsWith("M4C", mapControl.ValueContent);
            Assert.Equal("a@x.com", mapControl.ObjectValueContent.AlertEmails);
        }

        [Fact]
        public void ValidateConnectionStringOpensTheEnginesThatRunHere()
        {
            // Each engine is tried with the working string, then with an "x" put in front of the
            // password value, which the server must refuse.
            Assert.True(UtilHelper.ValidateConnectionString(DbProviderTypeEnum.PostgreSQL, PostgreSqlConnectionString));
            Assert.False(UtilHelper.ValidateConnectionString(DbProviderTypeEnum.PostgreSQL, PostgreSqlConnectionString.Replace("Password=", "Password=x")));
            Assert.True(UtilHelper.ValidateConnectionString(DbProviderTypeEnum.MySql, MySqlConnectionString));
            Assert.False(UtilHelper.ValidateConnectionString(DbProviderTypeEnum.MySql, MySqlConnectionString.Replace("Pwd=", "Pwd=x")));
        }

        [Fact]
        public void ValidateSqLiteConnectionStringNeedsAnExistingFile()
        {
            // The file path is recovered by cutting the "Data Source=" prefix off the connection
            // string.
            var connectionString = NewSqLiteDatabase();
            var file = connectionString.Substring("Data Source=".Length);

            // Validation must fail for a file that doesn't exist and must not create it, which the
            // next assertion checks.
            Assert.False(UtilHelper.ValidateConnectionString(DbProviderTypeEnum.SqLite, connectionString));
            Assert.False(File.Exists(file));

            // An empty file is enough for validation to pass, so it needs no tables in the file.
            File.WriteAllBytes(file, new byte[0]);
            Assert.True(UtilHelper.ValidateConnectionString(DbProviderTypeEnum.SqLite, connectionString));
        }
    }
}
