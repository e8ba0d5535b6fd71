/*
 * Looks up mappers and runs them on XML documents through one process-wide API executor, which is
 * loaded lazily and shared by all callers of the singleton Instance. The lookup methods and the
 * two ById mapping methods call LoadApiManager first. GetSingleElementByName and
 * ExecuteMappingDocument use the executor directly, so they need an earlier successful load.
 * Before a document reaches the executor it gets a UTF-8 declaration when it starts with an
 * element but has none, and in ExecuteMappingDocumentByIdAndCdata its CDATA sections may be
 * unwrapped first. Failures are logged and returned as null or an empty string instead of being
 * thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using lorlaTra.Client.Core.Controller.Logger;
using torrelio.Heartbeat;
using ObvoNo.Map4Connect.API.Service;
using ObvoNo.Map4Connect.Interface.ValueObject.API;

namespace lorlaTra.Client.Core.Util
{
    /// <summary>
    /// All state is static, so the singleton only provides the entry point to the shared executor
    /// and locks.
    /// </summary>
    public class MappersHelper
    {
        #region Singleton

        private static MappersHelper _instance;

        private MappersHelper()
        {
        }

        /// <summary>
        /// The getter takes _lockObj, the same lock that ExecuteMappingDocument and
        /// ExecuteMappingDocumentById hold, so reading Instance waits while either of them is
        /// mapping.
        /// </summary>
        public static MappersHelper Instance
        {
            get
            {
                lock (_lockObj)
                {
                    return _instance ?? (_instance = new MappersHelper());
                }
            }
        }

        #endregion Singleton

        /// <summary>
        /// ValidateOperatorValueSearch compares its int operatorSearch against these values, so a
        /// code outside 1 to 6 matches no branch and yields false.
        /// </summary>
        public enum OperatorsEnum
        {
            Equals = 1,
            NotEquals = 2,
            Contains = 3,
            NotContains = 4,
            MoreValue = 5,
            LessValue = 6
        }

        /// <summary>
        /// _lockObj serializes creating the instance and the two locked mapping runs, and _lockObj2
        /// serializes loading. ExecuteMappingDocumentById takes _lockObj2 inside _lockObj through
        /// GetMapperById, and no shown path takes the two locks in the opposite order.
        /// </summary>
        private static volatile object _lockObj = new object();
        private static volatile object _lockObj2 = new object();
        /// <summary>
        /// Stays null until a load succeeds, and nothing here sets it back to null.
        /// </summary>
        private static APIExecutor _apiManager;

        /// <summary>
        /// Throws when the executor does not load, so the caller fails and the next call tries
        /// again. After the first success later calls return at once, whatever package is passed.
        /// </summary>
        public void LoadApiManager(string package, string globalFolder)
        {
            lock (_lockObj2)
            {
                // The null check runs inside _lockObj2, so concurrent first callers load the
                // executor only once, and each later caller sees the value the first one stored.
                if (_apiManager == null)
                {
                    _apiManager = LoadApiExecutor(package, globalFolder);
                    if (_apiManager == null)
                    {
                        LogHelper.Info("Tentando carregar API - {0}-{1}", package, globalFolder);
                        throw new InvalidOperationException("Falha ao carregar API");
                    }
                }
            }
            // This is logged on every call that does not throw, including calls that found the
            // executor already loaded.
            LogHelper.Info("API Carregada - {0}-{1}", package, globalFolder);
        }

        /// <summary>
        /// Returns null rather than throwing, so LoadApiManager reports the failure.
        /// </summary>
        private APIExecutor LoadApiExecutor(string package, string globalFolder)
        {
            try
            {
                // A null or empty package falls back to the server package from
                // ConnectorApplicationManager.
                if (String.IsNullOrEmpty(package))
                    package = ConnectorApplicationManager.Instance.GetServerPackage();

                // The configuration path is set on APIManager before the executor lookup below, so
                // the lookup runs with it in place. An empty folder leaves whatever path was set
                // before.
                if (!string.IsNullOrEmpty(globalFolder))
                    APIManager.GlobalConfigurationFileName = Path.Combine(globalFolder, "global.config");

                LogHelper.Info("Tentando carregar API... package: {0} / globalfolder: {1}", package, globalFolder);
                LogHelper.Debug("Iniciando busca de mapeamentos no servidor: {0}", package);

                // This assigns _apiManager as well as returning it, and LoadApiManager then stores
                // the same reference again. The first identifier is passed as an empty string and
                // the package as the second.
                return _apiManager ?? (_apiManager = APIManager.Instance.GetApiExecutorByIdentifier(string.Empty, package));
            }
            catch (Exception e)
            {
                // Only the message is logged here, at Debug. The null return makes LoadApiManager
                // throw, and the public callers then log the full exception.
                LogHelper.Debug("Erro ao buscar pacote no APIExecutor. Mensagem: {0}", e.Message);
                return null;
            }
        }

        public Dictionary<string, MapperBasicVO> GetMappers(string package = "", string globalFolder = "")
        {
            try
            {
                // LoadApiManager throws when the executor can't load, which lands in the catch
                // below. A null result therefore means either a failed load or a null from the
                // executor.
                LoadApiManager(package, globalFolder);
                return _apiManager?.GetMappers();
            }
            catch (Exception e)
            {
                LogHelper.Debug("Falha ao carregar os mapeamentos: {0}", e.ToString());
                LogHelper.Error("Falha ao carregar os mapeamentos: {0}", e.ToString());
            }

            return null;
        }

        /// <summary>
        /// Uses the same load-then-query steps as GetMappers, so a failed load or a lookup error
        /// yields null.
        /// </summary>
        public MapperBasicVO GetMapperById(string mapperId, string package = "", string globalFolder = "")
        {
            try
            {
                LoadApiManager(package, globalFolder);
                return _apiManager?.GetMapperByIdentifier(mapperId);
            }
            catch (Exception e)
            {
                LogHelper.Debug("Falha ao achar o mapeador: {0}", e.ToString());
                LogHelper.Error("Falha ao achar o mapeador: {0}", e.ToString());
            }
            return null;
        }

        /// <summary>
        /// Works like GetMapperById but looks the mapper up by name.
        /// </summary>
        public MapperBasicVO GetMapperByName(string mapperName, string package = "", string globalFolder = "")
        {
            try
            {
                LoadApiManager(package, globalFolder);
                return _apiManager?.GetMapperByName(mapperName);
            }
            catch (Exception e)
            {
                LogHelper.Debug("Falha ao achar o mapeador: {0}", e.ToString());
                LogHelper.Error("Falha ao achar o mapeador: {0}", e.ToString());
            }
            return null;
        }

        /// <summary>
        /// Returns the first value found for xPath in the document as parsed with the given layout.
        /// It returns an empty string when nothing matches or any step throws. It never calls
        /// LoadApiManager, so with no loaded executor the call throws here and is only logged.
        /// </summary>
        public string GetSingleElementByName(LayoutBasicVO layoutBasicVo, string document, string xPath)
        {
            var elemento = string.Empty;
            try
            {
                LogHelper.Info("Iniciando busca do elemento: {0}", xPath);
                // Reformatting succeeds only for well-formed XML, and other text passes through
                // unchanged. The declaration test below runs on this reformatted text.
                document = IndentXMLString(document);
                // Trim is used only for the test. InsertDeclaration works on the untrimmed text.
                if (document.Trim().StartsWith("<") && document.Trim().EndsWith(">") && !document.Trim().StartsWith("<?xml"))
                    document = InsertDeclaration(document);

                var result = _apiManager.ExecuteParser(layoutBasicVo.IdentifierGuid, document);
                // The lookup by element name comes first. The XPath lookup is the fallback only
                // when that returns null, not when it returns an empty list.
                var values = _apiManager.GetValuesByElementName(result.ParsedLayout.Elements, xPath);

                if (values == null)
                    values = _apiManager.GetValuesByElementXPath(result.ParsedLayout.Elements, xPath);

                // Only the first value is used, so two matches "10" and "20" give "10".
                elemento = values != null && values.Count > 0 ? Convert.ToString(values[0].Value) : string.Empty;
            }
            catch (Exception ex)
            {
                String msg = String.Format("Erro ao capturar elemento {0}. Erro: {1}", xPath, ex.Message);
                LogHelper.Error(msg);
            }

            return elemento;
        }

        /// <summary>
        /// Relies on _apiManager having been loaded by an earlier call. Without it the exception is
        /// caught and an empty string is returned. Holding _lockObj keeps runs of this method and
        /// ExecuteMappingDocumentById from overlapping.
        /// </summary>
        public string ExecuteMappingDocument(MapperBasicVO mapper, string document, string fileName)
        {
            lock (_lockObj)
            {
                var mapped = string.Empty;
                try
                {
                    // Like the other methods, this leaves documents that already begin with a
                    // declaration as they are. InsertDeclaration strips the spellings it knows first,
                    // so a known declaration is not duplicated.
                    if (document.Trim().StartsWith("<") && document.Trim().EndsWith(">") && !document.Trim().StartsWith("<?xml"))
                        document = InsertDeclaration(document);

                    LogHelper.Info("Iniciando mapeamento - {0}", mapper.IdentifierGuid);
                    // All three mapping calls in this class pass true as the third argument.
                    var result = _apiManager.ExecuteMapper(mapper.IdentifierGuid, document, true, fileName);
                    LogHelper.Info("Finalizando mapeamento - {0}", mapper.IdentifierGuid);

                    foreach (var message in result.ResultMessage.GetTransformationResultMessages())
                        LogHelper.Info("Resultado transformação Mapeador {0} ({1}): {2}", mapper.IdentifierGuid, mapper.IdentifierGuid, message.Message);

                    // A null transformed document becomes an empty string, so the value alone
                    // doesn't tell an empty result from a failure.
                    mapped = result.TransformedDocument ?? string.Empty;
                }
                catch (Exception e)
                {
                    LogHelper.Debug("Falha ao processar o mapeamento: {0}", e.ToString());
                    LogHelper.Error("Falha ao processar o mapeamento: {0}", e.ToString());
                }
                return mapped;
            }
        }

        /// <summary>
        /// The mapper is looked up with the package from GetServerPackage rather than a
        /// caller-given one. The heartbeat counter for mapperId is sent before anything else, so
        /// calls that fail later are counted too.
        /// </summary>
        public string ExecuteMappingDocumentById(string mapperId, string document, string globalFolder = "", string fileName = "")
        {
            lock (_lockObj)
            {
                var mapped = string.Empty;
                try
                {
                    Heartbeat.Instance.SendCounter(mapperId);

                    // GetMapperById returns null instead of throwing. When it does,
                    // mapper.IdentifierGuid below throws and the catch returns an empty string.
                    var mapper = GetMapperById(mapperId, ConnectorApplicationManager.Instance.GetServerPackage(), globalFolder);

                    if (document.Trim().StartsWith("<") && document.Trim().EndsWith(">") && !document.Trim().StartsWith("<?xml"))
                        document = InsertDeclaration(document);

                    LogHelper.Debug(document);
                    var result = _apiManager.ExecuteParser("", document);
                    // The executor receives the mapper's IdentifierGuid, not the mapperId
                    // argument.
                    var resultMapper = _apiManager.ExecuteMapper(mapper.IdentifierGuid, document, true, fileName);

                    foreach (var message in resultMapper.ResultMessage.GetTransformationResultMessages())
                        LogHelper.Info("Resultado transformação Mapeador {0} ({1}): {2}", mapper.IdentifierGuid, mapper.IdentifierGuid, message.Message);

                    mapped = resultMapper.TransformedDocument ?? string.Empty;
                }
                catch (Exception e)
                {
                    LogHelper.Debug("Falha ao processar o mapeamento: {0}", e.ToString());
                    LogHelper.Error("Falha ao processar o mapeamento: {0}", e.ToString());
                }

                return mapped;
            }
        }

        /// <summary>
        /// Unlike the other two mapping methods, this one takes no lock. It loads the executor
        /// itself with the given package and passes mapperId straight to ExecuteMapper without
        /// looking the mapper up.
        /// </summary>
        public string ExecuteMappingDocumentByIdAndCdata(string mapperId, string document, string package, bool removeCdata = true, string globalFolder = "", string fileName = "")
        {
            var mapped = string.Empty;
            try
            {
                // DateTime.Now is taken before and after the load and mapping, so the logged time
                // includes the load in LoadApiManager.
                var inicio = DateTime.Now;

                LoadApiManager(package, globalFolder);

                // With removeCdata true, each CDATA section is replaced by its escaped content
                // before the declaration check, so the executor sees plain element text.
                document = RemoveCDataTag(document, removeCdata);

                if (document.Trim().StartsWith("<") && document.Trim().EndsWith(">") && !document.Trim().StartsWith("<?xml"))
                    document = InsertDeclaration(document);

                var result = _apiManager.ExecuteMapper(mapperId, document, true, fileName);

                var fim = DateTime.Now;
                var tempo = fim - inicio;

                LogHelper.Info("Tempo de Processamento {0}", tempo);

                foreach (var message in result.ResultMessage.GetTransformationResultMessages())
                    LogHelper.Info("Resultado transformação Mapeador {0}: {1}", mapperId, message.Message);

                // Line breaks are stripped only for this log line, and mapped keeps the document
                // as returned.
                LogHelper.Info("Resultado transformação Mapeador {0} - {1}", mapperId, result.TransformedDocument.Replace("\r", string.Empty).Replace("\n", string.Empty));

                mapped = result.TransformedDocument ?? string.Empty;
            }
            catch (Exception e)
            {
                LogHelper.Debug("Falha ao processar o mapeamento: {0}", e.ToString());
                LogHelper.Error("Falha ao processar o mapeamento: {0}", e.ToString());
            }
            return mapped;
        }


        /// <summary>
        /// Valida se o valor do array bate com o valor repassado (Contains, !=, ==, >,<)
        /// </summary>
        /// <param name="valueSearch">Valor retirado do server query</param>
        /// <param name="operatorSearch">Operador comparçaitovo (usar enum public = MappersHelper.OperatorsEnum)</param>
        /// <param name="operatorValueSearch">VAlor digitado pelo usurio</param>
        /// <returns> Verdadeiro ou false </returns>
        public static Boolean ValidateOperatorValueSearch(string valueSearch, int operatorSearch, string operatorValueSearch)
        {
            // The operators are tested in turn, and the first whose comparison holds returns true.
            // A known operator whose comparison fails falls through the remaining checks to false.
            // Equals and NotEquals use ordinal, case-sensitive string equality.
            if (operatorSearch == (int)lorlaTra.Client.Core.Util.MappersHelper.OperatorsEnum.Equals &&
                valueSearch == operatorValueSearch)
                return true;

            if (operatorSearch == (int)lorlaTra.Client.Core.Util.MappersHelper.OperatorsEnum.NotEquals &&
                valueSearch != operatorValueSearch)
                return true;

            // This is an ordinal, case-sensitive substring test: "ABC" contains "B" but not "b".
            // An empty operatorValueSearch is contained in any string.
            if (operatorSearch == (int)lorlaTra.Client.Core.Util.MappersHelper.OperatorsEnum.Contains &&
                valueSearch.Contains(operatorValueSearch))
                return true;

            if (operatorSearch == (int)lorlaTra.Client.Core.Util.MappersHelper.OperatorsEnum.NotContains &&
                !valueSearch.Contains(operatorValueSearch))
                return true;

            // Both values go through StringHelper.ToInt32 and are compared as integers, so "10" is
            // more than "9" although it sorts before it as text.
            if (operatorSearch == (int)lorlaTra.Client.Core.Util.MappersHelper.OperatorsEnum.MoreValue &&
                StringHelper.ToInt32(valueSearch) > StringHelper.ToInt32(operatorValueSearch))
                return true;

            if (operatorSearch == (int)lorlaTra.Client.Core.Util.MappersHelper.OperatorsEnum.LessValue &&
                StringHelper.ToInt32(valueSearch) < StringHelper.ToInt32(operatorValueSearch))
                return true;

            return false;
        }

        /// <summary>
        /// Replace removes every occurrence of the six listed spellings anywhere in the text, and
        /// then one declaration is put at index 0. For example "&lt;a/&gt;" becomes the utf-8
        /// declaration followed by "&lt;a/&gt;". Declarations spelled any other way, such as with
        /// single quotes or a standalone attribute, are left in place.
        /// </summary>
        private static String InsertDeclaration(String document)
        {
            document = document.
            Replace("<?xml version=\"1.0\" encoding=\"UTF-8\"?>", string.Empty).
            Replace("<?xml version=\"1.0\" encoding=\"utf-8\"?>", string.Empty).
            Replace("<?xml version=\"1.0\" encoding=\"utf-8\" ?>", string.Empty).
            Replace("<?xml version=\"1.0\" encoding=\"UTF-8\" ?>", string.Empty).
            Replace("<?xml version=\"1.0\"?>", string.Empty).
            Replace("<?xml?>", string.Empty).
            Insert(0, "<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            return document;
        }

        /// <summary>
        /// Pretty-prints well-formed XML through an XmlDocument and an indented XmlTextWriter. Any
        /// load or write error returns the input unchanged.
        /// </summary>
        private string IndentXMLString(string xml)
        {
            var stringWriter = new MemoryStream();
            var xmlTextWriter = new XmlTextWriter(stringWriter, Encoding.UTF8);
            var xmlDocument = new XmlDocument();

            try
            {
                // internally load the xml string using an XmlDocument
                xmlDocument.LoadXml(xml);

                // set text writer output for pretty output
                xmlTextWriter.Formatting = Formatting.Indented;

                // write out the formatted result into our string output
                xmlDocument.WriteContentTo(xmlTextWriter);
                // Flush pushes buffered output into the MemoryStream before it is rewound and
                // read. Without it the read could come back short.
                xmlTextWriter.Flush();

                // reset our string writer to position 0 so we can read from it.
                stringWriter.Seek(0, SeekOrigin.Begin);

                // Here is my indented XML document.
                var stringReader = new StreamReader(stringWriter);
                // WriteContentTo writes the document's children. An existing declaration node is
                // therefore written back, and a missing one is not added.
                return stringReader.ReadToEnd();
            }
            catch (Exception)
            {
                // Parsing of XML failed...
                return xml;
            }
        }

        /// <summary>
        /// Escapes the angle brackets in the text of the first infCpl node under
        /// nfeProc/NFe/infNFe/infAdic, then writes the document out again. If loading fails, the
        /// input is returned unchanged.
        /// </summary>
        private static String ChangeInfCplValues(String document)
        {
            try
            {
                var xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(document);
                try
                {
                    // The path names carry no prefix, so under XPath 1.0 they match only elements
                    // in no namespace. When nfeProc sits in a default namespace nothing is
                    // selected and no text is changed.
                    var queryString = string.Format("descendant::nfeProc/NFe/infNFe/infAdic/infCpl");
                    // SelectSingleNode takes the first match in document order, so any later
                    // infCpl is left as it is.
                    var singleNode = xmlDoc.SelectSingleNode(queryString);
                    if (singleNode != null)
                    {
                        // Setting InnerText makes the writer escape the '&' again. A '<' therefore
                        // ends up in the output as &amp;lt;.
                        singleNode.InnerText = singleNode.InnerText.Replace(">", "&gt;");
                        singleNode.InnerText = singleNode.InnerText.Replace("<", "&lt;");
                    }
                    using (StringWriter sw = new StringWriter())
                    {
                        using (XmlWriter xw = XmlWriter.Create(sw))
                        {
                            xmlDoc.WriteTo(xw);
                            xw.Flush();
                            // then get the output string
                            document = sw.GetStringBuilder().ToString();
                        }
                    }
                }
                catch { }

                // An exception while selecting or writing is swallowed by the inner catch, and the
                // input string is returned as given.
                return document;
            }
            catch
            {
                return document;
            }
        }

        /// <summary>
        /// Takes the same steps as ChangeInfCplValues, applied to infAdFisco instead of infCpl.
        /// </summary>
        private static String ChangeInfIdFiscoValues(String document)
        {
            try
            {
                var xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(document);
                try
                {
                    var queryString = string.Format("descendant::nfeProc/NFe/infNFe/infAdic/infAdFisco");
                    var singleNode = xmlDoc.SelectSingleNode(queryString);
                    if (singleNode != null)
                    {
                        singleNode.InnerText = singleNode.InnerText.Replace(">", "&gt;");
                        singleNode.InnerText = singleNode.InnerText.Replace("<", "&lt;");
                    }
                    using (StringWriter sw = new StringWriter())
                    {
                        using (XmlWriter xw = XmlWriter.Create(sw))
                        {
                            xmlDoc.WriteTo(xw);
                            xw.Flush();
                            // then get the output string
                            document = sw.GetStringBuilder().ToString();
                        }
                    }
                }
                catch { }

                return document;
            }
            catch
            {
                return document;
            }
        }

        /// <summary>
        /// Works on the text line by line, not on parsed XML. An xmlns or xsi attribute is removed
        /// only when its name and both quotes of its value are on one line.
        /// </summary>
        private string RemoveNamespaces(string document)
        {
            var sr = new StringReader(document);
            string line;
            var outxml = new StringBuilder();
            while ((line = sr.ReadLine()) != null)
            {
                try
                {
                    // Empty lines skip both removals but are still appended, so blank lines
                    // survive.
                    if (!string.IsNullOrEmpty(line))
                    {
                        line = RemoveXmlns(line);
                        line = RemoveXsi(line);
                    }
                    // AppendLine ends every line with Environment.NewLine, so the result ends with
                    // a line break even when the input did not. A line whose processing throws is
                    // dropped, because the append comes after the removals.
                    outxml.AppendLine(line);
                }
                catch (Exception)
                {
                }
            }
            return outxml.ToString();
        }

        /// <summary>
        /// Removes each occurrence of "xmlns" up to and including the closing quote of the value
        /// after it. Prefixed declarations such as xmlns:xsi are removed as well.
        /// </summary>
        private static string RemoveXmlns(string line)
        {
            var i = 0;

            while (i != -1)
            {
                i = line.IndexOf("xmlns", i, StringComparison.Ordinal);

                if (i != -1)
                {
                    // j is the opening quote, and the pre-increment starts the search for the
                    // closing quote just after it. For example, in <a xmlns="urn:x" b="1"> i is 3,
                    // j is 9 and k is 15. Remove(3, 13) then leaves <a  b="1">, with the space
                    // before the attribute still there.
                    var j = line.IndexOf("\"", i, StringComparison.Ordinal);
                    var k = line.IndexOf("\"", ++j, StringComparison.Ordinal);
                    
                    // When no quote follows, k is not past i, so i moves on by one and the next
                    // search skips this "xmlns". After a removal i stays where it is, because the
                    // text at i has changed.
                    if (k > i)
                        line = line.Remove(i, k - i + 1);
                    else
                        i++;
                }
            }
            return line;
        }

        private static string RemoveXsi(string line)
        {
            var i = 0;

            while (i != -1)
            {
                // Matches the letters "xsi" anywhere in the line. RemoveNamespaces runs this after
                // RemoveXmlns, so xmlns:xsi is already gone and what is left are attributes such
                // as xsi:schemaLocation.
                i = line.IndexOf("xsi", i, StringComparison.Ordinal);

                if (i != -1)
                {
                    var j = line.IndexOf("\"", i, StringComparison.Ordinal);
                    var k = line.IndexOf("\"", ++j, StringComparison.Ordinal);

                    if (k > i)
                        line = line.Remove(i, k - i + 1);
                    else
                        i++;
                }
            }
            return line;
        }

        /// <summary>
        /// Escapes the angle brackets in each item's infAdProd and writes the document out again.
        /// Any error returns the input as given.
        /// </summary>
        private string ChangeInfAdProdValues(String document)
        {
            try
            {
                var qtdItens = 0;
                var xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(document);
                if (xmlDoc.DocumentElement != null)
                {
                    // The absolute path counts the det elements under the root, and that count
                    // limits which nItem values are tried below.
                    var nodeList = xmlDoc.DocumentElement.SelectNodes("/nfeProc/NFe/infNFe/det");
                    if (nodeList != null) qtdItens = nodeList.Count;
                }

                // Items are found by their nItem value from 1 up to the det count, not by
                // position. For example, three det elements numbered 1, 2 and 5 give a count of 3,
                // so item 5's infAdProd stays unescaped.
                for (var i = 1; i <= qtdItens; i++)
                {
                    // As in ChangeInfCplValues, the unprefixed names match only elements in no
                    // namespace.
                    var queryString = string.Format("nfeProc/NFe/infNFe/det[@nItem={0}]/infAdProd", i);
                    var myQueryString = queryString;
                    var singleNode = xmlDoc.SelectSingleNode(myQueryString);
                    if (singleNode != null)
                    {
                        singleNode.InnerText = singleNode.InnerText.Replace(">", "&gt;");
                        singleNode.InnerText = singleNode.InnerText.Replace("<", "&lt;");
                    }
                }
                using (StringWriter sw = new StringWriter())
                {
                    using (XmlWriter xw = XmlWriter.Create(sw))
                    {
                        xmlDoc.WriteTo(xw);
                        xw.Flush();
                        // then get the output string
                        document = sw.GetStringBuilder().ToString();
                    }
                };
            }
            catch { }

            return document;
        }

        /// <summary>
        /// This replaces each CDATA section with its content, escaped as element text, so only the
        /// markers go: "&lt;![CDATA[a&lt;b]]&gt;" becomes "a&amp;lt;b".
        /// </summary>
        private string RemoveCDataTag(string document, bool execute = true)
        {
            // With execute false the document comes back untouched, which is how the removeCdata
            // flag of ExecuteMappingDocumentByIdAndCdata takes effect.
            if (!execute) return document;

            var seachIndex = 0;

            while (true)
            {
                var startIndex = document.IndexOf("<![CDATA[", seachIndex, StringComparison.Ordinal);
                if (startIndex > -1)
                {
                    // The search starts at the opening marker, so the first "]]>" after it closes
                    // the section. Without one, endIndex is -1, the length below goes negative and
                    // Substring throws. The calling mapping method catches that and returns an
                    // empty string.
                    var endIndex = document.IndexOf("]]>", startIndex, StringComparison.Ordinal);
                    // amount spans the whole section, both markers included. The markers are 9 and
                    // 3 characters long, so amount - 12 is the content length. For example,
                    // "<![CDATA[a<b]]>" at index 0 gives endIndex 12, amount 15 and a content
                    // length of 3.
                    var amount = (endIndex - startIndex) + 3;
                    // "&" is escaped first, so the "&lt;" and "&gt;" added next are not escaped a
                    // second time.
                    var content = document.Substring(startIndex + 9, amount - 12).Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;");

                    document = document.Remove(startIndex, amount).Insert(startIndex, content);

                    // The search resumes after the inserted content.
                    seachIndex = startIndex + content.Length;
                }
                else
                    break;
            }
            return document;
        }
    }
}
