/*
 * Starts the monitoring API in memory with its own Web API setup, AutoMapper maps and Simple
 * Injector container, over a SQLite file seeded with three users, one owner permission, two
 * documents of different owners and one message per document, then drives it through an
 * HttpClient. xUnit builds one ApiFixture for ReinfApiTests, so all of its tests share the
 * database and see each other's writes. Each test first gets a bearer token from the password
 * grant and sends it with its calls. SoapListener stands in for the SOAP web service on a free
 * loopback port and keeps every request body and action name, so tests can assert on them.
 */
using System;
using System.Data.Entity;
using System.Data.SQLite;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Web.Http;
using JalvaTec.REINF.Monitoramento.API.App_Start;
using JalvaTec.REINF.Monitoramento.API.IoC;
using JalvaTec.REINF.Monitoramento.Application.Features.Messagens;
using JalvaTec.REINF.Monitoramento.Application.Features.MonitoringDocuments;
using JalvaTec.REINF.Monitoramento.Domain.Features.MonitoringDocuments;
using JalvaTec.REINF.Monitoramento.Infra.Crypto;
using JalvaTec.REINF.Monitoramento.Infra.Data.Initializer;
using MPSPortal.Application.Mapping;
using Newtonsoft.Json.Linq;
using SimpleInjector;
using SimpleInjector.Integration.WebApi;
using Xunit;

namespace ReinfApi.Tests
{
    /// <summary>
    /// The API as Global.asax joins it (WebApiConfig, AutoMapper, SimpleInjector, DbInitializer), served in memory
    /// over a SQLite database in a temp folder; the MicroFlow web service is a SOAP listener of the test.
    /// </summary>
    public class ApiFixture : IDisposable
    {
        /// <summary>
        /// Wraps an HttpServer, so requests go straight into the Web API pipeline with no socket or
        /// IIS involved.
        /// </summary>
        public readonly HttpClient Client;
        /// <summary>
        /// A new GUID per fixture gives each run its own folder for reinf.db, so runs never share
        /// or clash on a database file.
        /// </summary>
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "reinf-api-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Stays null until a test sets it, and is read each time the documents service is
        /// resolved, so a change made after the fixture is built still applies to later requests.
        /// </summary>
        public string SoapUrl;

        public ApiFixture()
        {
            // System.Web (MachineKey, used by the tokens) puts its web.config system in place on first use under Mono;
            // with no web.config here, put the client one back so ReinfApi.Tests.dll.config is read.
            System.Web.Security.MachineKey.Protect(new byte[1], "start");
            // The configSystem field is private and static, and ClientConfigurationSystem is an
            // internal type, so both are reached by reflection; CreateInstance gets nonPublic true
            // to reach its non-public constructor.
            var manager = typeof(System.Configuration.ConfigurationManager);
            manager.GetField("configSystem", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic)
                .SetValue(null, Activator.CreateInstance(manager.Assembly.GetType("System.Configuration.ClientConfigurationSystem"), true));
            Directory.CreateDirectory(Folder);
            // UsersService reads Templates/ beside the application folder (the site root; here bin/Debug/net48's parent).
            var templates = Path.Combine(Path.GetDirectoryName(AppDomain.CurrentDomain.BaseDirectory), "Templates");
            Directory.CreateDirectory(templates);
            // File.Copy throws when the target already exists, so the template is copied only on
            // the first run in a build folder.
            if (!File.Exists(Path.Combine(templates, "ChangePassword.txt")))
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Templates", "ChangePassword.txt"), Path.Combine(templates, "ChangePassword.txt"));
            // Connection strings that use |DataDirectory| resolve to Folder, so the API's context
            // opens the same reinf.db that Sql writes.
            AppDomain.CurrentDomain.SetData("DataDirectory", Folder);
            // The schema script and the seed go in one batch, and the three password hashes are
            // bound as @p0 to @p2, so the table holds hashes and never the plain passwords. Only
            // the first user gets a permission, for the first document's owner; the second
            // document belongs to another owner and serves as the document the caller must not
            // see.
            Sql(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "schema.sqlite.sql")) + $@"
                INSERT INTO TBUSERS VALUES (10,'joao@x.com','Joao',@p0,1), (20,'maria@x.com','Maria',@p1,1), (30,'carlos@x.com','Carlos',@p2,1);
                INSERT INTO TBOWNERPERMISSIONS(OWNERCNPJ,USERID) VALUES ('11222333000181',10);
                INSERT INTO TBDOCUMENTS(ID,ORIGINALDOCUMENT,XMLSENT,PROTOCOL,KIND,DOCID,OWNERID,OWNERNAME,OWNERCNPJ,INSERTDATE,STATUS,TAKERCNPJ)
                  VALUES (1,'<orig/>','<sent/>','P1',3,'ID1',7,'Empresa A','11222333000181','2026-01-02 10:00:00',0,'99888777000166'),
                         (2,'<orig2/>','<sent2/>','P2',1,'ID2',8,'Empresa B','55666777000199','2026-01-03 10:00:00',1,NULL);
                INSERT INTO TBMESSAGES(MESSAGE,PROTOCOL,INSERTDATE) VALUES ('msg A','P1','2026-01-02 10:01:00'),('msg B','P2','2026-01-03 10:01:00');",
                "senha1".GenerateHash(), "senha2".GenerateHash(), "senha3".GenerateHash());

