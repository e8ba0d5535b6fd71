/*
 * Runs the remaining components through Steps.Run, one step per test: heartbeat, REST web service,
 * XML signing and SQL Server. Each test checks the kind handed on, 2 on success and 3 on error,
 * and the document that goes with it. The REST test runs a local BatchService on a free port. The
 * signing tests use the certificate that Steps.EnsureTestCertificate installs.
 */
using System.IO;
using System.Threading.Tasks;
using Xunit;

namespace MicroFlowOutside.Tests
{
    public class HeartbeatTests
    {
        [Fact]
        public void Heartbeat_SendsTheDocumentWithTheSampleMessageTypeAndPassesItOn()
        {
            // File.Delete does not throw when the file is missing. Deleting first means the log
            // holds only this run's entries.
            File.Delete(torrelio.HB.Heartbeat.LogFile);

            var passed = Assert.Single(Steps.Run(5, "HEARTBEAT", "<HeartbeatVO><MessageType>4</MessageType></HeartbeatVO>", "lote 10 parado"));

            Assert.Equal(2, passed.Kind);
            Assert.Equal("lote 10 parado", passed.Document);
            // The expected line ends in " [High]" followed by the document text.
            Assert.EndsWith(" [High] lote 10 parado", File.ReadAllText(torrelio.HB.Heartbeat.LogFile).TrimEnd());
        }
    }

    public class ReinfTests
    {
        /// <summary>
        /// The consult result must echo the Id of this batch's one event.
        /// </summary>
        private const string Batch = "<Reinf xmlns=\"http://www.reinf.esocial.gov.br/schemas/envioLoteEventosAssincrono/v1_00_00\"><envioLoteEventos>" +
            "<eventos><evento Id=\"ID1012345678000002026121400000000000001\"><Reinf /></evento></eventos></envioLoteEventos></Reinf>";

        /// <summary>
        /// Escape lets the batch XML travel as text inside the Value element.
        /// </summary>
        private static string Input(string batch) =>
            "<ActionParams><Params><ActionParam><Name>message</Name><Value>" + System.Security.SecurityElement.Escape(batch) + "</Value></ActionParam></Params></ActionParams>";

        [Fact]
        public void WebServiceRest_SendsTheBatchAndReturnsTheConsult()
        {
            Steps.EnsureTestCertificate();
            var service = new Reinf.BatchService.BatchService();
            var port = FreePort();
            service.Start(port);
            try
            {
                var config = $"<WebServiceRestVO><Url>http://127.0.0.1:{port}/lotes</Url><UrlConsulta>http://127.0.0.1:{port}/lotes</UrlConsulta>" +
                    $"<MethodType>POST</MethodType><RequestFormat>XML</RequestFormat><UseProxy>false</UseProxy><CertificateName>{Steps.CertificateName}</CertificateName></WebServiceRestVO>";

                // Each run waits 20 s before its consult, so the two run side by side.
                var sending = Task.Run(() => Assert.Single(Steps.Run(6, "WEBSERVICEREST", config, Input(Batch))));
                // The batch without events runs on this thread while the full batch runs in the
                // Task.
                var refused = Assert.Single(Steps.Run(6, "WEBSERVICEREST", config, Input("<Reinf><envioLoteEventos /></Reinf>")));
                // Result blocks until the first run ends. An assertion failure inside the Task
                // surfaces here as an AggregateException.
                var sent = sending.Result;

                Assert.Equal(2, sent.Kind);
                Assert.Contains("<cdResposta>2</cdResposta>", sent.Document);
                Assert.Contains("ID1012345678000002026121400000000000001", sent.Document);
                Assert.Equal(3, refused.Kind);
                // The error document is the response code, a colon, and the service's message.
                Assert.Equal("2: O lote nao contem eventos.", refused.Document);
            }
            finally
            {
                // The service stops even when an assertion above fails.
                service.Stop();
            }
        }

        private static int FreePort()
        {
            // Binding port 0 gets a free port from the OS, and stopping the listener releases it
            // for the service.
            var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            listener.Start();
            var port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }

    public class XmlSignTests
    {
        [Fact]
        public void XmlSign_SignsTheReferencedElementWithTheCertificate()
        {
            Steps.EnsureTestCertificate();
            var signed = Assert.Single(Steps.Run(7, "XMLSIGN",
                $"<SignInformationVO><CertificateName>{Steps.CertificateName}</CertificateName><XPathId>//infEvento/@id</XPathId></SignInformationVO>",
                "<Reinf><infEvento id=\"ID1\"><nrInsc>12345678</nrInsc></infEvento></Reinf>"));

            // The document becomes the failure message, so a signing error shows its text.
            Assert.True(signed.Kind == 2, signed.Document);
            // PreserveWhitespace keeps the text exactly as it was signed, because changed
            // whitespace would change the digest.
            var document = new System.Xml.XmlDocument { PreserveWhitespace = true };
            document.LoadXml(signed.Document);
            var signature = new System.Security.Cryptography.Xml.SignedXml(document);
            signature.LoadXml((System.Xml.XmlElement)document.GetElementsByTagName("Signature", System.Security.Cryptography.Xml.SignedXml.XmlDsigNamespaceUrl)[0]);
            // The reference points at the element whose id attribute the XPathId selected.
            Assert.Equal("#ID1", ((System.Security.Cryptography.Xml.Reference)signature.SignedInfo.References[0]).Uri);
            // The second argument, true, checks only the signature against this certificate's key,
            // with no chain validation, so a self-signed certificate passes.
            Assert.True(signature.CheckSignature(torrelio.MicroFlow.Util.CertificateLoader.LoadX509Certificate(Steps.CertificateName), true));
        }

        [Fact]
        public void XmlSign_ReportsACertificateMissingFromTheStore()
        {
            var failed = Assert.Single(Steps.Run(7, "XMLSIGN",
                "<SignInformationVO><CertificateName>Nenhum Certificado</CertificateName><XPathId>//infEvento/@id</XPathId></SignInformationVO>",
                "<Reinf><infEvento id=\"ID1\" /></Reinf>"));

            Assert.Equal(3, failed.Kind);
            // The error document names the certificate that was not found.
            Assert.Contains("Certificado 'Nenhum Certificado' não encontrado no sistema.", failed.Document);
        }
    }

    public class SqlServerTests
    {
        [Fact]
        public void SqlServer_ReportsTheConnectionErrorWithoutCountingAnAttempt()
        {
            // A connection error is no counted attempt, so the step goes straight to its error step.
            var failed = Assert.Single(Steps.Run(8, "SQLSERVER",
                "<SQLServerVO><ConnectionString>Server=127.0.0.1,1;Database=reinf;User Id=sa;Password=x;Connect Timeout=2</ConnectionString>" +
                "<Query>SELECT 1</Query><CommandType>SCALAR</CommandType></SQLServerVO>", "<evento/>"));

            // Nothing answers on port 1, and Connect Timeout=2 bounds the wait. The step goes to
            // kind 3 even though Steps.Run gives it Attempts="3".
            Assert.Equal(3, failed.Kind);
            // The error step receives the input document unchanged.
            Assert.Equal("<evento/>", failed.Document);
        }
    }
}
