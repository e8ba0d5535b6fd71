/*
 * Checks the persistence, validation, configuration, logging and licence layers against a
 * PostgreSQL database and temporary files. Layouts and mappers are written through their DAOs and
 * read back, and the raw table is then queried to see how their content is kept. XML documents are
 * validated against a layout built in code, and an encrypted configuration file is read through
 * the file provider. Global configuration files are loaded, and a refused licence is checked.
 * Temporary configuration files get Guid names under the temp directory, so calls do not overwrite
 * each other.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Linq;
using Npgsql;
using ObvoNo.Map4Connect.Context.Service;
using ObvoNo.Map4Connect.DAO.Implementation.Parent.Layout;
using ObvoNo.Map4Connect.DAO.Implementation.Parent.Mapper;
using ObvoNo.Map4Connect.Helper.General;
using ObvoNo.Map4Connect.Interface.ValueObject.Configuration;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Xml.Element;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Xml.Layout;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Parent;
using ObvoNo.Map4Connect.Logger.Service;
using ObvoNo.Map4Connect.Util.Logger;
using Xunit;

namespace Map4ConnectBase.Tests
{
    public class Map4ConnectBaseTests
    {
        // The database and role that .ci/run creates for these tests.
        private static readonly string ConnectionString = Environment.GetEnvironmentVariable("M4C_BASE_TEST_PG")
            ?? "Host=localhost;Port=5432;Database=m4c_base_test;Username=m4c_base_test;Password=m4c_base_test";

        /// <summary>
        /// Resolves files copied beside the test assembly, such as the schema script and the Logs
        /// directory.
        /// </summary>
        private static string OutputFile(string name)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name);
        }

        /// <summary>
        /// Builds a minimal general configuration with the PostgreSQL provider, the test connection
        /// string and the given licence code, in a Guid-named temp file so each call gets its own
        /// path.
        /// </summary>
        private static string WriteGlobalConfig(string licenseCode)
        {
            var path = Path.Combine(Path.GetTempPath(), "m4c-" + Guid.NewGuid().ToString("N") + ".config");
            File.WriteAllText(path, "<GeneralConfiguration><DbProviderType>PostgreSQL</DbProviderType>" +
                "<ConnectionString>" + ConnectionString + "</ConnectionString><LicenseCode>" + licenseCode + "</LicenseCode></GeneralConfiguration>");
            return path;
        }

        [Fact]
        public void LayoutAndMapperAreStoredAndReadBackOnPostgreSql()
        {
            // The schema script from the output directory runs before the DAOs touch the database.
            using (var connection = new NpgsqlConnection(ConnectionString))
            using (var command = new NpgsqlCommand(File.ReadAllText(OutputFile("PostgreSQL.sql")), connection))
            {
                connection.Open();
                command.ExecuteNonQuery();
            }

            // A random id of at least 1000000 keeps this run's rows apart from rows left by other
            // runs. The project-scoped queries below rely on this, e.g. Single() on the mappers.
            long projectId = new Random().Next(1000000, int.MaxValue);
            string layoutGuid = Guid.NewGuid().ToString();
            string content = SerializerHelper.Instance.XmlSerialize<XmlLayoutVO>(new XmlLayoutVO { LayoutGuid = layoutGuid, Name = "Pedido" });
            var layoutDao = new LayoutDAOImpl(ConnectionString, DbProviderTypeEnum.PostgreSQL);
            var mapperDao = new MapperDAOImpl(ConnectionString, DbProviderTypeEnum.PostgreSQL);

            // The apostrophe in the name and the backslash in the description must survive the
            // insert and read back unchanged, and the fixed timestamp is compared exactly later.
            Assert.True(layoutDao.InsertLayout(new LayoutTableVO
            {
                LayoutGuid = layoutGuid, Name = "Pedido d'água", Description = @"C:\layouts", LayoutType = LayoutTypeEnum.Xml,
                PackageGuid = "", ProjectId = projectId, LastUpdateDate = new DateTime(2024, 5, 17), ValueContent = content
            }));
            Assert.True(mapperDao.InsertMapper(new MapperTableVO
            {
                MapperGuid = Guid.NewGuid().ToString(), Name = "Pedido para nota", InputLayoutGuid = layoutGuid, TargetLayoutGuid = layoutGuid,
                PackageGuid = "", ProjectId = projectId, IsXPathMapper = true, LastUpdateDate = DateTime.Today, ValueContent = "<Mapper/>"
            }));

            var layout = layoutDao.GetLayoutByGuidAndProjectId(layoutGuid, projectId);
            Assert.Equal("Pedido d'água", layout.Name);
            Assert.Equal(@"C:\layouts", layout.Description);
            Assert.Equal(new DateTime(2024, 5, 17), layout.LastUpdateDate);
            Assert.Equal(content, layout.ValueContent);
            Assert.Equal("Pedido", SerializerHelper.Instance.XmlDeserialize<XmlLayoutVO>(layout.ValueContent).Name);

            var mapper = mapperDao.GetMappersByProjectId(projectId).Single(x => x.ProjectId == projectId);
            Assert.True(mapper.IsXPathMapper);
            Assert.False(mapper.IsCheckoutItem);
            Assert.Equal("<Mapper/>", mapper.ValueContent);
            Assert.Equal(layoutGuid, mapperDao.GetMappersByLayoutGuid(layoutGuid, projectId).Single().InputLayoutGuid);

            // The content is kept encrypted in the table.
            using (var connection = new NpgsqlConnection(ConnectionString))
            using (var command = new NpgsqlCommand("SELECT \"ValueContent\" FROM public.\"tbLayout\" WHERE \"LayoutGuid\" = @guid", connection))
            {
                // The query above quotes tbLayout and ValueContent because PostgreSQL folds
                // unquoted names to lower case; the guid is sent as a parameter.
                command.Parameters.AddWithValue("guid", layoutGuid);
                connection.Open();
                string stored = (string)command.ExecuteScalar();
                // The DAO read above returned the content intact, but the raw column starts with
                // "M4C" and holds no trace of the layout name.
                Assert.StartsWith("M4C", stored);
                Assert.DoesNotContain("Pedido", stored);
            }

            Assert.True(layoutDao.DeleteLayout(layout.Id));
            Assert.True(mapperDao.DeleteMapper(mapper.Id));
            Assert.Null(layoutDao.GetLayoutByGuidAndProjectId(layoutGuid, projectId));
        }

        [Fact]
        public void XmlLayoutValidatesDocumentsWithItsMessages()
        {
            // MaximumLength 5 on the only data type makes any Numero value longer than five
            // characters invalid.
            var dataTypes = new List<DataTypeVO> { new DataTypeVO { DataTypeGuid = "dt1", Name = "Texto", TypeValue = TypeValueEnum.String, MaximumLength = 5 } };
            var root = new GroupTagElementVO { Name = "Pedido", FullXPath = "Pedido", MinimalOccurrence = 1, MaximumOccurrence = 1, IsRequired = true };
            root.Elements.Add(new TagElementVO { DataTypeGuid = "dt1", Name = "Numero", FullXPath = "Pedido/Numero", MinimalOccurrence = 1, MaximumOccurrence = 1, IsRequired = true });
            var layout = new XmlLayoutVO { Name = "Pedido" };
            layout.Elements.Add(root);
            // Each call loads the XML into a fresh XmlDocument and returns the layout's messages,
            // an empty array when the document fits.
            Func<string, string[]> validate = xml =>
            {
                var document = new XmlDocument();
                document.LoadXml(xml);
                return layout.Validate(dataTypes, document);
            };

            Assert.Empty(validate("<Pedido><Numero>1</Numero></Pedido>"));
            // An unknown child is reported at its indexed path, together with the children the
            // layout expects.
            Assert.Equal("Pedido[1]/Outro[1] - O elemento 'Pedido' possui o elemento filho inválido 'Outro'. Elementos esperados: 'Numero'.",
                validate("<Pedido><Outro>1</Outro></Pedido>").Single());
            // "1234567" has 7 characters, above the limit of 5, so Numero fails its data type;
            // only the start of the message is checked.
            Assert.StartsWith("Pedido[1]/Numero[1] - O elemento 'Numero' é inválido - O valor '1234567' é inválido para o tipo de dado 'Texto'",
                validate("<Pedido><Numero>1234567</Numero></Pedido>").Single());
        }

        [Fact]
        public void EncryptedProjectFileIsRead()
        {
            string layoutGuid = Guid.NewGuid().ToString();
            var data = new ConfigurationDataVO();
            data.Projects.Add(new ProjectVO { IdentifierGuid = Guid.NewGuid().ToString(), Name = "Vendas" });
            data.DataTypes.Add(new DataTypeVO { DataTypeGuid = "dt1", Name = "Texto", TypeValue = TypeValueEnum.String });
            // ValueContent is serialized as the base LayoutVO type, yet the helper later returns
            // an XmlLayoutVO, so the stored XML keeps the concrete type.
            data.LayoutTables.Add(new LayoutTableVO
            {
                LayoutGuid = layoutGuid, LayoutType = LayoutTypeEnum.Xml,
                ValueContent = SerializerHelper.Instance.XmlSerialize<LayoutVO>(new XmlLayoutVO { LayoutGuid = layoutGuid, Name = "Pedido" })
            });
            var path = Path.Combine(Path.GetTempPath(), "m4c-" + Guid.NewGuid().ToString("N") + ".data");
            // The serialized configuration is encrypted before writing, and the check below shows
            // that no plain layout name reaches the file.
            File.WriteAllText(path, UtilHelper.EncryptValue(SerializerHelper.Instance.XmlSerialize<ConfigurationDataVO>(data)));
            Assert.DoesNotContain("Pedido", File.ReadAllText(path));

            // With the File provider, the connection string is the path of the data file.
            var helper = new ConfigurationHelper(new GeneralConfigurationVO { DbProviderType = DbProviderTypeEnum.File, ConnectionString = path });

            Assert.Equal("Vendas", helper.GetConfigurationData().Projects.Single().Name);
            Assert.Equal("Texto", helper.GetDataTypeByGuid("dt1").Name);
            Assert.Equal("Pedido", Assert.IsType<XmlLayoutVO>(helper.GetLayoutByGuid(layoutGuid)).Name);
        }

        [Fact]
        public void GlobalConfigIsRead()
        {
            // With no argument the shipped global.config is read, and its provider and logger file
            // name are fixed expectations.
            var shipped = UtilHelper.GetGeneralConfiguration();
            Assert.Equal(DbProviderTypeEnum.PostgreSQL, shipped.DbProviderType);
            Assert.Equal("logger.xml", shipped.ConfigurationLoggerFilePath);

            var path = WriteGlobalConfig("ABC-123");
            var configuration = UtilHelper.GetGeneralConfiguration(path);
            Assert.Equal(ConnectionString, configuration.ConnectionString);
            Assert.Equal("ABC-123", configuration.LicenseCode);

            // A missing file falls back to the global.config beside the application.
            Assert.Equal(shipped.ConnectionString, UtilHelper.GetGeneralConfiguration(path + ".missing").ConnectionString);
        }

        [Fact]
        public void LogManagerWritesThroughLogFactoryToTheLogFiles()
        {
            // LogFactory receives a default logger name, an error logger name and the logger.xml
            // beside the assembly.
            var logManager = new LogManager(new LogFactory("LogDefault", "LogError", FileHelper.GetCurrentAssemblyDirectory("logger.xml")));
            var layout = new XmlLayoutVO { LayoutGuid = Guid.NewGuid().ToString(), Name = "Pedido" };

            logManager.LogInitializingParser(layout, "Xml", "<Pedido/>");
            logManager.LogLayoutNoTypeParser(layout, "Xml");

            // FileShare.ReadWrite lets the file be opened while the logger may still hold it open
            // for writing.
            Func<string, string> read = name =>
            {
                using (var stream = new FileStream(OutputFile(Path.Combine("Logs", name)), FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                using (var reader = new StreamReader(stream))
                    return reader.ReadToEnd();
            };
            string started = "Iniciando execução de parser do Layout 'Xml' com guid: '" + layout.LayoutGuid;
            Assert.Contains(started, read("map4connect.log"));
            string errors = read("map4connect-error.log");
            Assert.Contains("O Layout com guid: '" + layout.LayoutGuid + "' e nome: 'Pedido', não é do tipo: 'Xml'", errors);
            // The start message must appear only in map4connect.log; finding it in the error file
            // would mean both loggers received it.
            Assert.DoesNotContain(started, errors);
        }

        [Fact]
        public void LicenseCheckRefuses()
        {
            // GlobalConfigurationFileName is static, so it is restored in finally to keep other
            // tests on the shipped file.
            var previous = LicenseController.GlobalConfigurationFileName;
            try
            {
                LicenseController.GlobalConfigurationFileName = WriteGlobalConfig("ABC-123");
                // With licence code ABC-123 both checks answer false: the product is not licensed,
                // and the random mapper guid is not blocked.
                Assert.False(LicenseController.Instance.VerifyIsLicensed());
                Assert.False(LicenseController.Instance.VerifyIsBlockedMapper(Guid.NewGuid().ToString()));
            }
            finally
            {
                LicenseController.GlobalConfigurationFileName = previous;
            }
        }
    }
}