            // The steps follow the application's own startup order: routes and formatters, then
            // maps, then the container, and the resolver is set last so requests resolve
            // controllers from the finished container.
            var config = new HttpConfiguration();
            WebApiConfig.Register(config);
            AutoMapperInitializer.Initialize();
            var container = new Container();
            container.Options.DefaultScopedLifestyle = new WebApiRequestLifestyle();
            // This lets the documents-service registration below replace any earlier registration
            // of the same interface; without it Simple Injector rejects a second registration.
            container.Options.AllowOverridingRegistrations = true;
            SimpleInjectorContainer.RegisterServices(container);
            // The lambda reads SoapUrl at resolution time, and Simple Injector's default lifestyle
            // is transient, so each request builds a service with the URL that is current at that
            // moment.
            container.Register<IMonitoringDocumentsService>(() => new MonitoringDocumentsService(
                container.GetInstance<IMonitoringDocumentRepository>(), container.GetInstance<IMessagesService>()) { Url = SoapUrl });
            container.RegisterWebApiControllers(config);
            config.DependencyResolver = new SimpleInjectorWebApiDependencyResolver(container);
            Database.SetInitializer(new DbInitializer());
            // BaseAddress lets Send use relative routes such as "token" or "api/users".
            Client = new HttpClient(new HttpServer(config)) { BaseAddress = new Uri("http://localhost/") };
        }

        /// <summary>Runs sql with the values bound to @p0, @p1, ...</summary>
        public string Sql(string sql, params object[] values)
        {
            // A new connection for each call; because the provider pools connections, Dispose
            // clears the pools before it deletes the file.
            using (var connection = new SQLiteConnection("Data Source=" + Path.Combine(Folder, "reinf.db")))
            {
                connection.Open();
                var command = new SQLiteCommand(sql, connection);
                for (var i = 0; i < values.Length; i++)
                    command.Parameters.AddWithValue("@p" + i, values[i]);
                // ExecuteScalar returns the first column of the first row, and Convert.ToString
                // turns null or DBNull into "", so statements that return no row give "".
                return Convert.ToString(command.ExecuteScalar());
            }
        }

        /// <summary>
        /// An explicit content wins over json; with neither, the request has no body. The call
        /// blocks on .Result, so each test runs its requests one after another.
        /// </summary>
        public (HttpStatusCode Status, string Body) Send(HttpMethod method, string url, string token = null, string json = null, HttpContent content = null)
        {
            var request = new HttpRequestMessage(method, url) { Content = content ?? (json == null ? null : new StringContent(json, Encoding.UTF8, "application/json")) };
            if (token != null)
                request.Headers.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", token);
            var response = Client.SendAsync(request).Result;
            // The status is returned rather than asserted, so tests can check 400, 401, 404 and
            // 409 responses as well as successes.
            return (response.StatusCode, response.Content == null ? null : response.Content.ReadAsStringAsync().Result);
        }

        /// <summary>
        /// The password grant posts a form-encoded body; wrong credentials or an inactive user
        /// answer 400 with error invalid_grant, as the tests check.
        /// </summary>
        public (HttpStatusCode Status, string Body) Token(string user, string password) =>
            Send(HttpMethod.Post, "token", content: new FormUrlEncodedContent(new System.Collections.Generic.Dictionary<string, string>
                { ["grant_type"] = "password", ["username"] = user, ["client_id"] = "YOUR_CLIENT_ID", ["password"] = password }));

        /// <summary>
        /// Returns null when the body has no access_token, for example after a rejected login; it
        /// throws only when the body is not JSON.
        /// </summary>
        public string Login(string user, string password) => (string)JObject.Parse(Token(user, password).Body)["access_token"];

        public void Dispose()
        {
            Client.Dispose();
            // Pooled SQLite connections keep reinf.db open, so the pools are released before the
            // folder is deleted; an IOException is swallowed and leaves the folder behind.
            SQLiteConnection.ClearAllPools();
            try { Directory.Delete(Folder, true); } catch (IOException) { }
        }
    }

    /// <summary>
    /// xUnit does not fix the order of the tests, so each test that writes works on its own rows:
    /// the password-change and forgotten-password tests use different seeded users, and the user
    /// test deactivates only the user it creates.
    /// </summary>
    public class ReinfApiTests : IClassFixture<ApiFixture>
    {
        private readonly ApiFixture api;

        public ReinfApiTests(ApiFixture api) { this.api = api; }

        [Fact]
        public void Token_password_grant_gives_the_bearer_the_routes_need()
        {
            var wrong = api.Token("admin@admin.com", "wrong");
            Assert.Equal(HttpStatusCode.BadRequest, wrong.Status);
            Assert.Equal("invalid_grant", (string)JObject.Parse(wrong.Body)["error"]);

            var token = api.Login("admin@admin.com", "321");   // the admin seeded by DbInitializer
            // The call is rejected both with no Authorization header and with a bearer that is not
            // a valid token.
            Assert.Equal(HttpStatusCode.Unauthorized, api.Send(HttpMethod.Get, "api/public/is-alive").Status);
            Assert.Equal(HttpStatusCode.Unauthorized, api.Send(HttpMethod.Get, "api/public/is-alive", "forged").Status);
            Assert.Equal("true", api.Send(HttpMethod.Get, "api/public/is-alive", token).Body);

            // The body is a JSON string literal; parsing it and calling ToString yields the bare
            // ciphertext, which decrypting with a null key must turn back into the input.
            var encrypted = JToken.Parse(api.Send(HttpMethod.Post, "api/public/encrypt", token, "\"Data Source=x.db\"").Body).ToString();
            Assert.Equal("Data Source=x.db", new CryptographyHelper2().Decrypt(encrypted, null));
        }

        [Fact]
        public void Documents_detail_download_and_messages_are_limited_to_the_callers_owners()
        {
            var token = api.Login("joao@x.com", "senha1");

            // The first user's only permission is for the first document's owner, so exactly one
            // of the two seeded documents comes back.
            var list = JArray.Parse(api.Send(HttpMethod.Get, "api/monitoringDocuments", token).Body);
            Assert.Equal("ID1", (string)Assert.Single(list)["docId"]);
            Assert.Equal("R-2010", (string)list[0]["kindDescription"]);
            // With $count=true the response changes from an array to an object carrying count, so
            // it is parsed as a JObject here.
            var page = JObject.Parse(api.Send(HttpMethod.Get, "api/monitoringDocuments?$count=true&$orderby=insertDate%20desc", token).Body);
            Assert.Equal(1, (int)page["count"]);

            Assert.Equal("<orig/>", (string)JObject.Parse(api.Send(HttpMethod.Get, "api/monitoringDocuments/1", token).Body)["originalDocument"]);
            // A document of another owner answers 404 just like a missing id, so callers cannot
            // tell the two cases apart.
            Assert.Equal(HttpStatusCode.NotFound, api.Send(HttpMethod.Get, "api/monitoringDocuments/2", token).Status);
            Assert.Equal(HttpStatusCode.NotFound, api.Send(HttpMethod.Get, "api/monitoringDocuments/999", token).Status);

            Assert.Equal("<sent/>", api.Send(HttpMethod.Get, "api/monitoringDocuments/download?documentType=XmlSent&id=1&protocol=P1", token).Body);
            Assert.Equal(HttpStatusCode.NotFound, api.Send(HttpMethod.Get, "api/monitoringDocuments/download?documentType=XmlSent&id=2&protocol=P2", token).Status);
            // A documentType the API does not handle also answers 404, even for a visible
            // document.
            Assert.Equal(HttpStatusCode.NotFound, api.Send(HttpMethod.Get, "api/monitoringDocuments/download?documentType=Other&id=1&protocol=P1", token).Status);

            var messages = JArray.Parse(api.Send(HttpMethod.Get, "api/monitoringDocuments/messages", token).Body);
            // Only the message whose protocol belongs to a visible document is listed: "msg B"
            // goes with P2, which belongs to the other owner.
            Assert.Equal("msg A", (string)Assert.Single(messages)["content"]);
        }

        /// <summary>
        /// Each filter is sent URL-encoded; the seeded CNPJs are digits only, so a match on a
        /// punctuated value shows the API strips punctuation before it compares.
        /// </summary>
        [Theory]
        [InlineData("contains(ownerCNPJ%2C%2711.222.333%27)", 1)]            // CNPJ root with punctuation: startswith
        [InlineData("ownerCNPJ%20eq%20%2711.222.333%2F0001-81%27", 1)]       // full CNPJ with punctuation
        [InlineData("ownerCNPJ%20eq%20%2711222333000181%27&$count=true", 1)] // another option after an eq filter
        [InlineData("contains(takerCNPJ%2C%2799.888.777%2F0001-66%27)", 1)]
        [InlineData("contains(ownerCNPJ%2C%2755.666.777%27)", 0)]            // another owner's root
        [InlineData("ownerName%20eq%20%27empresa%20a%27", 1)]                // string compares ignore case
        public void Documents_filter_is_rewritten_for_cnpj_and_case(string filter, int count)
        {
            var token = api.Login("joao@x.com", "senha1");
            var response = api.Send(HttpMethod.Get, "api/monitoringDocuments?$filter=" + filter, token);
            Assert.True(response.Status == HttpStatusCode.OK, response.Body);
            var body = JToken.Parse(response.Body);
            // Filters that carry $count=true return an object with count, and the others return an
            // array, so both shapes are accepted.
            Assert.Equal(count, body is JArray list ? list.Count : (int)body["count"]);
        }

        [Fact]
        public void Reprocess_and_integration_call_the_web_service_and_report_its_failures()
        {
            var token = api.Login("joao@x.com", "senha1");
            // The body names the first seeded document by id, protocol and kind.
            const string body = "[{\"id\":1,\"protocol\":\"P1\",\"kind\":3}]";
            using (var soap = new SoapListener())
            {
                // Set before the first request so the documents service resolved for it calls this
                // listener.
                api.SoapUrl = soap.Url;
                Assert.Equal(HttpStatusCode.OK, api.Send(HttpMethod.Put, "api/monitoringDocuments/reprocess", token, body).Status);
                Assert.Contains("Send", soap.Actions);
                // The original document shows up escaped twice: once as text inside the inner
                // message and once more inside the SOAP body, so "<orig/>" appears as
                // "&amp;lt;orig/&amp;gt;" within escaped tags. OwnerId 7 comes from the seeded
                // row.
                Assert.Contains("&lt;RawData&gt;&amp;lt;orig/&amp;gt;&lt;/RawData&gt;", soap.Requests);
                Assert.Contains("&lt;OwnerId&gt;7&lt;/OwnerId&gt;", soap.Requests);
                // Reprocessing writes a message for protocol P1 that ends with the requesting
                // user's name.
                Assert.Equal("1", api.Sql("SELECT COUNT(*) FROM TBMESSAGES WHERE PROTOCOL='P1' AND MESSAGE LIKE '%solicitado pelo usuário Joao'"));

                Assert.Equal(HttpStatusCode.OK, api.Send(HttpMethod.Put, "api/monitoringDocuments/integration", token, body).Status);
                Assert.Contains("<protocol>P1</protocol>", soap.Requests);

                // A failed result carries AdditionalData, and its text is expected to come back in
                // a 400 body.
                soap.Success = false;
                var failed = api.Send(HttpMethod.Put, "api/monitoringDocuments/integration", token, body);
                Assert.Equal(HttpStatusCode.BadRequest, failed.Status);
                Assert.Contains("Nenhum registro localizado", failed.Body);
            }
            // Disposing closed the listener but SoapUrl still points at its port, so the web
            // service call fails and the API answers 400.
            var unreachable = api.Send(HttpMethod.Put, "api/monitoringDocuments/reprocess", token, body);
            Assert.Equal(HttpStatusCode.BadRequest, unreachable.Status);
            // A document of another owner answers 404 rather than the 400 of an unreachable
            // service, so the owner check runs before any web service call.
            Assert.Equal(HttpStatusCode.NotFound, api.Send(HttpMethod.Put, "api/monitoringDocuments/integration", token, "[{\"id\":2,\"protocol\":\"P2\"}]").Status);
        }

        [Fact]
        public void Users_are_registered_updated_listed_and_deactivated()
        {
            var token = api.Login("joao@x.com", "senha1");
            const string user = "{\"name\":\"Ana\",\"email\":\"ana@x.com\",\"password\":\"abc123\",\"ownerPermissions\":[{\"ownerCnpj\":\"55666777000199\"}]}";
            // On success the body is the new user's id as plain text.
            var created = api.Send(HttpMethod.Post, "api/users", token, user);
            Assert.Equal(HttpStatusCode.OK, created.Status);
            var id = long.Parse(created.Body);
            // A second registration with the same email answers 409; an empty owner CNPJ answers
            // 400.
            Assert.Equal(HttpStatusCode.Conflict, api.Send(HttpMethod.Post, "api/users", token, user).Status);
            Assert.Equal(HttpStatusCode.BadRequest, api.Send(HttpMethod.Post, "api/users", token, "{\"name\":\"B\",\"email\":\"b@x.com\",\"password\":\"abc\",\"ownerPermissions\":[{\"ownerCnpj\":\"\"}]}").Status);
            api.Login("ana@x.com", "abc123");

            // The update sends no password and a new permission list.
            Assert.Equal(HttpStatusCode.OK, api.Send(HttpMethod.Put, "api/users", token,
                $"{{\"id\":{id},\"name\":\"Ana S\",\"email\":\"ana@x.com\",\"ownerPermissions\":[{{\"ownerCnpj\":\"11222333000181\"}}]}}").Status);
            // group_concat returns only the new CNPJ, which shows the update replaced the user's
            // permissions rather than adding to them.
            Assert.Equal("11222333000181", api.Sql("SELECT group_concat(OWNERCNPJ) FROM TBOWNERPERMISSIONS WHERE USERID=@p0", id));
            Assert.Equal("Ana S", (string)JObject.Parse(api.Send(HttpMethod.Get, $"api/users/{id}", token).Body)["name"]);
            // The email filter matches despite the different case, and the listed user has no
            // password field.
            var found = JArray.Parse(api.Send(HttpMethod.Get, "api/users?$filter=email%20eq%20%27ANA@X.COM%27", token).Body);
            Assert.Null(Assert.Single(found)["password"]);

            Assert.Equal(HttpStatusCode.OK, api.Send(HttpMethod.Put, "api/users/active", token, $"{{\"id\":{id},\"active\":false}}").Status);
            // Once deactivated, the same credentials no longer get a token.
            Assert.Equal(HttpStatusCode.BadRequest, api.Token("ana@x.com", "abc123").Status);
        }

        [Fact]
        public void Change_password_needs_the_current_one_and_returns_no_hash()
        {
            var token = api.Login("maria@x.com", "senha2");
            const string wrong = "{\"email\":\"maria@x.com\",\"currentPassword\":\"nope\",\"password\":\"nova1\",\"passwordConfirm\":\"nova1\"}";
            // A wrong current password answers 404.
            Assert.Equal(HttpStatusCode.NotFound, api.Send(HttpMethod.Put, "api/users/changePassword", token, wrong).Status);
            // With the current password still wrong but a confirmation that no longer matches, the
            // answer is 400, so the confirmation is checked before the current password.
            Assert.Equal(HttpStatusCode.BadRequest, api.Send(HttpMethod.Put, "api/users/changePassword", token, wrong.Replace("\"nova1\"}", "\"other\"}")).Status);

            var changed = api.Send(HttpMethod.Put, "api/users/changePassword", token, wrong.Replace("nope", "senha2"));
            Assert.Equal(HttpStatusCode.OK, changed.Status);
            Assert.Null(JObject.Parse(changed.Body)["password"]);
            // Logs in with the new password to use it.
            api.Login("maria@x.com", "nova1");
        }

        [Fact]
        public void Forgotten_password_is_replaced_and_sent_by_mail()
        {
            // Counting .eml files under /tmp before and after makes the check independent of mail
            // files left by earlier runs.
            var mails = Directory.GetFiles("/tmp", "*.eml").Length;
            // This route needs no token; an unknown email answers false.
            Assert.Equal("false", api.Send(HttpMethod.Post, "api/changePassword", json: "{\"userEmail\":\"nobody@x.com\"}").Body);
            Assert.Equal("true", api.Send(HttpMethod.Post, "api/changePassword", json: "{\"userEmail\":\"carlos@x.com\"}").Body);
            Assert.Equal(mails + 1, Directory.GetFiles("/tmp", "*.eml").Length);
            // The old password stops working once the new one has been generated and mailed.
            Assert.Equal(HttpStatusCode.BadRequest, api.Token("carlos@x.com", "senha3").Status);
        }
    }

    /// <summary>
    /// Answers the MicroFlow web service's SOAP calls with a MicroFlowMessageReturn and keeps the requests.
    /// </summary>
    public sealed class SoapListener : IDisposable
    {
        /// <summary>
        /// Listens on the Url's origin and is closed by Dispose, which also ends Serve.
        /// </summary>
        private readonly HttpListener listener = new HttpListener();
        public readonly string Url;
        /// <summary>
        /// Both strings only grow: each call appends its body and its action followed by ";".
        /// Nothing resets them, so tests use Contains. They are written on the listener thread and
        /// read on the test thread.
        /// </summary>
        public string Requests = "", Actions = "";
        /// <summary>
        /// Checked on each call, so a test can switch later answers to failure partway through.
        /// </summary>
        public bool Success = true;

        public SoapListener()
        {
            // Binding to port 0 lets the OS pick a free port; the probe is stopped at once so the
            // HttpListener can take that port.
            var probe = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = $"http://127.0.0.1:{port}/Service.asmx";
            // HttpListener prefixes must end with "/"; this one covers the Service.asmx path in
            // Url.
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            // A background thread does not keep the test process alive after the tests end.
            new Thread(Serve) { IsBackground = true }.Start();
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                // GetContext throws once the listener is closed, and the thread then returns.
                try { context = listener.GetContext(); } catch (Exception) { return; }
                // The SOAPAction header comes quoted and carries the namespace prefix; stripping
                // both leaves the operation name, for example Send, which then names the Response
                // and Result elements.
                var action = context.Request.Headers["SOAPAction"].Trim('"').Replace("http://tempuri.org/", "");
                using (var reader = new StreamReader(context.Request.InputStream))
                    Requests += reader.ReadToEnd();
                Actions += action + ";";
                // The inner message travels as the text of the Result element, so it is
                // HTML-encoded. When Success is false the message says false and adds
                // AdditionalData with the "Nenhum registro localizado" text.
                var result = WebUtility.HtmlEncode($"<MicroFlowMessageReturn><Success>{(Success ? "true" : "false")}</Success><MessageCode>Sucesso</MessageCode>"
                    + $"<Protocol>P1</Protocol>{(Success ? "" : "<AdditionalData>![CDATA[Nenhum registro localizado.]]</AdditionalData>")}</MicroFlowMessageReturn>");
                var bytes = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>"
                    + $"<{action}Response xmlns=\"http://tempuri.org/\"><{action}Result>{result}</{action}Result></{action}Response></soap:Body></soap:Envelope>");
                context.Response.ContentType = "text/xml; charset=utf-8";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                // Closing the response sends it to the caller.
                context.Response.Close();
            }
        }

        public void Dispose() => listener.Close();
    }
}
