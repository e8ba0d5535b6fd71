using System.Linq;
using System.Threading.Tasks;
using log4net.Appender;
using log4net.Repository.Hierarchy;
using Xunit;

namespace MicroFlowOutside.Tests
{
    public class HeartbeatTests
    {
        [Fact]
        public void Heartbeat_SendsTheDocumentWithTheSampleMessageTypeAndPassesItOn()
        {
            var hierarchy = (Hierarchy)log4net.LogManager.GetRepository(typeof(torrelio.HB.Heartbeat).Assembly);
            var sent = new MemoryAppender();
            ((Logger)hierarchy.GetLogger("torrelio.HB")).AddAppender(sent);
            hierarchy.Configured = true;

            var bag = Steps.Run(new torrelio.MicroFlow.Component.HeartbeatComponent.Process(), "<HeartbeatVO><MessageType>4</MessageType></HeartbeatVO>", "lote 10 parado");

            Assert.False(bag.HasErrors, bag.Exception?.ToString());
            Assert.Equal("lote 10 parado", bag.OutputProcess.Document);
            Assert.Contains("Heartbeat message [High]: lote 10 parado", sent.GetEvents().Select(e => e.RenderedMessage));
        }
    }

    public class ReinfTests
    {
        private const string Batch = "<Reinf xmlns=\"http://www.reinf.esocial.gov.br/schemas/envioLoteEventosAssincrono/v1_00_00\"><envioLoteEventos>" +
            "<eventos><evento Id=\"ID1012345678000002026121400000000000001\"><Reinf /></evento></eventos></envioLoteEventos></Reinf>";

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
                var sending = Task.Run(() => Steps.Run(new torrelio.MicroFlow.Component.WebServiceRest.Process(), config, Input(Batch)));
                var refused = Steps.Run(new torrelio.MicroFlow.Component.WebServiceRest.Process(), config, Input("<Reinf><envioLoteEventos /></Reinf>"));
                var sent = sending.Result;

                Assert.False(sent.HasErrors, sent.OutputProcess.Document);
                Assert.Contains("<cdResposta>2</cdResposta>", sent.OutputProcess.Document);
                Assert.Contains("ID1012345678000002026121400000000000001", sent.OutputProcess.Document);
                Assert.True(refused.HasErrors);
                Assert.Equal("2: O lote nao contem eventos.", refused.OutputProcess.Document);
            }
            finally
            {
                service.Stop();
            }
        }

        private static int FreePort()
        {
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
        public void XmlSign_ReportsACertificateMissingFromTheStore()
        {
            var bag = Steps.Run(new torrelio.MicroFlow.Component.XmlSign.Process(),
                "<SignInformationVO><CertificateName>Nenhum Certificado</CertificateName><XPathId>//infEvento/@id</XPathId></SignInformationVO>",
                "<Reinf><infEvento id=\"ID1\" /></Reinf>");

            Assert.True(bag.HasErrors);
            Assert.Contains("Certificado 'Nenhum Certificado' não encontrado no sistema.", bag.OutputProcess.Document);
        }
    }

    public class SqlServerTests
    {
        [Fact]
        public void SqlServer_ReportsTheConnectionErrorWithoutCountingAnAttempt()
        {
            var bag = Steps.Run(new torrelio.MicroFlow.Component.SQLServer.Process(),
                "<SQLServerVO><ConnectionString>Server=127.0.0.1,1;Database=reinf;User Id=sa;Password=x;Connect Timeout=2</ConnectionString>" +
                "<Query>SELECT 1</Query><CommandType>SCALAR</CommandType></SQLServerVO>", "<evento/>");

            Assert.True(bag.HasErrors);
            Assert.IsType<System.Data.SqlClient.SqlException>(bag.Exception);
            Assert.Equal(0, bag.Attempts);
        }
    }
}
