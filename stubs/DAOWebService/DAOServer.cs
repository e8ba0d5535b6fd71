// Stand-in for the DAO SOAP web service (dao.asmx, namespace http://tempuri.org/, outside the repo) that runs
// ExecuteQuery / ExecuteNonQuery for lorlaTra clients. Only the SQLite provider can run here: the command is run
// with the DBParams of dbParamsXml bound by name; any other provider gets a SOAP fault.
// Run: DAOWebService.exe http://127.0.0.1:52640/
using System;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Net;
using System.Security;
using System.Text;
using System.Threading;
using System.Xml;

namespace DAOWebService
{
    public class DAOServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();

        public DAOServer(string prefix)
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

                string body;
                try
                {
                    body = Handle(context.Request.InputStream);
                }
                catch (Exception ex)
                {
                    context.Response.StatusCode = 500;
                    body = "<soap:Fault><faultcode>soap:Server</faultcode><faultstring>" + SecurityElement.Escape(ex.Message) + "</faultstring></soap:Fault>";
                }
                var bytes = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\" "
                    + "xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\"><soap:Body>" + body + "</soap:Body></soap:Envelope>");
                context.Response.ContentType = "text/xml; charset=utf-8";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        private static string Handle(Stream input)
        {
            var envelope = new XmlDocument();
            envelope.Load(input);
            var call = (XmlElement)envelope.SelectSingleNode("//*[local-name()='Body']/*");
            Func<string, string> arg = name => call.SelectSingleNode("*[local-name()='" + name + "']")?.InnerText;

            if (arg("provider") != "Sqlite")
                throw new NotSupportedException("Only the Sqlite provider runs on this DAO service.");

            using (var connection = new SQLiteConnection(arg("connectionString")))
            using (var command = connection.CreateCommand())
            {
                connection.Open();
                command.CommandText = arg("commandText");
                var parameters = new XmlDocument();
                if (!string.IsNullOrEmpty(arg("dbParamsXml")))
                {
                    parameters.LoadXml(arg("dbParamsXml"));
                    foreach (XmlElement param in parameters.SelectNodes("/DBParams/DBParam"))
                        command.Parameters.AddWithValue(param["Name"].InnerText, param["Value"]?.InnerText);
                }

                if (call.LocalName == "ExecuteNonQuery")
                    return "<ExecuteNonQueryResponse xmlns=\"http://tempuri.org/\"><ExecuteNonQueryResult xsi:type=\"xsd:int\">"
                        + command.ExecuteNonQuery() + "</ExecuteNonQueryResult></ExecuteNonQueryResponse>";

                var dataSet = new DataSet();
                new SQLiteDataAdapter(command).Fill(dataSet);
                var xml = new StringWriter();
                dataSet.WriteXmlSchema(xml);
                dataSet.WriteXml(xml, XmlWriteMode.DiffGram);
                return "<ExecuteQueryResponse xmlns=\"http://tempuri.org/\"><ExecuteQueryResult>"
                    + xml.ToString().Replace("<?xml version=\"1.0\" encoding=\"utf-16\"?>", "").Replace("<diffgr:diffgram ", "<diffgr:diffgram xmlns=\"\" ") + "</ExecuteQueryResult></ExecuteQueryResponse>";
            }
        }

        public void Dispose()
        {
            _listener.Close();
        }

        public static void Main(string[] args)
        {
            using (new DAOServer(args.Length > 0 ? args[0] : "http://127.0.0.1:52640/"))
            {
                Console.WriteLine("DAO web service stand-in listening. Ctrl+C stops it.");
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
