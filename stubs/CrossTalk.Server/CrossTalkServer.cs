// Stand-in for the CrossTalk ExchangeMessage SOAP web service (outside the repo), which the lorlaTra agent asks
// for its configuration. It answers every Send with a CrossTalk_Message whose header echoes the request's and
// carries ResponseCode 200, and keeps the requests it received. Run: CrossTalk.Server.exe http://127.0.0.1:8765/
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security;
using System.Text;
using System.Threading;
using System.Xml;

namespace CrossTalk.Server
{
    public class CrossTalkServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();

        public List<string> Requests { get; } = new List<string>();

        public CrossTalkServer(string prefix)
        {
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

                var envelope = new XmlDocument();
                using (var reader = new StreamReader(context.Request.InputStream))
                    envelope.LoadXml(reader.ReadToEnd());
                var message = envelope.SelectSingleNode("//*[local-name()='message']").InnerText;
                lock (Requests)
                    Requests.Add(message);

                var request = new XmlDocument();
                request.LoadXml(message);
                var header = request.SelectSingleNode("/CrossTalk_Message/CrossTalk_Header");
                var response = string.Format("<CrossTalk_Message><CrossTalk_Header>{0}<ResponseCode>200</ResponseCode></CrossTalk_Header><CrossTalk_Body><IsFoundXml>true</IsFoundXml></CrossTalk_Body></CrossTalk_Message>",
                    header.InnerXml.Replace("<ResponseCode>0</ResponseCode>", ""));

                var body = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>"
                    + "<SendResponse xmlns=\"http://tempuri.org/\"><SendResult>" + SecurityElement.Escape(response) + "</SendResult></SendResponse></soap:Body></soap:Envelope>");
                context.Response.ContentType = "text/xml; charset=utf-8";
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            _listener.Close();
        }

        public static void Main(string[] args)
        {
            using (new CrossTalkServer(args.Length > 0 ? args[0] : "http://127.0.0.1:8765/"))
            {
                Console.WriteLine("CrossTalk stand-in listening. Ctrl+C stops it.");
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
