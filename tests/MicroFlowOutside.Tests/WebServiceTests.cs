/*
 * Runs the WEBSERVICE step end to end against a SOAP site that the repository's serve-site.sh
 * script serves on a free loopback port. The test finds the repository root, reserves a port and
 * starts the site. It then runs two steps through Steps.Run, each with a WebServiceVO
 * configuration naming one method and ActionParam inputs. The checks cover the text and the XML
 * results, and the finally block stops the site whether or not the asserts pass.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace MicroFlowOutside.Tests
{
    public class WebServiceTests
    {
        /// <summary>
        /// Only the value is XML-escaped, so name and type must already be plain element text;
        /// Input("tentativa", "type_int", "3") gives an ActionParam whose Value is 3 and Type is
        /// type_int.
        /// </summary>
        private static string Input(string name, string type, string value) =>
            $"<ActionParam><Name>{name}</Name><Value>{System.Security.SecurityElement.Escape(value)}</Value><Type>{type}</Type></ActionParam>";

        [Fact]
        public void WebService_CompilesTheProxyFromTheWsdlAndCallsTheMethod()
        {
            // 059 writes the proxy into the Bin folder beside the folder of the component's dll.
            Directory.CreateDirectory(Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(typeof(torrelio.MicroFlow.Component.WebService.Process).Assembly.Location)), "Bin"));
            var root = AppDomain.CurrentDomain.BaseDirectory;
            // TrimEnd is needed because BaseDirectory ends in a separator, and GetDirectoryName of
            // "a/b/" returns "a/b" itself, so without it the loop would never move up.
            while (!File.Exists(Path.Combine(root, "serve-site.sh")))
                root = Path.GetDirectoryName(root.TrimEnd('/'));
            // Port 0 makes the OS pick a free loopback port; the listener is stopped at once so
            // the site can bind that port itself.
            var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            listener.Start();
            var port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            // Folder and port go as one string that bash splits on the space into two script
            // arguments.
            Site(root, "tests/MicroFlowOutside.Tests/Soap " + port);
            try
            {
                string Config(string method) => $"<WebServiceVO><Url>http://127.0.0.1:{port}/Service.asmx</Url><ServiceName>ReinfConsulta</ServiceName>" +
                    $"<MethodName>{method}</MethodName><UseSecurityProtocol>false</UseSecurityProtocol><UseProxy>false</UseProxy><TimeSpan>30</TimeSpan></WebServiceVO>";

                // Assert.Single fails unless the step yields exactly one result, so each call
                // checks the count as well as returning the item.
                var text = Assert.Single(Steps.Run(9, "WEBSERVICE", Config("ConsultarLote"),
                    "<ActionParams><Params>" + Input("tentativa", "type_int", "3") + Input("protocolo", "type_string", "1.2026.7") + "</Params></ActionParams>"));
                var xml = Assert.Single(Steps.Run(10, "WEBSERVICE", Config("ContarEventos"),
                    "<ActionParams><Params>" + Input("lote", "type_xml", "<lote><evento/><evento/></lote>") + "</Params></ActionParams>"));

                Assert.Equal("Lote 1.2026.7: consulta 3", text.Document);
                Assert.Equal(2, text.Kind);
                Assert.StartsWith("<retorno eventos=\"2\"", xml.Document);
            }
            finally
            {
                Site(root, "stop " + port);
            }
        }

        private static void Site(string root, string args)
        {
            // Standard output is read to the end before WaitForExit so that a full pipe cannot
            // block the script while the test waits on it.
            using (var process = Process.Start(new ProcessStartInfo("bash", "serve-site.sh " + args) { WorkingDirectory = root, UseShellExecute = false, RedirectStandardOutput = true }))
            {
                process.StandardOutput.ReadToEnd();
                process.WaitForExit();
            }
        }
    }
}
