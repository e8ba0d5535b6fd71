// Stand-in for the MIDAS SOAP web service (namespace http://simconsultas.com.br/, outside the repo) that the
// mapper function CallMidasWebService queries with ConsultaSincrona(chave, tipo, parametros). The real service
// looks the query up in its own sources; this one knows only the access keys it was started with: an unknown
// key gets an error reply (code 1), a known one gets back its query, <Consulta Tipo="..."> with one element per
// "NAME=value" pair of parametros (pairs split by ';', '&' or a line break).
// Run: MidasBR.Server.exe http://127.0.0.1:8766/ KEY1[,KEY2...]
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Linq;

namespace MidasBR.Server
{
    public class MidasServer : IDisposable
    {
        private static readonly XNamespace Ns = "http://simconsultas.com.br/";
        private static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        private readonly HttpListener _listener = new HttpListener();
        private readonly string[] _keys;

        public MidasServer(string prefix, params string[] keys)
        {
            _keys = keys;
            _listener.Prefixes.Add(prefix);
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try { context = _listener.GetContext(); }
                catch (Exception) { return; }

                XElement request;
                using (var reader = new StreamReader(context.Request.InputStream))
                    request = XDocument.Parse(reader.ReadToEnd()).Descendants(Ns + "ConsultaSincrona").Single();

                var body = Encoding.UTF8.GetBytes(new XDocument(new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Soap),
                    new XElement(Soap + "Body", new XElement(Ns + "ConsultaSincronaResponse",
                        new XElement(Ns + "ConsultaSincronaResult", Answer((string)request.Element(Ns + "chave"), (string)request.Element(Ns + "tipo"), (string)request.Element(Ns + "parametros"))))))).ToString());
                context.Response.ContentType = "text/xml; charset=utf-8";
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        private object[] Answer(string key, string type, string parameters)
        {
            if (!_keys.Contains(key))
                return new object[] { new XElement(Ns + "HasError", true), new XElement(Ns + "ErrorCode", 1), new XElement(Ns + "ErrorDesc", "Chave de acesso inválida") };

            var pairs = (parameters ?? string.Empty).Split(new[] { ';', '&', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(pair => pair.Split(new[] { '=' }, 2))
                .Select(pair => new XElement(Ns + XmlConvert.EncodeLocalName(pair[0].Trim()), pair.Length > 1 ? pair[1].Trim() : string.Empty));

            return new object[] { new XElement(Ns + "HasError", false), new XElement(Ns + "ErrorCode", 0), new XElement(Ns + "ErrorDesc", string.Empty),
                new XElement(Ns + "Consulta", new XAttribute("Tipo", type ?? string.Empty), pairs) };
        }

        public void Dispose()
        {
            _listener.Close();
        }

        public static void Main(string[] args)
        {
            using (new MidasServer(args.Length > 0 ? args[0] : "http://127.0.0.1:8766/", args.Length > 1 ? args[1].Split(',') : new string[0]))
            {
                Console.WriteLine("MIDAS stand-in listening. Ctrl+C stops it.");
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
