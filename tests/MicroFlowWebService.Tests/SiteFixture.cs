/*
 * Gives the web service tests one running site and direct access to its database. The constructor
 * finds the repository root, builds the schema, reserves a port, starts the site with the queue
 * folder in the script's environment, and polls the WSDL until it answers. Tests then post SOAP
 * calls through Call, and they seed or read MICROFLOWRETURN rows through Insert and Status on the
 * same database file the site uses. Dispose stops the site and removes the queue folder. The
 * constructor must finish before any helper is used, since the port and Url are set there.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using torrelio.MicroFlow.Data;
using torrelio.MicroFlow.Data.SQLite;
using Xunit;

namespace MicroFlowWebService.Tests
{
    /// <summary>
    /// Serves 048 with serve-site.sh (fastcgi-mono-server4 + nginx) on a free loopback port, its queue
    /// folder in a temp folder, its database App_Data/MicroFlow.db made from MicroFlowReturn.sql.
    /// </summary>
    public class SiteFixture : IDisposable
    {
        /// <summary>
        /// Queue is a fresh temp folder per fixture, so queued bodies from earlier runs never
        /// appear in a test's search.
        /// </summary>
        public readonly string Root, Site, Queue, Url;
        public readonly AbstractDaoHelper Db;
        /// <summary>
        /// One client serves the polling, Call and the rate-limit test alike.
        /// </summary>
        public readonly HttpClient Http = new HttpClient { Timeout = TimeSpan.FromSeconds(120) };
        private readonly int _port;

        public SiteFixture()
        {
            Root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(Root, "serve-site.sh")))
                Root = Path.GetDirectoryName(Root.TrimEnd('/'));
            Site = Path.Combine(Root, "torrelio.MicroFlow.WebService");
            Queue = Path.Combine(Path.GetTempPath(), "mfws-" + Guid.NewGuid().ToString("N"));

            var dbPath = Path.Combine(Site, "App_Data", "MicroFlow.db");
            Directory.CreateDirectory(Path.GetDirectoryName(dbPath));
            Db = SQLiteDaoManager.Instance.GetDaoHelper(dbPath);
            // The schema script runs before the site starts, so the site finds its table on the
            // first request.
            Db.ExecuteNonQuery(File.ReadAllText(Path.Combine(Site, "MicroFlowReturn.sql")), null);

            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            _port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = $"http://127.0.0.1:{_port}/Service.asmx";

            // The script gets the site folder and the port; Script quotes each argument, so paths
            // with spaces stay whole.
            Script(Site, _port.ToString());
            var watch = Stopwatch.StartNew();
            // Polls the WSDL every 500 ms for up to 90 s; refused connections surface from .Result
            // as AggregateException and only mean "try again".
            while (watch.Elapsed < TimeSpan.FromSeconds(90))
            {
                try
                {
                    if (Http.GetAsync(Url + "?wsdl").Result.IsSuccessStatusCode)
                        return;
                }
                catch (AggregateException) { }
                Thread.Sleep(500);
            }
            // A constructor that throws hands no object back, so nothing else could call Dispose;
            // it is called here to stop the script's servers and delete the queue.
            Dispose();
            throw new TimeoutException("The site did not answer on " + Url);
        }

        private void Script(params string[] args)
        {
            var start = new ProcessStartInfo("bash", $"\"{Path.Combine(Root, "serve-site.sh")}\" " + string.Join(" ", args.Select(a => $"\"{a}\"")))
            { UseShellExecute = false, RedirectStandardOutput = true };
            // The variable is set only in the script's environment, so the site started by it
            // writes its queue into this fixture's temp folder.
            start.EnvironmentVariables["MSMQTRANSPORT_STORAGEDIRECTORY"] = Queue;
            using (var process = Process.Start(start))
            {
                // Output is drained before WaitForExit so that a full pipe cannot block the
                // script.
                process.StandardOutput.ReadToEnd();
                process.WaitForExit();
            }
        }

        /// <summary>Posts a SOAP 1.1 call of method with one string parameter; the MicroFlowMessageReturn it answers.</summary>
        public XElement Call(string method, string parameter, string value)
        {
            var envelope = "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>" +
                new XElement(XName.Get(method, "http://tempuri.org/"), new XElement(XName.Get(parameter, "http://tempuri.org/"), value)) +
                "</soap:Body></soap:Envelope>";
            var content = new StringContent(envelope, Encoding.UTF8, "text/xml");
            // SOAP 1.1 takes the action in a quoted SOAPAction header; the body element and
            // parameter use the tempuri.org namespace.
            content.Headers.Add("SOAPAction", $"\"http://tempuri.org/{method}\"");
            var response = Http.PostAsync(Url, content).Result;
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            // The <method>Result element holds the answer as escaped XML text, so its Value is
            // parsed a second time into the returned element.
            var result = XDocument.Parse(response.Content.ReadAsStringAsync().Result).Descendants(XName.Get(method + "Result", "http://tempuri.org/")).Single();
            return XElement.Parse(result.Value);
        }

        public long Insert(string protocol, string document, int status, int owner, int kind)
        {
            var parameters = new List<DbParameter> { new SQLiteParameter("P", protocol), new SQLiteParameter("D", document),
                new SQLiteParameter("S", status), new SQLiteParameter("O", owner), new SQLiteParameter("K", kind) };
            // last_insert_rowid in the same command gives the new row's ID, which Status takes to
            // read the row back.
            return long.Parse(Db.ExecuteScalar("INSERT INTO MICROFLOWRETURN (PROTOCOL, DOCUMENTDATA, STATUS, OWNERID, KIND) VALUES (@P, @D, @S, @O, @K); SELECT last_insert_rowid();", parameters));
        }

        public string Status(long id)
        {
            // The status comes back as text, which is why tests compare it with "0" or "1".
            return Db.ExecuteScalar("SELECT STATUS FROM MICROFLOWRETURN WHERE ID = @ID", new List<DbParameter> { new SQLiteParameter("ID", id) });
        }

        public void Dispose()
        {
            Script("stop", _port.ToString());
            Directory.Delete(Queue, true);
        }
    }

    /// <summary>
    /// Binds the name "site" to SiteFixture, so every test class in that collection shares one
    /// instance, made before the first test and disposed after the last.
    /// </summary>
    [CollectionDefinition("site")]
    public class SiteCollection : ICollectionFixture<SiteFixture>
    {
    }
}
