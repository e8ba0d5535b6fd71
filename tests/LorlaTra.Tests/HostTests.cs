/*
 * Runs the lorlaTra host executable as a separate mono process in connector or agent mode, then
 * checks what it left on disk. RunHost copies the host build into a Bin folder under a per-test
 * temporary root and starts it. It then checks a condition every 250 ms for up to 60 s and kills
 * the process before the assertions run. The connector test prepares inputs, a stylesheet, a
 * schema, leftover files in a Processing folder and a file that blocks one input folder. The agent
 * test answers the host with an in-process CrossTalk server, and one test calls the XSLT helper
 * directly without a process.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Xunit;

namespace LorlaTra.Tests
{
    // lorlaTra client (062 through the host 071): the connector and the agent, each from a Bin folder of its own.
    public class HostTests : IDisposable
    {
        /// <summary>
        /// Each instance gets its own GUID-named root, so folders left by earlier runs never mix
        /// with this test's.
        /// </summary>
        private readonly string _root = Path.Combine(Path.GetTempPath(), "lorlatra-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            // IOException is swallowed so that a file still in use at cleanup doesn't fail a
            // finished test; any other exception still escapes.
            try { Directory.Delete(_root, true); } catch (IOException) { }
        }

        private static string HostBuild
        {
            // The host assembly is referenced by the test project, so its folder holds the whole
            // host build beside the test binaries.
            get { return Path.GetDirectoryName(typeof(lorlaTra.Client.Host.Program).Assembly.Location); }
        }

        /// <summary>Copies the host build into binDir, runs it in the given mode until done() holds (or 60 s), then kills it.</summary>
        private static void RunHost(string binDir, string mode, Func<bool> done)
        {
            Directory.CreateDirectory(binDir);
            // Every top-level file is copied except those of xunit and of the test assembly, so
            // the host starts from a Bin folder of its own; subfolders are not copied.
            foreach (var file in Directory.GetFiles(HostBuild).Where(f => !Path.GetFileName(f).StartsWith("xunit") && !Path.GetFileName(f).StartsWith("LorlaTra.Tests")))
                File.Copy(file, Path.Combine(binDir, Path.GetFileName(file)));

            // The mode is the host's only argument, and Bin is the working folder, so paths
            // relative to it resolve there.
            var start = new ProcessStartInfo("mono", "lorlaTra.Client.Host.exe " + mode) { WorkingDirectory = binDir, UseShellExecute = false };
            // MONO_IOMAP=all makes mono match file names case-insensitively and accept backslash
            // paths.
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (var process = Process.Start(start))
            {
                var watch = Stopwatch.StartNew();
                // Polling stops when done() holds, when 60 s have passed, or when the host exits
                // by itself. done() runs on this thread between sleeps, so it can also change
                // files while the host runs.
                while (!done() && watch.Elapsed < TimeSpan.FromSeconds(60) && !process.HasExited)
                    Thread.Sleep(250);
                // A host that is still running is killed, so no process outlives the test and
                // keeps files open in the root.
                if (!process.HasExited)
                    process.Kill();
            }
        }

        [Fact]
        public void ConnectorRoutesFilesAndSignalsFailures()
        {
            string connector = Path.Combine(_root, "Agent", "Activated", "Con_1");
            string input = Path.Combine(_root, "In"), output = Path.Combine(_root, "Out");
            string outputId = "7a1f3c2e-0000-4000-8000-000000000004";
            Directory.CreateDirectory(input);
            Directory.CreateDirectory(Path.Combine(connector, "Conf"));
            Directory.CreateDirectory(Path.Combine(connector, "Data", "Xslt"));
            Directory.CreateDirectory(Path.Combine(connector, "Data", "Xsd"));
            // blocker is a file, so the second action's input folder blocker/In can't exist, and
            // that action fails until done() deletes the file.
            File.WriteAllText(Path.Combine(_root, "blocker"), "a file where a folder is expected");
            File.WriteAllText(Path.Combine(connector, "Data", "Xslt", "doc.xslt"),
                "<xsl:stylesheet version=\"1.0\" xmlns:xsl=\"http://www.w3.org/1999/XSL/Transform\"><xsl:output encoding=\"utf-8\"/><xsl:template match=\"/nota\"><doc><xsl:value-of select=\"n\"/></doc></xsl:template></xsl:stylesheet>");
            File.WriteAllText(Path.Combine(connector, "Data", "Xsd", "doc.xsd"),
                "<xs:schema xmlns:xs=\"http://www.w3.org/2001/XMLSchema\"><xs:element name=\"doc\" type=\"xs:int\"/></xs:schema>");
            File.WriteAllText(Path.Combine(input, "a.xml"), "<nota><n>42</n></nota>");
            File.WriteAllText(Path.Combine(input, "d.xml"), "<nota><n>no number</n></nota>");
            File.WriteAllText(Path.Combine(input, "b.xml"), "<other/>");
            File.WriteAllText(Path.Combine(input, "c.xml"), "<nota><n>broken");
            // Left in the output's Processing folder by an earlier run: delivered again on start.
            string processing = Path.Combine(connector, "Data", "WorkFolder", outputId, "Processing");
            Directory.CreateDirectory(processing);
            // r.xml can be delivered, but s.xml can't, because a folder of that name is created in
            // the target.
            File.WriteAllText(Path.Combine(processing, "r.xml"), "<doc>7</doc>");
            File.WriteAllText(Path.Combine(processing, "s.xml"), "<doc>8</doc>");
            Directory.CreateDirectory(Path.Combine(output, "s.xml"));   // a folder holds s.xml's name in the target
            // One active manager on a 1000 ms timer runs both actions, and both feed the same
            // output. That output checks the regex, transforms with doc.xslt, validates the result
            // against doc.xsd and names files by the pattern; doubled braces are escapes in the
            // interpolated string.
            File.WriteAllText(Path.Combine(connector, "Conf", "Config.xml"), $@"<Connector id=""7a1f3c2e-0000-4000-8000-000000000001"" name=""Test"">
  <ActionManagers><ActionManager id=""7a1f3c2e-0000-4000-8000-000000000002"" name=""Main""><Active>true</Active><Timer>1000</Timer>
    <TransportActionIds><Id>7a1f3c2e-0000-4000-8000-000000000003</Id><Id>7a1f3c2e-0000-4000-8000-000000000005</Id></TransportActionIds></ActionManager></ActionManagers>
  <TransportActions>
    <TransportAction id=""7a1f3c2e-0000-4000-8000-000000000003""><ClassName>DirectoryTransportAction</ClassName>
      <InputDirectory><DirectoryName>{input}</DirectoryName><SearchPattern>*.xml</SearchPattern><Encoding>utf-8</Encoding></InputDirectory>
      <OutputDetail><GuidList><Guid>{outputId}</Guid></GuidList></OutputDetail></TransportAction>
    <TransportAction id=""7a1f3c2e-0000-4000-8000-000000000005""><ClassName>DirectoryTransportAction</ClassName>
      <InputDirectory><DirectoryName>{Path.Combine(_root, "blocker", "In")}</DirectoryName></InputDirectory>
      <OutputDetail><GuidList><Guid>{outputId}</Guid></GuidList></OutputDetail></TransportAction>
  </TransportActions>
  <OutputDirectories><OutputDirectory id=""{outputId}"" name=""Out"">
    <IsValidate>true</IsValidate><RegexValidate>^&lt;nota</RegexValidate><TargetDirectory>{output}</TargetDirectory>
    <IsTransformation>true</IsTransformation><XSLTName>doc.xslt</XSLTName><NameSchemaValidator>doc.xsd</NameSchemaValidator>
    <NamePattern>{{originalName}}_{{year}}{{month}}{{day}}{{extension}}</NamePattern><Encoding>utf-8</Encoding></OutputDirectory></OutputDirectories>
</Connector>");

            // Expected paths: a.xml becomes "a_", then today's yyyyMMdd, then ".xml". Files the
            // stylesheet or the schema rejects go to the output's Unprocessed folder under a
            // dd-MM-yy folder.
            string routed = Path.Combine(output, "a_" + DateTime.Now.ToString("yyyyMMdd") + ".xml");
            string unprocessed = Path.Combine(connector, "Data", "WorkFolder", outputId, "Unprocessed", DateTime.Now.ToString("dd-MM-yy"), "c.xml");
            string invalid = Path.Combine(Path.GetDirectoryName(unprocessed), "d.xml");
            string transfer = Path.Combine(_root, "Agent", "Transfer");
            string blocker = Path.Combine(_root, "blocker");
            // The recovered r.xml keeps its original name in the target instead of the
            // NamePattern, and s.xml goes straight to Unprocessed without a date folder.
            string recovered = Path.Combine(output, "r.xml"), unrecovered = Path.Combine(connector, "Data", "WorkFolder", outputId, "Unprocessed", "s.xml");
            RunHost(Path.Combine(connector, "Bin"), "connector", () =>
            {
                // Failure signals are .err files in Agent/Transfer. Deleting the blocker once the
                // first one appears lets the failing action succeed, and a second, restoring
                // signal is then expected.
                var signals = Directory.Exists(transfer) ? Directory.GetFiles(transfer, "*.err") : new string[0];
                if (signals.Length == 1 && File.Exists(blocker))
                    File.Delete(blocker);   // the failing action recovers on a later pass
                // The test is done only when all six expected files exist and there are exactly
                // two signals.
                return File.Exists(routed) && File.Exists(unprocessed) && File.Exists(invalid) && signals.Length == 2 && File.Exists(recovered) && File.Exists(unrecovered);
            });

            Assert.Contains("<doc>42</doc>", File.ReadAllText(routed));
            // Sorting by ordinal comparison keeps the check independent of the order GetFiles
            // returns.
            Assert.Equal(new[] { routed, recovered }, Directory.GetFiles(output, "*.xml").OrderBy(f => f, StringComparer.Ordinal));   // b.xml fails the output's regex, d.xml the XSD
            Assert.Equal("<doc>7</doc>", File.ReadAllText(recovered));
            // No r.xml.tmp may be left beside the delivered file.
            Assert.False(File.Exists(recovered + ".tmp"));
            Assert.Equal("<doc>8</doc>", File.ReadAllText(unrecovered));      // each attempt failed, so it went to Unprocessed
            // Processing must end up empty: one leftover went to the target and the other to
            // Unprocessed.
            Assert.Empty(Directory.GetFiles(processing));
            Assert.Equal("<nota><n>no number</n></nota>", File.ReadAllText(invalid));
            Assert.Equal("<nota><n>broken", File.ReadAllText(unprocessed));  // the XSLT could not read it
            var signals = Directory.GetFiles(transfer, "*.err").Select(File.ReadAllText).ToList();
            Assert.Equal(2, signals.Count);
            // Signals are records separated by ";", and each must name the id of the action whose
            // folder was blocked.
            Assert.All(signals, signal => Assert.Contains(";7a1f3c2e-0000-4000-8000-000000000005;", signal));
            Assert.Single(signals, signal => signal.Contains(";0;403;"));   // failed
            Assert.Single(signals, signal => signal.Contains(";1;100;"));   // restored
            // The third field is a timestamp in yyyy-MM-dd HH:mm:ss, parsed with the current
            // culture because the provider is null, and it must fall within the last 5 minutes.
            Assert.All(signals, signal => Assert.InRange(DateTime.Now - DateTime.ParseExact(signal.Split(';')[2], "yyyy-MM-dd HH:mm:ss", null), TimeSpan.Zero, TimeSpan.FromMinutes(5)));
            // The connector writes its default log in its own Log folder, and that log must hold
            // the quoted line naming a.xml.
            Assert.Contains("Arquivo: 'a.xml' será enviado", File.ReadAllText(Path.Combine(connector, "Log", "logdefault.txt")));
        }

        [Fact]
        public void XsltOutputWithoutNamespacesKeepsCDataContent()
        {
            Directory.CreateDirectory(_root);
            string xml = Path.Combine(_root, "n.xml"), xslt = Path.Combine(_root, "n.xslt");
            // The product text sits in a CDATA section with a bare "&", and the expected result
            // keeps it as a literal "&".
            File.WriteAllText(xml, "<nfeProc><NFe><infNFe><det nItem=\"1\"><infAdProd><![CDATA[lote 7 & caixa]]></infAdProd></det></infNFe></NFe></nfeProc>");
            File.WriteAllText(xslt, "<xsl:stylesheet version=\"1.0\" xmlns:xsl=\"http://www.w3.org/1999/XSL/Transform\"><xsl:output method=\"text\"/><xsl:template match=\"/\"><xsl:value-of select=\"//infAdProd\"/></xsl:template></xsl:stylesheet>");
            Assert.Equal("lote 7 & caixa", lorlaTra.Client.Core.Util.TransformerHelper.TransformXmlToXslt(xslt, xml, Encoding.UTF8, true).TrimStart('\uFEFF'));   // the output step removes the BOM
        }

        [Fact]
        public void AgentDeploysConnectorAndAsksForConfiguration()
        {
            // Conf starts empty, and Connector/Directory holds the template that the agent is
            // expected to copy into a deployed connector's Bin.
            string agent = Path.Combine(_root, "Agent");
            string connectorId = "7a1f3c2e-0000-4000-8000-000000000001";
            Directory.CreateDirectory(Path.Combine(agent, "Conf"));
            Directory.CreateDirectory(Path.Combine(agent, "Connector", "Directory"));
            File.WriteAllText(Path.Combine(agent, "Connector", "Directory", "template.txt"), "connector binaries");
            // The same random port goes into WebServiceURL and into the server, so the agent's
            // requests reach this test.
            int port = new Random().Next(20000, 40000);
            string config = $@"<Agent name=""A""><WebServiceURL>http://127.0.0.1:{port}/ExchangeMessage.asmx</WebServiceURL>
  <MonitorCredentials><EnterpriseId>7a1f3c2e-0000-4000-8000-0000000000e0</EnterpriseId><Token>t0k</Token></MonitorCredentials>
  <Connectors><Connector id=""{connectorId}"" name=""Dir""><Kind>directory</Kind><InRecovering>true</InRecovering></Connector></Connectors></Agent>";

            // A deployed connector is expected under Activated, in "Con_" followed by its id.
            string deployed = Path.Combine(agent, "Activated", "Con_" + connectorId);
            string transfer = Path.Combine(agent, "Transfer");
            using (var server = new CrossTalk.Server.CrossTalkServer($"http://127.0.0.1:{port}/"))
            {
                // Started before Conf/Config.xml is there: the agent waits for it.
                Stopwatch started = null;
                // started is set on the first poll, so the 3 s delay runs from then, and the
                // config is written only once. done() waits for a request at the server and an
                // .ERR file in Transfer.
                RunHost(Path.Combine(agent, "Bin"), "agent", () =>
                {
                    started = started ?? Stopwatch.StartNew();
                    if (started.Elapsed > TimeSpan.FromSeconds(3) && !File.Exists(Path.Combine(agent, "Conf", "Config.xml")))
                        File.WriteAllText(Path.Combine(agent, "Conf", "Config.xml"), config);
                    return server.Requests.Count > 0 && Directory.Exists(transfer) && Directory.GetFiles(transfer, "*.ERR").Any();
                });

                // The first request must carry process code 999 and the EnterpriseId and Token
                // from MonitorCredentials.
                Assert.Contains("<ProcessCode>999</ProcessCode>", server.Requests[0]);
                Assert.Contains("<EnterpriseId>7a1f3c2e-0000-4000-8000-0000000000e0</EnterpriseId>", server.Requests[0]);
                Assert.Contains("<Token>t0k</Token>", server.Requests[0]);
            }
            // The deployment is checked after the server is disposed: the template file is in the
            // connector's Bin, and the connector's Config.xml holds its Kind.
            Assert.Equal("connector binaries", File.ReadAllText(Path.Combine(deployed, "Bin", "template.txt")));
            Assert.Contains("<Kind>directory</Kind>", File.ReadAllText(Path.Combine(deployed, "Conf", "Config.xml")));
            // The single .ERR signal must hold the connector id followed by an empty field.
            Assert.Contains(connectorId + ";;", File.ReadAllText(Directory.GetFiles(transfer, "*.ERR").Single()));
            // The agent is also expected to create these four folders under its root.
            foreach (var folder in new[] { "Log", "Data", "Unprocessed", "Transport" })
                Assert.True(Directory.Exists(Path.Combine(agent, folder)), folder);
        }
    }
}
