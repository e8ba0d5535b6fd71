// Stand-in for the REINF batch service, which can't be had here: on loopback it receives an event batch (POST),
// gives it a protocoloEnvio, and answers the consult (GET .../{protocoloEnvio}) with the batch still in process for
// the first consultsInProcessing consults, then processed with the Id of each of its events. Status codes as 023 reads them: 1 in process, 2 processed, 3 error, 9 batch not found.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Linq;

namespace Reinf.BatchService
{
    public class BatchService
    {
        private readonly ConcurrentDictionary<string, string[]> _batches = new ConcurrentDictionary<string, string[]>();
        private readonly ConcurrentDictionary<string, int> _consults = new ConcurrentDictionary<string, int>();
        private readonly HttpListener _listener = new HttpListener();
        private readonly int _consultsInProcessing;
        private int _lastProtocol;

        public BatchService(int consultsInProcessing = 0)
        {
            _consultsInProcessing = consultsInProcessing;
        }

        public void Start(int port)
        {
            // Plain HTTP on loopback with no client certificate, whereas the real REINF service is
            // reached over HTTPS with a client certificate.
            _listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
            _listener.Start();
            new Thread(Listen) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            _listener.Close();
        }

        private void Listen()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try { context = _listener.GetContext(); }
                catch (Exception) { return; }

                string answer;
                if (context.Request.HttpMethod == "POST")
                    using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                        answer = Receive(reader.ReadToEnd());
                else
                    answer = Consult(context.Request.Url.Segments.Last().Trim('/'));

                var body = Encoding.UTF8.GetBytes(answer);
                context.Response.ContentType = "application/xml; charset=utf-8";
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        /// <summary>Keeps the batch's event Ids under a new protocol; a batch that is no XML or has no events is refused.</summary>
        public string Receive(string batch)
        {
            string[] eventIds;
            try
            {
                // Events are only collected by their Id attribute; neither the event schema nor
                // the events' digital signatures are checked, both of which the real service
                // validates.
                eventIds = XDocument.Parse(batch).Descendants().Where(e => e.Name.LocalName == "evento")
                    .Select(e => (string)e.Attribute("Id")).ToArray();
            }
            catch (XmlException e)
            {
                return Answer(3, "Lote rejeitado.", null, Occurrence("1", "XML do lote invalido: " + e.Message));
            }
            if (eventIds.Length == 0)
                return Answer(3, "Lote rejeitado.", null, Occurrence("2", "O lote nao contem eventos."));

            var protocol = string.Format("1.{0:yyyyMMdd}.{1}", DateTime.Now, Interlocked.Increment(ref _lastProtocol));
            _batches[protocol] = eventIds;
            return Answer(1, "Lote recebido com sucesso.", protocol, null);
        }

        public string Consult(string protocol)
        {
            string[] eventIds;
            if (!_batches.TryGetValue(protocol, out eventIds))
                return Answer(9, "Lote nao encontrado.", null, Occurrence("9", "Protocolo " + protocol + " desconhecido."));
            if (_consults.AddOrUpdate(protocol, 1, (key, count) => count + 1) <= _consultsInProcessing)
                return Answer(1, "Lote em processamento.", protocol, null);
            // Each event is reported as processed with only its Id, without the receipt number or
            // per-event occurrences that the real service returns.
            return Answer(2, "Lote processado.", protocol, null,
                new XElement("retornoEventos", eventIds.Select(id => new XElement("evento", new XAttribute("Id", id ?? "")))));
        }

        private static XElement Occurrence(string code, string description)
        {
            return new XElement("ocorrencias", new XElement("ocorrencia", new XElement("codigo", code), new XElement("descricao", description)));
        }

        private static string Answer(int code, string description, string protocol, XElement occurrences, XElement events = null)
        {
            return new XElement("Reinf", new XElement("retornoLoteEventosAssincrono",
                new XElement("status", new XElement("cdResposta", code), new XElement("descResposta", description), occurrences),
                protocol == null ? null : new XElement("dadosRecepcaoLote", new XElement("protocoloEnvio", protocol)),
                events)).ToString(SaveOptions.DisableFormatting);
        }
    }
}
