/*
 * Drives the settings services as the forms use them: owners built from a shipped template, the
 * core database through DatabaseService, and user calls through WebApiService. ConfigUtil.Instance
 * and WebApiService.Instance are singletons shared by every test, so each config test starts with
 * StartConfig and each API test points the settings at its own FakeApi first. Owners are checked
 * after a serialize round trip or through the config object that ConfigUtil was given. The
 * database test builds the schema from CoreTables.sql and empties the tables before its checks.
 * The API tests check the exact requests the loopback listener recorded, in the order they
 * arrived.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Oracle.ManagedDataAccess.Client;
using torrelio.MicroFlow.Model.Agent;
using torrelio.MicroFlow.Model.Config;
using torrelio.MicroFlow.Util;
using torrelio.MicroFlow.Data.Oracle;
using torrelio.ReInf.Settings.Model;
using torrelio.ReInf.Settings.Service;
using torrelio.ReInf.Settings.Utility;
using Xunit;

namespace ReInfSettings.Tests
{
    // The jobs of ReInf Settings through its own services, as its forms call them (no window is opened).
    // The Oracle core database is the local PostgreSQL behind the Oracle client stand-in (role and database
    // "reinfsettingstest", made by .ci/run); REINFSETTINGS_TEST_CONNECTION overrides it.
    public class ReInfSettingsTests
    {
        /// <summary>
        /// The environment variable, when set, replaces the local default connection string.
        /// </summary>
        private static readonly string CoreConnection =
            Environment.GetEnvironmentVariable("REINFSETTINGS_TEST_CONNECTION")
            ?? "Data Source=localhost:5432/reinfsettingstest;User Id=reinfsettingstest;Password=reinfsettingstest";

        private static string Beside(string file)
        {
            // Template and SQL files are copied beside the test binaries and read from there.
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file);
        }

        // ConfigUtil over an empty configuration and the shipped template, as MainForm starts it.
        private static MicroFlowConfig StartConfig()
        {
            // ConfigUtil keeps the config object it is given, which is why tests read new owners
            // straight from the returned config.
            var config = XmlHelper.XmlDeserialize<MicroFlowConfig>("<MicroFlowConfig><Version>2.2.0.08</Version></MicroFlowConfig>");
            ConfigUtil.Instance.Initialize(config, XmlHelper.XmlDeserialize<MicroFlowConfig>(File.ReadAllText(Beside("MicroFlowConfigTemplate.xml"))));
            return config;
        }

        private static string Param(Owner owner, string name)
        {
            // Single throws if the owner lacks the parameter or has it twice, so each lookup also
            // checks uniqueness.
            return owner.ConfigParameters.Single(c => c.Name == name).Value;
        }

        private static SendConfig DirectorySend()
        {
            // The directory send takes *.txt files from /in, five per batch, every 1000 by Timer.
            return new SendConfig { Timer = "1000", DirectoryConfig = new DirectoryConfig { Path = "/in", SearchNamePattern = "*.txt", QuantityFilesToSend = 5 } };
        }

        private static ReturnConfig DirectoryReturn()
        {
            // The return quantity is text here, unlike QuantityFilesToSend on the send side.
            return new ReturnConfig { Timer = "1000", QuantityDocumentsToReturn = "2", DirectoryConfig = new DirectoryConfig { Path = "/out" } };
        }

        [Fact]
        public void CreateOwner_FromOracleTxtTemplate_SavesAndReloadsFromTheConfigFile()
        {
            var config = StartConfig();

            ConfigUtil.Instance.CreateEditNewOwner(TemplateEnum.Oracle_TXT, "URL_REINF_HML", "URL_REINF_RETORNO_HML", "11222333000181", "Empresa",
                CoreConnection, "CERT REINF", 0, true, "http://proxy:3128", "user", "pass", 0, DirectorySend(), DirectoryReturn(), 1);

            // The XML round trip checks the owner as a saved config file would hold it, not only
            // the objects in memory.
            var saved = XmlHelper.XmlDeserialize<MicroFlowConfig>(XmlHelper.XmlSerialize(config, false, false));
            var owner = saved.Owners.Single();
            Assert.Equal(1, owner.Id);
            Assert.Contains("preprodefdreinf", Param(owner, "URL_REINF"));
            // The chosen environment's URL is stored as URL_REINF, and no suffixed URL parameters
            // remain on the owner.
            Assert.DoesNotContain(owner.ConfigParameters, c => c.Name.EndsWith("_PRD") || c.Name.EndsWith("_HML"));
            Assert.Equal(CoreConnection, Param(owner, "ORACLECONNECTIONSTRING"));
            Assert.Equal("CERT REINF", Param(owner, "CERTIFICATENAME"));
            Assert.Equal("1", Param(owner, "RETORNO_INTEGRACAO"));
            Assert.Equal("true", Param(owner, "USEPROXY"));
            Assert.Equal("http://proxy:3128", Param(owner, "PROXYURL"));
            Assert.Equal(DatabaseType.Oracle, ConfigUtil.Instance.GetProvider(1));
            Assert.Equal(CoreConnection, ConfigUtil.Instance.GetConnectionString(1));
            Assert.Equal("TXT", Util.Instance.GetFormatType(owner));
            Assert.Equal("Diretório", Util.Instance.GetSendType(owner));
            Assert.Equal(5, owner.SendConfiguration.DirectoryConfig.QuantityFilesToSend);
            // Each workflow of the owner gets one send configuration.
            Assert.Equal(owner.WorkFlows.Count, owner.SendConfiguration.MicroFlowConfigurations.Count);
            // The template owner itself is left as it was.
            Assert.Contains(ConfigUtilTemplateOwner(3).ConfigParameters, c => c.Name == "URL_REINF_HML");
        }

        private static Owner ConfigUtilTemplateOwner(int id)
        {
            // Reads the template file anew on each call, so the check looks at the file's owner
            // rather than ConfigUtil's copy.
            return XmlHelper.XmlDeserialize<MicroFlowConfig>(File.ReadAllText(Beside("MicroFlowConfigTemplate.xml"))).GetOwnerById(id);
        }

        [Fact]
        public void EditOwner_ReplacesItInPlace_AndANewOwnerTakesTheNextId()
        {
            var config = StartConfig();
            // Two distinct CNPJs give owners 1 and 2 in creation order.
            ConfigUtil.Instance.CreateEditNewOwner(TemplateEnum.SQLServer_TXT, "URL_REINF_HML", "URL_REINF_RETORNO_HML", "11111111000191", "Um",
                "Server=db;Database=core", "CERT", 0, false, "", "", "", 0, DirectorySend(), DirectoryReturn());
            ConfigUtil.Instance.CreateEditNewOwner(TemplateEnum.SQLServer_TXT, "URL_REINF_HML", "URL_REINF_RETORNO_HML", "22222222000191", "Dois",
                "Server=db;Database=core", "CERT", 0, false, "", "", "", 0, DirectorySend(), DirectoryReturn());

            // Web service mode: no send or return configuration; production URLs; Oracle XML.
            ConfigUtil.Instance.CreateEditNewOwner(TemplateEnum.Oracle_XML, "URL_REINF_PRD", "URL_REINF_RETORNO_PRD", "11111111000191", "Um editado",
                CoreConnection, "CERT", 1, false, "", "", "", 1, null, null, 0);

            // Editing with the first owner's CNPJ replaced it in place: the ids stay 1 and 2 and
            // no third owner appears.
            var owner = config.Owners[0];
            Assert.Equal(new[] { 1, 2 }, config.Owners.Select(o => o.Id));
            Assert.Equal("Um editado", owner.Description);
            // The production URLs were chosen, so URL_REINF no longer holds the homologation host.
            Assert.DoesNotContain("preprodefdreinf", Param(owner, "URL_REINF"));
            Assert.Null(owner.SendConfiguration);
            Assert.Equal("-", Util.Instance.GetSendType(owner));
            Assert.Equal("XML", Util.Instance.GetFormatType(owner));
            Assert.Equal(DatabaseType.Oracle, ConfigUtil.Instance.GetProvider(1));
            Assert.Equal(DatabaseType.SqlServer, ConfigUtil.Instance.GetProvider(2));

            // The Oracle parameter first in the list still makes an Oracle owner.
            var oracle = owner.ConfigParameters.Single(c => c.Name == "ORACLECONNECTIONSTRING");
            owner.ConfigParameters.Remove(oracle);
            owner.ConfigParameters.Insert(0, oracle);
            Assert.Equal(DatabaseType.Oracle, ConfigUtil.Instance.GetProvider(1));
            Assert.Equal(CoreConnection, ConfigUtil.Instance.GetConnectionString(1));
        }

        [Fact]
        public void NamingPatterns_AreMadePerEvent_AndCustomSendPatternsAreKept()
        {
            var config = StartConfig();
            // A send configuration that already has an entry for kind 1 is kept as given, not
            // replaced by per-event patterns.
            var custom = new SendConfig { Timer = "1000", DirectoryConfig = new DirectoryConfig { Path = "/in" } };
            custom.MicroFlowConfigurations.Add(new MicroFlowConfiguration { WorkFlowKind = 1, SearchNamePattern = "R1000_*.txt" });
            ConfigUtil.Instance.CreateEditNewOwner(TemplateEnum.SQLServer_TXT, "URL_REINF_HML", "URL_REINF_RETORNO_HML", "11111111000191", "TXT",
                "Server=db", "CERT", 0, false, "", "", "", 0, custom, DirectoryReturn());
            // The database send uses Provider "ORACLE", which GetSendType later reports as
            // "Oracle".
            var dbSend = new SendConfig { Timer = "1000", DatabaseConfig = new DatabaseConfig { Provider = "ORACLE", ConnectionString = CoreConnection, InputTableName = "ENTRADA" } };
            ConfigUtil.Instance.CreateEditNewOwner(TemplateEnum.Oracle_XML, "URL_REINF_HML", "URL_REINF_RETORNO_HML", "22222222000191", "XML",
                CoreConnection, "CERT", 1, false, "", "", "", 0, dbSend, DirectoryReturn());

            var txt = config.Owners[0];
            Assert.Equal("R1000_*.txt", txt.SendConfiguration.MicroFlowConfigurations.Single().SearchNamePattern);
            // Return patterns are made for each workflow kind; kinds 1 and 11 each carry their own
            // pattern for the TXT owner.
            Assert.Equal("{valuetxt|;§2000§1|}_1000.txt", txt.ReturnConfiguration.MicroFlowConfigurations.Single(m => m.WorkFlowKind == 1).SaveNamePattern);
            Assert.Equal("{valuetxt|;§1300§4|}_2099.txt", txt.ReturnConfiguration.MicroFlowConfigurations.Single(m => m.WorkFlowKind == 11).SaveNamePattern);

            var xml = config.Owners[1];
            Assert.Equal("Oracle", Util.Instance.GetSendType(xml));
            // The XML owner's send patterns are made per kind too, because its send configuration
            // came with none.
            Assert.Equal("*_1000.xml", xml.SendConfiguration.MicroFlowConfigurations.Single(m => m.WorkFlowKind == 1).SearchNamePattern);
            Assert.Equal("*_9000.xml", xml.SendConfiguration.MicroFlowConfigurations.Single(m => m.WorkFlowKind == 13).SearchNamePattern);
            Assert.Equal("{xpath|/Reinf/retornoLoteEventos/retornoEventos/evento/@id|}_1000.xml", xml.ReturnConfiguration.MicroFlowConfigurations.Single(m => m.WorkFlowKind == 1).SaveNamePattern);
            Assert.Equal("{xpath|/Reinf/evtTotalContrib/infoRecEv/idEv|}_2099.xml", xml.ReturnConfiguration.MicroFlowConfigurations.Single(m => m.WorkFlowKind == 11).SaveNamePattern);
        }

        private static DataTable Query(OracleHelper dao, string sql)
        {
            // SelectRegisters returns a DataSet; only its first table is used.
            return dao.SelectRegisters(sql).Tables[0];
        }

        [Fact]
        public void CoreDatabase_Oracle_UpsertsAndDeletesOwners_AndReadsUsersWithTheirOwners()
        {
            var dao = new OracleHelper(CoreConnection);
            // The schema script runs on every test run; the deletes then empty the three tables so
            // the counts below start from zero.
            dao.ExecuteNonQuery(File.ReadAllText(Beside("CoreTables.sql")));
            dao.ExecuteNonQuery("DELETE FROM TBOWNERS; DELETE FROM TBUSERS; DELETE FROM TBOWNERPERMISSIONS");
            var service = new DatabaseService(CoreConnection, DatabaseType.Oracle);
            var one = new Owner { Id = 1, Name = "11111111000191", Description = "Um" };
            var two = new Owner { Id = 2, Name = "22222222000191", Description = "Dois" };

            // The third call keeps the name of owner two but brings a new Id and description; the
            // table still has two rows, with the second row updated to Id 5, so the row is matched
            // by Name.
            service.InsertOwner(one);
            service.InsertOwner(two);
            two.Id = 5;
            two.Description = "Dois editado";
            service.InsertOwner(two);
            var rows = Query(dao, "SELECT OWNERID, NAME, DESCRIPTION FROM TBOWNERS ORDER BY NAME").Rows;
            Assert.Equal(2, rows.Count);
            // Rows are ordered by NAME, so index 1 is the 222... owner.
            Assert.Equal(new object[] { 5, "22222222000191", "Dois editado" }, rows[1].ItemArray);

            dao.ExecuteNonQuery("INSERT INTO TBUSERS (NAME, EMAIL, PASSWORD, ACTIVE) VALUES ('Ana', 'ana@x.com', 'h', 1)");
            // Gives each user, here only the single inserted one, a permission on owner two's
            // CNPJ.
            dao.ExecuteNonQuery("INSERT INTO TBOWNERPERMISSIONS (OWNERCNPJ, USERID) SELECT :CNPJ, ID FROM TBUSERS", new[] { new OracleParameter("CNPJ", two.Name) });
            var user = service.GetUsers().Single();
            Assert.Equal("ana@x.com", user.Email);
            // The user's owner is read through the permission's CNPJ and shows the updated
            // description.
            Assert.Equal("Dois editado", user.Owners.Single().Description);

            // Owners missing from the given list are deleted, so only owner two stays.
            service.DeleteUnusedOwners(new List<Owner> { two });
            Assert.Equal("22222222000191", Query(dao, "SELECT NAME FROM TBOWNERS").Rows.Cast<DataRow>().Single()[0]);
            // Removing the last owner leaves an empty list.
            service.DeleteUnusedOwners(new List<Owner>());
            Assert.Equal(0, Query(dao, "SELECT NAME FROM TBOWNERS").Rows.Count);
            dao.CloseConnection();
        }

        // A loopback listener that answers as the REINF API's POST token and POST/PUT api/users do.
        private sealed class FakeApi : IDisposable
        {
            private readonly HttpListener _listener = new HttpListener();
            public readonly List<string> Requests = new List<string>();
            public HttpStatusCode UsersStatus = HttpStatusCode.OK;
            public readonly string Url;

            public FakeApi()
            {
                // Port 0 gives a free port; the URL ends in a slash because HttpListener prefixes
                // must.
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
                probe.Stop();
                _listener.Prefixes.Add(Url);
                _listener.Start();
                // Serve runs on a pool thread; GetContext blocks until a request comes or the
                // listener is closed.
                Task.Run(() => Serve());
            }

            private void Serve()
            {
                while (_listener.IsListening)
                {
                    HttpListenerContext context;
                    // Closing the listener makes GetContext throw, which ends the loop.
                    try { context = _listener.GetContext(); } catch (HttpListenerException) { return; } catch (ObjectDisposedException) { return; }
                    var body = new StreamReader(context.Request.InputStream).ReadToEnd();
                    // The list is written from the serve thread, so adds are locked.
                    lock (Requests)
                        Requests.Add(context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath + " " + context.Request.Headers["Authorization"] + " " + body);
                    // /token always answers OK with a bearer token of tok-123; every other path
                    // answers with the current UsersStatus and an empty JSON object.
                    var token = context.Request.Url.AbsolutePath == "/token";
                    context.Response.StatusCode = (int)(token ? HttpStatusCode.OK : UsersStatus);
                    var answer = Encoding.UTF8.GetBytes(token ? "{\"access_token\":\"tok-123\",\"token_type\":\"bearer\"}" : "{}");
                    context.Response.ContentType = "application/json";
                    context.Response.OutputStream.Write(answer, 0, answer.Length);
                    context.Response.Close();
                }
            }

            public void Dispose()
            {
                _listener.Close();
            }
        }

        private static ReinfUserPortal Portal(int id)
        {
            // Id 0 is used for creation and 7 for update; the update's JSON starts with that Id.
            return new ReinfUserPortal { Id = id, Name = "Ana", Email = "ana@x.com", Password = "Senha@123", OwnerPermissions = new List<OwnerPermission> { new OwnerPermission { OwnerCnpj = "11111111000191" } } };
        }

        private static void PointApiSettingsAt(string url)
        {
            // Both base URLs point at the fake listener, so token and user calls reach the same
            // recorder.
            ConfigUtil.Instance.SetValueToAppConfig(new ReinfWebApiData { AuthBaseApi = url, UserBaseApi = url, Email = "admin@x.com", Password = "s3cret" });
        }

        [Fact]
        public void Users_CreateAndUpdate_GoToTheApiWithTheBearerToken()
        {
            using (var api = new FakeApi())
            {
                PointApiSettingsAt(api.Url);
                Assert.True(ConfigUtil.Instance.GetDataFromAppConfig().IsAlreadySet);

                // The token is fetched first so the later user calls carry "Bearer tok-123".
                WebApiService.Instance.GetToken();
                WebApiService.Instance.CreateUser(Portal(0));
                Assert.Equal(ApiStatus.OK, WebApiService.Instance.UserApiStatus);
                WebApiService.Instance.UpdateUser(Portal(7));
                Assert.Equal(ApiStatus.OK, WebApiService.Instance.UserApiStatus);

                // Requests are recorded in arrival order: the token form post, then the user POST,
                // then the PUT.
                Assert.Equal("POST /token  grant_type=password&username=admin%40x.com&client_id=YOUR_CLIENT_ID&password=s3cret", api.Requests[0]);
                Assert.StartsWith("POST /api/users Bearer tok-123 {", api.Requests[1]);
                Assert.Contains("\"Email\":\"ana@x.com\"", api.Requests[1]);
                Assert.Contains("\"OwnerCnpj\":\"11111111000191\"", api.Requests[1]);
                Assert.StartsWith("PUT /api/users Bearer tok-123 {\"Id\":7,", api.Requests[2]);
            }
        }

        [Fact]
        public void Users_ApiRefusals_AreToldApart()
        {
            using (var api = new FakeApi())
            {
                PointApiSettingsAt(api.Url);
                // Serve reads UsersStatus for each request, so changing it between calls changes
                // the next answer.
                api.UsersStatus = HttpStatusCode.BadRequest;
                WebApiService.Instance.CreateUser(Portal(0));
                // A 400 answer maps to BADREQUEST and a 404 to NOTFOUND, so the two refusals stay
                // apart.
                Assert.Equal(ApiStatus.BADREQUEST, WebApiService.Instance.UserApiStatus);
                api.UsersStatus = HttpStatusCode.NotFound;
                WebApiService.Instance.UpdateUser(Portal(7));
                Assert.Equal(ApiStatus.NOTFOUND, WebApiService.Instance.UserApiStatus);
            }
        }
    }
}
