/*
 * Turns XML documents into a mapper's target format and offers XPath and XSLT lookups over XML
 * text. Before parsing, each document goes through the same fixed chain of text passes:
 * indentation, declaration, namespace removal, escaping of infCpl, infAdProd and infAdFisco text,
 * and CDATA removal. After that, the mapper's parse, map and build stages run in turn, and the
 * first stage that reports an error stops the chain. Mapper definitions come from a remote
 * messaging cache and are kept in the singleton's _mappers field. Compiled stylesheets are kept in
 * a static per-path dictionary.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Xsl;
using lorlaTra.Client.Core.Controller.Logger;
using lorlaTra.Client.Interface.Model.Credentials;
using PSystem.Infinitri.Messaging;
using PSystem.Infinitri.Messaging.Mapping;
using PSystem.Infinitri.Messaging.Parse;
using PSystem.Infinitri.Messaging.Util;
using System.Linq;
using System.Xml.Linq;
using LoadOptions = System.Xml.Linq.LoadOptions;
using System;

namespace lorlaTra.Client.Core.Util
{
    public class TransformerHelper
    {
	    /// <summary>
	    /// This lock guards both the lazy creation of the singleton and the whole of
	    /// ExecuteMappingDocument, so mapping runs go one at a time.
	    /// </summary>
	    private static volatile object _lockObj = new object();
	    private static TransformerHelper _instance;
	    /// <summary>
	    /// Compiled stylesheets are keyed by the exact path string. Entries are added once and
	    /// never removed, and two spellings of the same file get separate entries.
	    /// </summary>
	    private static readonly Dictionary<string, XslCompiledTransform> xslts = new Dictionary<string, XslCompiledTransform>();
	    /// <summary>
	    /// Set by the first successful load and then reused whatever server is passed later. It
	    /// stays null while every load fails, so each later call tries the server again.
	    /// </summary>
	    private List<Mapper> _mappers;
	    private TransformerHelper() {}

	    public static TransformerHelper Instance
	    {
		    get
		    {
			    lock (_lockObj)
			    {
				    if (_instance == null) _instance = new TransformerHelper();
				    return _instance;
			    }
		    }
	    }

	    /// <summary>
	    /// Loads and compiles a stylesheet the first time its path is requested, under a lock on
	    /// the type, so concurrent callers share one compiled instance. If Load throws, nothing is
	    /// cached and the next call tries again.
	    /// </summary>
	    private static XslCompiledTransform GetXslTransform(string path)
        {
            lock (typeof (TransformerHelper))
            {
                if (!xslts.ContainsKey(path))
                {
                    var t = new XslCompiledTransform();
                    t.Load(path);
                    xslts.Add(path, t);
                }
                return xslts[path];
            }
        }

	    /// <summary>
	    /// Once a list is cached, LoadMappers returns it without contacting any server, so after
	    /// the first success this returns true for any argument. It returns false when the load
	    /// throws or the cache yields no list.
	    /// </summary>
	    public bool IsRunningServerMapper(string server)
        {
            var mappers = LoadMappers(server);
            return mappers != null;
        }

	    /// <summary>
	    /// LoadMappers' return value is ignored here; the field it sets is read instead, so the
	    /// result is null when loading fails.
	    /// </summary>
	    public List<Mapper> GetMappers(string server="")
	    {
	        if (_mappers != null) return _mappers;
            LoadMappers(server);
            return _mappers;
        }

	    /// <summary>
	    /// Matches InfinitriName by exact, case-sensitive string equality. Returns null when no
	    /// mapper has that id or the mappers could not be loaded.
	    /// </summary>
	    public Mapper GetMapper(string mapperId, string server="")
	    {
	        if (_mappers == null) _mappers = LoadMappers(server);
	        if (_mappers != null) return _mappers.FirstOrDefault(mapper => mapper.InfinitriName == mapperId);
	        return null;
	    }

	    /// <summary>
	    /// Only a call made while _mappers is null contacts the server. Exceptions from the cache's
	    /// GetMappers are logged at debug level and reported as null, leaving the field null for a
	    /// retry.
	    /// </summary>
	    private List<Mapper> LoadMappers(string server)
	    {
	        
	        try
	        {
                LogHelper.Debug("Iniciando busca de mapeamentos no servidor: {0}", server);
                if (_mappers == null)
	            {
	                var remoteCache = CreateMessagingRemoteCache(server);
	                if (remoteCache != null)
	                    _mappers = remoteCache.GetMappers();
	            }
	            return _mappers;
	        }
	        catch (Exception e)
	        {
	            LogHelper.Debug("Erro ao buscar os mappers. Mensagem: {0}", e.Message);
	            return null;
	        }
	    }

        /// <summary>
        /// Splits the server text on ':'. For "host:8080" it initializes with host "host" and port
        /// 8080. "host" alone, or "host:0", leaves the port at 0 and passes the whole string to the
        /// one-argument Initialize. A non-numeric port, a null server or a failing Load is logged
        /// and gives null.
        /// </summary>
        private MessagingRemoteCache CreateMessagingRemoteCache(string server)
	    {
	        try
	        {
	            int port = 0;
	            string[] split = server.Split(':');
	            if (split.Length > 1) port = Convert.ToInt32(split[1]);
	            MessagingRemoteCache remoteCache = MessagingRemoteCache.GetInstance();

                if (port.Equals(0))
                    remoteCache.Initialize(server);
                else
                    remoteCache.Initialize(split[0], port);

                // Load runs only after Initialize has set the address, and the cache is handed
                // back only when both succeeded.
                remoteCache.Load();
                return remoteCache;
	        }
	        catch (Exception e)
	        {
	            LogHelper.Debug("Não foi possivel carregar o RemoteCache, servidor indiponível. Mensagem: {0}", e.Message);
                return null;
	        }
	    }

	    /// <summary>
	    /// On the first stage error, SetErrorMessages logs every error and returns either the
	    /// output of a retried run or an empty string. On success it returns the target parser's
	    /// serialized output.
	    /// </summary>
	    public string ExecuteMappingDocument(Mapper mapper, string document)
        {
            lock (_lockObj)
            {
                document = IndentXMLString(document);
                // A declaration is only inserted when the trimmed text looks like markup and does
                // not already begin with one, so the result never carries two declarations.
                if (document.Trim().StartsWith("<") && document.Trim().EndsWith(">") && !document.Trim().StartsWith("<?xml"))
                    document = InsertDeclaration(document);
                // The order matters: namespaces go first so the unprefixed XPath paths in the
                // later steps can match, and CDATA markers are removed before the infAdProd pass.
                document = RemoveNamespaces(document);
                document = ChangeInfCplValues(document);
                document = RemoveCDataTag(document);
                document = ChangeInfAdProdValues(document);
                document = ChangeInfIdFiscoValues(document);
                // mapper.Maps is given this same parser instance after parsing, and the finished
                // output is read from mapper.TargetParser.
                Parser parser = mapper.Source.Parser();

                Result res = parser.Parse(document);
                if (res.HasError())
                {
                    return SetErrorMessages(res, mapper, document);
                }

                Result resMap = mapper.Maps(parser);
                if (resMap.HasError())
                {
                    return SetErrorMessages(resMap, mapper, document);
                }

                Result resBuild = mapper.TargetParser.Build();
                if (resBuild.HasError())
                {
                    return SetErrorMessages(resBuild, mapper, document);
                }

                return mapper.TargetParser.SourceString();
            }
        }

        /// <summary>
        /// Runs the same normalization and parse-map-build chain as ExecuteMappingDocument, but
        /// takes no lock and logs nothing. It returns an empty string on any stage error, and
        /// SetErrorMessages calls it as its retry.
        /// </summary>
        public string ExecuteMappingDocumentException(Mapper mapper, string document)
        {
                document = IndentXMLString(document);
                if (document.Trim().StartsWith("<") && document.Trim().EndsWith(">") && !document.Trim().StartsWith("<?xml"))
                    document = InsertDeclaration(document);
                document = RemoveNamespaces(document);
                document = ChangeInfCplValues(document);
                document = RemoveCDataTag(document);
                document = ChangeInfAdProdValues(document);
                document = ChangeInfIdFiscoValues(document);
                Parser parser = mapper.Source.Parser();
                Result res = parser.Parse(document);
                if (res.HasError())
                {
                    return string.Empty;
                }

                Result resMap = mapper.Maps(parser);
                if (resMap.HasError())
                {
                    return string.Empty;
                }

                Result resBuild = mapper.TargetParser.Build();
                if (resBuild.HasError())
                {
                    return string.Empty;
                }

                return mapper.TargetParser.SourceString();
         
        }

	    /// <summary>
	    /// Reformats well-formed XML with indentation by loading it into an XmlDocument and writing
	    /// it back out. If loading fails, the input is returned unchanged, so malformed text
	    /// continues through the later passes as it was.
	    /// </summary>
	    private static string IndentXMLString(string xml)
        {
            using (var stream = new MemoryStream())
            {
                using (var writer = new XmlTextWriter(stream, Encoding.UTF8))
                {
                    // A null resolver means no external DTDs or entities are fetched while the
                    // text is loaded.
                    var doc = new XmlDocument { XmlResolver = null };
                    try
                    {
                        doc.LoadXml(xml);
                        writer.Formatting = Formatting.Indented;
                        doc.WriteContentTo(writer);
                        writer.Flush();
                        // The stream is rewound so the reader sees all the written output from the
                        // start.
                        stream.Seek(0, SeekOrigin.Begin);
                        var reader = new StreamReader(stream);
                        return reader.ReadToEnd();
                    }
                    catch (Exception)
                    {
                        return xml;
                    }
                }
            }
        }

        /// <summary>
        /// Only the first nfeProc/NFe/infNFe/infAdic/infCpl match is changed, but the document is
        /// written back out whether or not that node exists. Because whitespace is not preserved on
        /// load and the writer uses default settings, the result has no indentation. Any load or
        /// write error returns the text as received.
        /// </summary>
        private static string ChangeInfCplValues(string document)
        {
            try
            {
                var myDoc = new XmlDocument { XmlResolver = null };
                myDoc.LoadXml(document);

                try
                {
                    // The format string has no placeholders, so this is the path unchanged.
                    // Starting from the document node, descendant:: lets the chain begin at any
                    // nfeProc element, the root included.
                    string infCplXpath = string.Format("descendant::nfeProc/NFe/infNFe/infAdic/infCpl");
                    var node = myDoc.SelectSingleNode(infCplXpath);
                    if (node != null)
                    {
                        // ">" is replaced before "<". Through InnerText these become literal
                        // "&gt;"/"&lt;" text, which the serializer escapes again (for example
                        // "&amp;gt;").
                        node.InnerText = node.InnerText.Replace(">", "&gt;");
                        node.InnerText = node.InnerText.Replace("<", "&lt;");
                    }

                    using (var strWrite = new StringWriter())
                    {
                        using (var writer = XmlWriter.Create(strWrite))
                        {
                            myDoc.WriteTo(writer);
                            writer.Flush();
                            document = strWrite.GetStringBuilder().ToString();
                        }
                    }
                }
                catch
                {

                }

                return document;
            }
            catch
            {
                return document;
            }
        }

        /// <summary>
        /// Applies the same pass as ChangeInfCplValues to infAdic/infAdFisco, again changing only
        /// the first match and returning the input if anything throws.
        /// </summary>
        private static string ChangeInfIdFiscoValues(string document)
        {
            try
            {
                var myDoc = new XmlDocument { XmlResolver = null };
                myDoc.LoadXml(document);

                try
                {
                    string infCplXpath = string.Format("descendant::nfeProc/NFe/infNFe/infAdic/infAdFisco");
                    var node = myDoc.SelectSingleNode(infCplXpath);
                    if (node != null)
                    {
                        node.InnerText = node.InnerText.Replace(">", "&gt;");
                        node.InnerText = node.InnerText.Replace("<", "&lt;");
                    }

                    using (var strWrite = new StringWriter())
                    {
                        using (var writer = XmlWriter.Create(strWrite))
                        {
                            myDoc.WriteTo(writer);
                            writer.Flush();
                            document = strWrite.GetStringBuilder().ToString();
                        }
                    }
                }
                catch
                {

                }

                return document;
            }
            catch
            {
                return document;
            }
        }

	    /// <summary>
	    /// First removes every namespace-declaration attribute from the parsed tree, then strips
	    /// any remaining xmlns and xsi attribute text line by line. Elements keep their namespace
	    /// in their names, so serialization can write xmlns attributes back, and the text pass
	    /// catches those. XDocument.ToString leaves out the XML declaration, so the one inserted
	    /// earlier does not survive this step.
	    /// </summary>
	    public static string RemoveNamespaces(string document)
	    {
	        try
	        {
	            var doc = XDocument.Parse(document, LoadOptions.PreserveWhitespace);
	            doc.Descendants().Attributes().Where(a => a.IsNamespaceDeclaration).Remove();

	            var reader = new StringReader(doc.ToString());
	            var writer = new StringBuilder();
	            string line;
	            while ((line = reader.ReadLine()) != null)
	            {
	                try
	                {
	                    if (!string.IsNullOrEmpty(line))
	                    {
                            // If either strip throws, AppendLine is skipped and that line is
                            // missing from the output.
                            line = RemoveXmlns(line);
                            line = RemoveXsi(line);
	                    }

	                    writer.AppendLine(line);
	                }
	                catch (Exception)
	                {
	                }
	            }

                return writer.ToString();
	        }
	        catch(Exception)
	        {
	            // If parsing fails, the whole pass is skipped and the text is returned as
	            // received.
	            return document;
	        }
        }

        /// <summary>
        /// Removes each span from "xmlns" through the second double quote after it. For example,
        /// &lt;a xmlns:p="u" b="1"&gt; becomes &lt;a  b="1"&gt;. Matching is on raw text, so any
        /// occurrence of xmlns on the line is cut the same way. When no closing quote follows,
        /// index moves on by one and the search continues.
        /// </summary>
        private static string RemoveXmlns(string line)
        {
            var index = 0;
            while(index != -1)
            {
                index = line.IndexOf("xmlns", index, StringComparison.Ordinal);
                if (index != -1)
                {
                    var finalIndex = line.IndexOf("\"", index, StringComparison.Ordinal);
                    finalIndex = line.IndexOf("\"", ++finalIndex, StringComparison.Ordinal);
                    if(finalIndex > index)
                        line = line.Remove(index, finalIndex - index + 1);
                    else
                        index++;
                }
            }

	        return line;
	    }

        /// <summary>
        /// Works like RemoveXmlns for "xsi". For example, xsi:schemaLocation="x y" is cut up to and
        /// including its closing quote. Any occurrence of xsi on the line counts, not only
        /// attribute prefixes.
        /// </summary>
        private static string RemoveXsi(string line)
        {
            var index = 0;
            while(index != -1)
            {
                index = line.IndexOf("xsi", index, StringComparison.Ordinal);
                if (index != -1)
                {
                    var finalIndex = line.IndexOf("\"", index, StringComparison.Ordinal);
                    finalIndex = line.IndexOf("\"", ++finalIndex, StringComparison.Ordinal);
                    if(finalIndex > index)
                        line = line.Remove(index, finalIndex - index + 1);
                    else
                        index++;
                }
            }

	        return line;
	    }

        private static string ChangeInfAdProdValues(string document)
        {
            try
            {
                var itensTot = 0;
                var myDoc = new XmlDocument { XmlResolver = null };
                myDoc.LoadXml(document);

                const string xPathDets = "/nfeProc/NFe/infNFe/det";

                
	            if (myDoc.DocumentElement != null)
	            {
                    var dets = myDoc.DocumentElement.SelectNodes(xPathDets);

                    if(dets != null)
                        itensTot = dets.Count;
                }

                for(int j=1; j<=itensTot; j++)
	            {
                    // Evaluated from the document node, this relative path reaches the same
                    // elements as the absolute path used for counting.
                    var xPathInfAdProd = string.Format("nfeProc/NFe/infNFe/det[@nItem={0}]/infAdProd", j);
                    string infCplXpath = xPathInfAdProd;
                    var node = myDoc.SelectSingleNode(infCplXpath);

                    if (node != null)
                    {
	                    node.InnerText = node.InnerText.Replace(">", "&gt;");
	                    node.InnerText = node.InnerText.Replace("<", "&lt;");
                    }
                }

                using (var strWrite = new StringWriter())
                {
                    using (var writer = XmlWriter.Create(strWrite))
                    {
                        myDoc.WriteTo(writer);
                        writer.Flush();
                        document = strWrite.GetStringBuilder().ToString();
                    }
                }
            }
            catch
            {

            }

            return document;
        }

        /// <summary>
        /// Runs the same normalization and parse step as ExecuteMappingDocument, with no mapping or
        /// building, then reads the parser's element for xPath. Parse errors are logged and give an
        /// empty string. Exceptions are logged and rethrown.
        /// </summary>
        public string GetSingleElementByName(Mapper mapper, string document, string xPath)
        {
            try
            {
                LogHelper.Info("Iniciando busca do elemento: {0}", xPath);
                document = IndentXMLString(document);
                if (document.Trim().StartsWith("<") && document.Trim().EndsWith(">") && !document.Trim().StartsWith("<?xml"))
                    document = InsertDeclaration(document);
                document = RemoveNamespaces(document);
                document = ChangeInfCplValues(document);
                document = RemoveCDataTag(document);
                document = ChangeInfAdProdValues(document);
                document = ChangeInfIdFiscoValues(document);
                Parser parser = mapper.Source.Parser();
                Result res = parser.Parse(document);
                if (res.HasError())
                {
                    SetErrorMessages(res);
                    return string.Empty;
                }
                return parser.GetSingleElementByName(xPath).Value;
            }
            catch (Exception ex)
            {
                string message = string.Format("Erro ao capturar elemento {0}. Erro: {1}", xPath, ex.Message);
                LogHelper.Error(message);
                throw;
            }
        }

	    /// <summary>
	    /// Returns the inner text of the first element named nodeRoot whose text is not empty, in
	    /// document order. Unparsable input or no match gives an empty string. The name is compared
	    /// with the qualified name, so a prefixed element must be given with its prefix.
	    /// </summary>
	    public string GetSingleElementByName(string contentsException, string nodeRoot)
        {
            var xmlDocument = new XmlDocument { XmlResolver = null };
            var value = string.Empty;
            try
            {
                xmlDocument.LoadXml(contentsException);
                var xmlNodeList = xmlDocument.GetElementsByTagName(nodeRoot);
                foreach (XmlNode node in xmlNodeList)
                {
                    value = node.InnerText;
                    if (!string.IsNullOrEmpty(value))
                    {
                        break;
                    }
                }
            }
            catch (Exception)
            {
                value = string.Empty;
            }

            return value;
        }

        /// <summary>
        /// Worked example: in x&lt;![CDATA[a&lt;b]]&gt;y the section starts at 1 and "]]&gt;" at
        /// 13. totalChars = 13 - 1 + 3 = 15 covers the whole section, and Substring(10, 3) takes
        /// "a&lt;b" from between the 9-character opener and the 3-character closer. The result is
        /// xa&amp;lt;by.
        /// </summary>
        public static string RemoveCDataTag(string document)
        {
            var selectedIndex = 0;
            var hasCDataTag = true;
            while (hasCDataTag)
            {
                // Replaces each CDATA section with its content, escaped as element text, so only
                // the markers go. With no closing "]]>", endIndex is -1 and Substring throws, and
                // the exception reaches the caller.
                var startIndex = document.IndexOf("<![CDATA[", selectedIndex, StringComparison.Ordinal);
                if (startIndex > -1)
                {
                    var endIndex = document.IndexOf("]]>", startIndex, StringComparison.Ordinal);
                    var totalChars = endIndex - startIndex + 3;
                    // The ampersand is escaped before < and > so the ampersands those two
                    // replacements add are not escaped a second time.
                    var content = document.Substring(startIndex + 9, totalChars - 12).Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;");
                    document = document.Remove(startIndex, totalChars).Insert(startIndex, content);
                    // Searching resumes after the inserted content.
                    selectedIndex = startIndex + content.Length;
                }
                else
                    hasCDataTag = false;
            }

            return document;
        }

        /// <summary>
        /// Removes only these six exact declaration spellings, wherever they appear, then puts a
        /// UTF-8 declaration at the front. Declarations written any other way stay where they are.
        /// </summary>
        private static string InsertDeclaration(string document)
        {
            document = document.Replace("<?xml version=\"1.0\" encoding=\"UTF-8\"?>", string.Empty).Replace("<?xml version=\"1.0\" encoding=\"utf-8\"?>", string.Empty).Replace("<?xml version=\"1.0\" encoding=\"utf-8\" ?>", string.Empty).Replace("<?xml version=\"1.0\" encoding=\"UTF-8\" ?>", string.Empty).Replace("<?xml version=\"1.0\"?>", string.Empty).Replace("<?xml?>", string.Empty);
            document = document.Insert(0, "<?xml version=\"1.0\" encoding=\"UTF-8\"?>");

            return document;
        }

	    /// <summary>
	    /// Works on a DataSet instead of text: there is no normalization and no lock, and
	    /// mapper.Maps receives the DataSet itself rather than the parser. Errors are logged and
	    /// give an empty string, with no retry.
	    /// </summary>
	    public static string ExecuteMappingDataSet(Mapper mapper, DataSet dataSet)
        {
            Parser parser = mapper.Source.Parser();

            Result res = parser.Parse(dataSet);
            if (res.HasError())
            {
                SetErrorMessages(res);
                return string.Empty;
            }

            Result resMap = mapper.Maps(dataSet);
            if (resMap.HasError())
            {
                SetErrorMessages(resMap);
                return string.Empty;
            }

            Result resBuild = mapper.TargetParser.Build();
            if (resBuild.HasError())
            {
                SetErrorMessages(resBuild);
                return string.Empty;
            }

            return mapper.TargetParser.SourceString();
        }

        /// <summary>
        /// Logs every error. For each error whose description contains the null-reference text, it
        /// reruns the whole chain through ExecuteMappingDocumentException up to three times until
        /// it gets a non-empty result. For example, if the first retry is empty and the second
        /// succeeds, recount goes 0, 1, 2 and the loop stops. Once message is non-empty, later
        /// errors skip the retries. The document passed in is already normalized and is normalized
        /// again on each retry.
        /// </summary>
        private string SetErrorMessages(Result result, Mapper mapper, string document)
        {
            var errorDescription = new StringBuilder();
            var message = string.Empty;
            foreach (var resultItem in result.GetErrors())
            {
                if (resultItem.Description.Contains("Object reference not set to an instance of an object"))
                {
                    var recount = 0;
                    while (string.IsNullOrEmpty(message))
                    {
                        if (recount == 3) 
                           break;
                        message = ExecuteMappingDocumentException(mapper, document);
                        recount++;
                    }
                }

                // Descriptions are joined with no separator between them.
                var fullDescription = string.Format("{0}. Campo: {1}", resultItem.Description, resultItem.Name);
                errorDescription.Append(fullDescription);
            }

            // The same text goes to both the debug and the error log, whether or not a retry
            // produced output.
            var messageFull = string.Format("Erro(s) durante a conversão: {0}", errorDescription);
            LogHelper.Debug(messageFull);
            LogHelper.Error(messageFull);
            return message;
        }

        /// <summary>
        /// Logs all errors at debug and error level and returns nothing. Callers decide what to
        /// return.
        /// </summary>
        private static void SetErrorMessages(Result result)
        {
            var errorDescription = new StringBuilder();
            foreach (var resultItem in result.GetErrors())
            {
                var fullDescription = string.Format("{0}. Campo: {1}", resultItem.Description, resultItem.Name);
                errorDescription.Append(fullDescription);
            }

            var message = string.Format("Erro(s) durante a conversão: {0}", errorDescription);
            LogHelper.Debug(message);
            LogHelper.Error(message);
        }

        /// <summary>
        /// When RemoveNameSpaces is set, the file is read, put through the normalization chain,
        /// deleted and written back before the transform, so the file on disk changes. The
        /// stylesheet comes from the per-path cache. The output bytes are decoded with the same
        /// encoding used to read the input, whatever the stylesheet's output settings say, and a
        /// null encoding means Encoding.Default.
        /// </summary>
        public static string TransformXmlToXslt(string xsltFullName, string fileFullName, Encoding encoding, bool RemoveNameSpaces = false)
        {
            if (encoding == null) encoding = Encoding.Default;

            if (RemoveNameSpaces)
            {
                var value = AuthenticationHelper.ReadAllText(new CredentialsVO(), fileFullName, encoding);
                value = IndentXMLString(value);
                if (value.Trim().StartsWith("<") && value.Trim().EndsWith(">") && !value.Trim().StartsWith("<?xml"))
                    value = InsertDeclaration(value);
                value = RemoveNamespaces(value);
                value = ChangeInfCplValues(value);
                value = RemoveCDataTag(value);
                value = ChangeInfAdProdValues(value);
                value = ChangeInfIdFiscoValues(value);

                AuthenticationHelper.DeleteFile(new CredentialsVO(), fileFullName);
                AuthenticationHelper.WriteAllText(new CredentialsVO(), fileFullName, value, encoding, false);
            }

            var xmlStyleDoc = GetXslTransform(xsltFullName);
            try
            {
                using (var sr = new StreamReader(fileFullName, encoding))
                {
                    using (var srXml = XmlReader.Create(sr))
                    {
                        srXml.MoveToContent();
                        using (var msPlanilha = new MemoryStream())
                        {
                            xmlStyleDoc.Transform(srXml, new XsltArgumentList(), msPlanilha);
                            srXml.Close();
                            var text = encoding.GetString(msPlanilha.ToArray());
                            msPlanilha.Close();
                            return text;
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Matches on an attribute's value, not its name. It returns the inner text of the first
        /// element named nodeRoot that has any attribute equal to attribute and non-empty text. For
        /// &lt;x t="a"&gt;1&lt;/x&gt;, the arguments ("x", "a") give "1".
        /// </summary>
        public string GetSingleElementByAtributte(string contentsException, string nodeRoot, string attribute)
        {
            var xmlDocument = new XmlDocument { XmlResolver = null };
            var value = string.Empty;
            try
            {
                xmlDocument.LoadXml(contentsException);
                var xmlNodeList = xmlDocument.GetElementsByTagName(nodeRoot);
                foreach (XmlNode node in xmlNodeList)
                {
                    foreach (XmlAttribute xmlAtt in node.Attributes)
                    {
                        if (xmlAtt.Value == attribute)
                        {
                            value = node.InnerText;
                            break;
                        }
                    }
                    
                    if (!string.IsNullOrEmpty(value))
                    {
                        break;
                    }
                    
                }
            }
            catch (Exception)
            {
                value = string.Empty;
            }

            return value;
        }

        /// <summary>
        /// Matches the attribute by name and returns its value. For &lt;x t="a"/&gt;, the arguments
        /// ("x", "t") give "a". An attribute that is present but empty does not stop the scan,
        /// which moves on to the next element.
        /// </summary>
        public string GetSingleElementByAttributeValue(string contentsException, string nodeRoot, string attribute)
        {
            var xmlDocument = new XmlDocument { XmlResolver = null };
            var value = string.Empty;
            try
            {
                xmlDocument.LoadXml(contentsException);
                var xmlNodeList = xmlDocument.GetElementsByTagName(nodeRoot);
                foreach (XmlNode node in xmlNodeList)
                {
                    foreach (XmlAttribute xmlAtt in node.Attributes)
                    {
                        if (xmlAtt.Name == attribute)
                        {
                            value = xmlAtt.Value;
                            break;
                        }
                    }

                    if (!string.IsNullOrEmpty(value))
                    {
                        break;
                    }

                }
            }
            catch (Exception)
            {
                value = string.Empty;
            }

            return value;
        }


	    /// <summary>
	    /// First returns the string value of the first node the compiled XPath selects. If nothing
	    /// is selected or that attempt throws (a non-node-set expression makes Select throw), it
	    /// evaluates the expression again on an XmlDocument. There the result is kept only if it is
	    /// a string, as with string(/a/b); count(//x) gives a double and so returns an empty
	    /// string.
	    /// </summary>
	    public string GetValueByXPathComplete(string content, string xPathFind, bool removeNameSpace = false)
        {
            if (removeNameSpace) content = RemoveAllNamespaces(content);
            var byteArray = Encoding.UTF8.GetBytes(content);
            var streamDoc = new MemoryStream(byteArray);
            var value = string.Empty;

            try
            {
                // DTDs are parsed, but with a null resolver no external DTD or entity is fetched.
                var xmlDoc = new XPathDocument(XmlReader.Create(streamDoc, new XmlReaderSettings { XmlResolver = null, DtdProcessing = DtdProcessing.Parse }));
                var docNav = xmlDoc.CreateNavigator();

                var expr = docNav.Compile(xPathFind);

                var nodeIter = docNav.Select(expr);
                while (nodeIter.MoveNext())
                {
                    var valueXml = nodeIter.Current.Clone();
                    if (valueXml != null)
                    {
                        value = valueXml.Value;
                        return value;
                    }
                }
            }
            catch (Exception)
            {
                
            }

            try
            {
                var xmldoc = new XmlDocument { XmlResolver = null };
                xmldoc.LoadXml(content);
                var xpathNavigator = xmldoc.CreateNavigator();
                var expression = xpathNavigator.Evaluate(xPathFind);
                value = expression as string;

                return value ?? string.Empty;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }


        /// <summary>
        /// Removes all namespaces first, so xPath must use plain local names. Returns the inner
        /// text of every match in document order, or an empty list when nothing matches. Parse and
        /// XPath errors reach the caller.
        /// </summary>
        public List<string> GetValueListFromXPath(string contentXml, string xPath)
        {
            contentXml = RemoveAllNamespaces(contentXml);
            var listValues = new List<string>();
            var xmlDoc = new XmlDocument { XmlResolver = null };
            xmlDoc.LoadXml(contentXml);
            var xmlNodeList = xmlDoc.SelectNodes(xPath);

            if(xmlNodeList != null)
                foreach(XmlNode node in xmlNodeList)
                    listValues.Add(node.InnerText);

            return listValues;
        }

        /// <summary>
        /// Drops one leading U+FEFF character, but only when the text is longer than one character.
        /// Then, if the text starts with the UTF-8 byte-order mark read as single-byte characters,
        /// every occurrence of that sequence is removed, not only the leading one.
        /// </summary>
        private static string RemoveBOM(string contents)
        {
            if (contents.Length > 1 && contents.Substring(0, 1).ToCharArray()[0] == 65279)
                contents = contents.Substring(1);

            if (contents.StartsWith("ï»¿"))
            {
                contents = contents.Replace("ï»¿", "");
            }
            return contents;
        }

        /// <summary>
        /// XElement.Parse discards any XML declaration, and ToString returns the rebuilt element
        /// indented.
        /// </summary>
        public static string RemoveAllNamespaces(string xmlDocument)
        {
            xmlDocument = RemoveBOM(xmlDocument);
            var xElement = RemoveAllNamespaces(XElement.Parse(xmlDocument));
            return xElement.ToString();
        }

        /// <summary>
        /// Rebuilds the tree with every element and attribute renamed to its local name and
        /// namespace declarations dropped; text, comment and CDATA nodes are carried over.
        /// Construction throws when two attributes end up with the same local name, as a:id and
        /// b:id would. In that case a leaf element keeps its original attributes unchanged, while
        /// an element with children keeps only its child elements and loses its own attributes and
        /// direct text.
        /// </summary>
        public static XElement RemoveAllNamespaces(XElement xmlDocument)
        {
            try
            {
                return new XElement(xmlDocument.Name.LocalName,
                    xmlDocument.Nodes().Select(n => n is XElement ? RemoveAllNamespaces((XElement)n) : n),
                    xmlDocument.HasAttributes ?
                        xmlDocument.Attributes().
                            Where(a => !a.IsNamespaceDeclaration).
                            Select(a => new XAttribute(a.Name.LocalName, a.Value))
                        : null);
            }
            catch(Exception)
            {
                
                if (xmlDocument.HasElements == false)
                {
                    XElement xElement = new XElement(xmlDocument.Name.LocalName);
                    xElement.Value = xmlDocument.Value;

                    foreach (var attribute in xmlDocument.Attributes())
                        xElement.Add(attribute);

                    return xElement;
                }
                return new XElement(xmlDocument.Name.LocalName, xmlDocument.Elements().Select(el => RemoveAllNamespaces(el)));
            }
        }
    }
}
