/*
 * Runs each component as a step of a workflow in the shared host from HostFixture. A test writes
 * Component elements chained by Kind, Next and OnError, sends a document, and waits for the files
 * a FILEWRITER step leaves in a named folder. Each test uses its own workflow numbers and output
 * folders, so tests in the "host" collection do not read each other's results. The last test
 * serializes the NF-e 4.00 model directly, without the host.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Oracle.ManagedDataAccess.Client;
using torrelio.MicroFlow.Core.Manager;
using torrelio.MicroFlow.CustomUtil.Model.NFe._400;
using torrelio.MicroFlow.Util;
using Xunit;

namespace MicroFlowHost.Tests
{
    /// <summary>
    /// Each component's job, as a workflow run by the host: document in through the endpoint,
    /// component settings from the step file, result out through FILEWRITER.
    /// </summary>
    [Collection("host")]
    public class ComponentJobTests
    {
        /// <summary>
        /// The fixture is shared across the collection, so settings and files written here stay in
        /// place for later tests.
        /// </summary>
        private readonly HostFixture _f;

        public ComponentJobTests(HostFixture fixture)
        {
            _f = fixture;
        }

        [Fact]
        public void XPathSplitBagParametersStringFormat_OneResultPerNode()
        {
            // XPATHSPLIT makes one document per //Nota, BAGPARAMETERS stores its N, and
            // STRINGFORMAT fills {N} from the bag and {0} from the owner name.
            _f.Steps(1,
                "<Component Kind=\"1\" Name=\"XPATHSPLIT\" Next=\"2\"><XpathSplitVO><XPath>//Nota</XPath></XpathSplitVO></Component>" +
                "<Component Kind=\"2\" Name=\"BAGPARAMETERS\" Next=\"3\"><BagParametersVO><BagParameterInfo><Name>N</Name><Type>XPATH</Type><Rule>//N</Rule></BagParameterInfo></BagParametersVO></Component>" +
                "<Component Kind=\"3\" Name=\"STRINGFORMAT\" Next=\"4\"><StringFormatVO><Content>Nota {N} de {0}</Content><FormatParams><Field><ParamType>INPUTPROCESS</ParamType><ParamRule>OwnerName</ParamRule></Field></FormatParams></StringFormatVO></Component>" +
                _f.Writer(4, "out1"));
            // from a send-only endpoint of its own, as the WebService's Send (and "send" on the command line) does
            torrelio.MicroFlow.Host.MicroFlowHost.Send(1, 1, "<Notas><Nota><N>1</N></Nota><Nota><N>2</N></Nota></Notas>").GetAwaiter().GetResult();
            // Results waits for two files; Teste is what OwnerName yields for this owner.
            Assert.Equal(new[] { "Nota 1 de Teste", "Nota 2 de Teste" }, _f.Results("out1", 2));
        }

        [Fact]
        public void CompressAndDecrypt()
        {
            // COMPRESS output is base64 text of a GZip stream, decoded here with the framework's
            // GZipStream.
            _f.Steps(2, "<Component Kind=\"1\" Name=\"COMPRESS\" Next=\"2\"><CompressVO /></Component>" + _f.Writer(2, "out2"));
            _f.Send(2, "texto á comprimir");
            var gzip = new GZipStream(new MemoryStream(Convert.FromBase64String(_f.Results("out2", 1).Single())), CompressionMode.Decompress);
            Assert.Equal("texto á comprimir", new StreamReader(gzip, Encoding.UTF8).ReadToEnd());

            // The 16-byte key makes RijndaelManaged run AES-128 with its defaults: 128-bit blocks,
            // CBC mode and PKCS7 padding.
            const string key = "0123456789abcdef";
            var rijndael = new RijndaelManaged();
            var plain = Encoding.UTF8.GetBytes("<Segredo>42</Segredo>");
            // The IV bytes must be the ones DECRYPT uses, or the first block would not decrypt
            // back to the original text.
            var cipher = rijndael.CreateEncryptor(Encoding.UTF8.GetBytes(key), Encoding.UTF8.GetBytes("C#&UjO){QwzFcsPs")).TransformFinalBlock(plain, 0, plain.Length);
            // The INPUTDOCUMENT rule takes the base64 ciphertext from the incoming document.
            _f.Steps(3, $"<Component Kind=\"1\" Name=\"DECRYPT\" Next=\"2\"><DecryptVO><DecryptInfo><Rule>INPUTDOCUMENT</Rule><Key>{key}</Key></DecryptInfo></DecryptVO></Component>" + _f.Writer(2, "out3"));
            _f.Send(3, Convert.ToBase64String(cipher));
            Assert.Equal("<Segredo>42</Segredo>", _f.Results("out3", 1).Single());
        }

        [Fact]
        public void CompareAndXPathValidator_FailedRuleTakesErrorRoute()
        {
            // A document whose //S is not 'ok' fails the rule and goes on to step 3 through
            // OnError instead of Next.
            _f.Steps(4, "<Component Kind=\"1\" Name=\"XPATHVALIDATOR\" Next=\"2\" OnError=\"3\"><XPathValidatorVO><XPath>//S</XPath><Rule>=</Rule><Value>ok</Value></XPathValidatorVO></Component>" +
                _f.Writer(2, "out4ok") + _f.Writer(3, "out4err"));
            _f.Send(4, "<S>ok</S>");
            _f.Send(4, "<S>ruim</S>");
            Assert.Equal(new[] { "<S>ok</S>" }, _f.Results("out4ok", 1));
            Assert.Equal(new[] { "<S>ruim</S>" }, _f.Results("out4err", 1));

            // GREATER compares the document with 10: 11 follows Next, 9 takes the error route.
            _f.Steps(5, "<Component Kind=\"1\" Name=\"COMPARE\" Next=\"2\" OnError=\"3\"><CompareVO><Rule>GREATER</Rule><Value>10</Value></CompareVO></Component>" +
                _f.Writer(2, "out5ok") + _f.Writer(3, "out5err"));
            _f.Send(5, "11");
            _f.Send(5, "9");
            Assert.Equal(new[] { "11" }, _f.Results("out5ok", 1));
            Assert.Equal(new[] { "9" }, _f.Results("out5err", 1));
        }

        [Fact]
        public void XPathModifier_AppliesEveryRule()
        {
            // Both rules apply to one document: SET rewrites //A's text and REMOVE deletes //B,
            // leaving C untouched.
            _f.Steps(6, "<Component Kind=\"1\" Name=\"XPATHMODIFIER\" Next=\"2\"><XpathModifierVO>" +
                "<XpathModifierInfo><Xpath>//A</Xpath><Rule>SET</Rule><Value>novo</Value></XpathModifierInfo>" +
                "<XpathModifierInfo><Xpath>//B</Xpath><Rule>REMOVE</Rule></XpathModifierInfo></XpathModifierVO></Component>" + _f.Writer(2, "out6"));
            _f.Send(6, "<R><A>velho</A><B>b</B><C>c</C></R>");
            var result = _f.Results("out6", 1).Single();
            Assert.Contains("<A>novo</A>", result);
            Assert.DoesNotContain("<B>", result);
            Assert.Contains("<C>c</C>", result);
        }

        [Fact]
        public void XsdValidator_InvalidDocumentGoesToErrorRouteWithMessages()
        {
            var xsd = Path.Combine(_f.Folder("xsd"), "r.xsd");
            // The schema requires an integer N inside R in namespace urn:r, so 'x' fails it.
            File.WriteAllText(xsd, "<xs:schema xmlns:xs=\"http://www.w3.org/2001/XMLSchema\" targetNamespace=\"urn:r\" elementFormDefault=\"qualified\">" +
                "<xs:element name=\"R\"><xs:complexType><xs:sequence><xs:element name=\"N\" type=\"xs:int\" /></xs:sequence></xs:complexType></xs:element></xs:schema>");
            // XmlNamespace matches the schema's targetNamespace.
            _f.Steps(7, $"<Component Kind=\"1\" Name=\"XSDVALIDATOR\" Next=\"2\" OnError=\"3\"><XSDValidatorVO><XSDPath>{xsd}</XSDPath><XmlNamespace>urn:r</XmlNamespace></XSDValidatorVO></Component>" +
                _f.Writer(2, "out7ok") + _f.Writer(3, "out7err"));
            _f.Send(7, "<R xmlns=\"urn:r\"><N>1</N></R>");
            _f.Send(7, "<R xmlns=\"urn:r\"><N>x</N></R>");
            Assert.Equal(new[] { "<R xmlns=\"urn:r\"><N>1</N></R>" }, _f.Results("out7ok", 1));
            // The error output carries the validator's messages, which name the element N.
            Assert.Contains("N", _f.Results("out7err", 1).Single());
        }

        [Fact]
        public void FileReader_ReadsTheFileNamesItAndMovesItToBackup()
        {
            var input = _f.Folder("in8");
            File.WriteAllText(Path.Combine(input, "a.txt"), "conteudo");
            // FILEREADER reads the files matching the pattern instead of the sent document;
            // STRINGFORMAT's {FILENAME} gives the name of the file read, and ORIGINALDOCUMENT its
            // content.
            _f.Steps(8, $"<Component Kind=\"1\" Name=\"FILEREADER\" Next=\"2\"><FileReaderVO><Directory>{input}</Directory><SearchPattern>*.txt</SearchPattern>" +
                $"<DirectoryBackup>{_f.Folder("bkp8")}</DirectoryBackup></FileReaderVO></Component>" +
                "<Component Kind=\"2\" Name=\"STRINGFORMAT\" Next=\"3\"><StringFormatVO><Content>{FILENAME}={0}</Content><FormatParams><Field><ParamType>ORIGINALDOCUMENT</ParamType></Field></FormatParams></StringFormatVO></Component>" +
                _f.Writer(3, "out8"));
            // The sent text only starts the run; it does not appear in the result.
            _f.Send(8, "inicio");
            Assert.Equal(new[] { "a.txt=conteudo" }, _f.Results("out8", 1));
            // The file was moved out of the input folder into the backup folder with its content
            // kept.
            Assert.False(File.Exists(Path.Combine(input, "a.txt")));
            Assert.Equal("conteudo", File.ReadAllText(Path.Combine(_f.Folder("bkp8"), "a.txt")));
        }

        [Fact]
        public void SleepDelaysAndForkFeedsEveryNextStep()
        {
            // SLEEP holds the document for 3 seconds, then FORK passes it to both steps listed in
            // Next, separated by a space.
            _f.Steps(9, "<Component Kind=\"1\" Name=\"SLEEP\" Next=\"2\"><SleepVO><Seconds>3</Seconds></SleepVO></Component>" +
                "<Component Kind=\"2\" Name=\"FORK\" Next=\"3 4\" />" + _f.Writer(3, "out9a") + _f.Writer(4, "out9b"));
            var watch = Stopwatch.StartNew();
            _f.Send(9, "doc");
            Assert.Equal(new[] { "doc" }, _f.Results("out9a", 1));
            Assert.Equal(new[] { "doc" }, _f.Results("out9b", 1));
            // The elapsed time proves the sleep held the document for at least 3 seconds.
            Assert.True(watch.Elapsed >= TimeSpan.FromSeconds(3));
        }

        [Fact]
        public void BagExtractor_OneDocumentPerChosenParameter()
        {
            // Three static parameters: two names contain NF_ and one does not, and two values are
            // b.
            var parameters = "<Component Kind=\"1\" Name=\"BAGPARAMETERS\" Next=\"2\"><BagParametersVO>" +
                "<BagParameterInfo><Name>NF_1</Name><Type>STATIC</Type><Rule>a</Rule></BagParameterInfo>" +
                "<BagParameterInfo><Name>NF_2</Name><Type>STATIC</Type><Rule>b</Rule></BagParameterInfo>" +
                "<BagParameterInfo><Name>OUTRO</Name><Type>STATIC</Type><Rule>b</Rule></BagParameterInfo></BagParametersVO></Component>";
            // With only a name rule, CONTAINS 'NF_' keeps NF_1 and NF_2 and drops OUTRO; each kept
            // parameter leaves as its own document.
            _f.Steps(10, parameters +
                "<Component Kind=\"2\" Name=\"BAGEXTRACTOR\" Next=\"3\"><BagExtractorVO><BagNameValidation>NF_</BagNameValidation><BagNameRule>CONTAINS</BagNameRule><OperatorCondition>-</OperatorCondition></BagExtractorVO></Component>" +
                _f.Writer(3, "out10"));
            _f.Send(10, "doc");
            var results = _f.Results("out10", 2);
            Assert.Equal(2, results.Length);
            // The documents arrive in parameter order: NF_1 first, then NF_2 with value b.
            Assert.Contains("<Name>NF_1</Name>", results[0]);
            Assert.Contains("<Value>b</Value>", results[1]);

            // With no operator, a name and a value rule both narrow the list.
            _f.Steps(39, parameters + "<Component Kind=\"2\" Name=\"BAGEXTRACTOR\" Next=\"3\"><BagExtractorVO><BagNameValidation>NF_</BagNameValidation><BagNameRule>CONTAINS</BagNameRule>" +
                "<BagValueValidation>b</BagValueValidation><BagValueRule>CONTAINS</BagValueRule><OperatorCondition>-</OperatorCondition></BagExtractorVO></Component>" + _f.Writer(3, "out39"));
            _f.Send(39, "doc");
            // Only NF_2 both contains NF_ and has a value containing b.
            Assert.Contains("<Name>NF_2</Name>", Assert.Single(_f.Results("out39", 1)));
        }

        [Fact]
        public void LogFile_WritesTheDocumentToTheOwnerLog()
        {
            // LOGFILE passes the document on unchanged and writes it at WARN to the owner's log
            // file.
            _f.Steps(11, "<Component Kind=\"1\" Name=\"LOGFILE\" Next=\"2\"><LogFileVO><LogLevel>WARN</LogLevel></LogFileVO></Component>" + _f.Writer(2, "out11"));
            _f.Send(11, "documento-para-o-log");
            Assert.Equal(new[] { "documento-para-o-log" }, _f.Results("out11", 1));
            Assert.Contains("WARN  Teste - documento-para-o-log", File.ReadAllText(Path.Combine(_f.Dir, "Log", "Teste.log")));
        }

        [Fact]
        public void SQLite_QueryWithProcessParameters_AndFailingQueryRetriesThenErrorRoute()
        {
            var db = Path.Combine(_f.Folder("db"), "mf.db");
            // The query runs three statements: @PROCESSDOCUMENT and @PROCESSOWNERID are bound from
            // the process, and DATASET returns the SELECT's rows as Name/Value XML.
            _f.Steps(12, $"<Component Kind=\"1\" Name=\"SQLITE\" Next=\"2\"><SQLiteVO><ConnectionString>Data Source={db}</ConnectionString>" +
                "<Query>CREATE TABLE IF NOT EXISTS T (Doc TEXT, Owner INT); INSERT INTO T VALUES (@PROCESSDOCUMENT, @PROCESSOWNERID); SELECT Doc, Owner FROM T</Query>" +
                "<CommandType>DATASET</CommandType></SQLiteVO></Component>" + _f.Writer(2, "out12"));
            _f.Send(12, "linha");
            var result = _f.Results("out12", 1).Single();
            Assert.Contains("<Name>Doc</Name>", result);
            Assert.Contains("<Value>linha</Value>", result);
            // The owner id bound for this workflow is 1.
            Assert.Contains("<Value>1</Value>", result);

            // Attempts=2 runs the failing query twice before the document takes the OnError route.
            _f.Steps(13, $"<Component Kind=\"1\" Name=\"SQLITE\" Next=\"2\" OnError=\"3\" Attempts=\"2\"><SQLiteVO><ConnectionString>Data Source={db}</ConnectionString>" +
                "<Query>SELECT * FROM NaoExiste</Query></SQLiteVO></Component>" + _f.Writer(2, "out13ok") + _f.Writer(3, "out13err"));
            _f.Send(13, "falha");
            Assert.Equal(new[] { "falha" }, _f.Results("out13err", 1));
            Assert.Empty(Directory.GetFiles(_f.Folder("out13ok")));
            // Counts the error lines logged for workflow 13, step 1-SQLITE: one per attempt.
            Assert.Equal(2, File.ReadAllLines(Path.Combine(_f.Dir, "Log", "microflow.log")).Count(l => l.Contains("[wf13][1-SQLITE] Erro")));
        }

        [Fact]
        public void EditMicroFlowConfigThenRestartEndpoints_ReloadsTheSavedConfig()
        {
            // EDITVALUE sets parameter P through an XPath; the new value is escaped in the step
            // XML and reaches the config as 'novo <1>'.
            _f.Steps(14, "<Component Kind=\"1\" Name=\"EDITMICROFLOWCONFIG\" Next=\"2\"><EditMicroFlowConfigVO><EditMicroFlowConfigInfos><EditMicroFlowConfigInfo>" +
                "<Action>EDITVALUE</Action><XpathToSearch>//ConfigParameter[Name='P']/Value</XpathToSearch><NewValue>novo &lt;1&gt;</NewValue>" +
                "</EditMicroFlowConfigInfo></EditMicroFlowConfigInfos></EditMicroFlowConfigVO></Component>" +
                "<Component Kind=\"2\" Name=\"RESTARTENDPOINTSTHREADS\" Next=\"3\"><RestartEndpointsThreadsVO /></Component>" + _f.Writer(3, "out14"));
            _f.Send(14, "doc");
            // The restart step returns its status message as the document.
            Assert.Equal(new[] { "Threads dos Endpoinsts reiniciadas com sucesso" }, _f.Results("out14", 1));
            var watch = Stopwatch.StartNew();
            // The reload happens after the restart step has returned, so the loop polls for up to
            // 20 seconds until a session exists and the new value has been read.
            while ((_f.Host.Session == null || ApplicationManager.Config.Owners[0].ConfigParameters.Find(p => p.Name == "P").Value != "novo <1>") && watch.Elapsed < TimeSpan.FromSeconds(20))
                System.Threading.Thread.Sleep(100);
            Assert.Equal("novo <1>", ApplicationManager.Config.Owners[0].ConfigParameters.Find(p => p.Name == "P").Value);
            // The saved config file holds the escaped form of the value.
            Assert.Contains("<Value>novo &lt;1&gt;</Value>", File.ReadAllText(Path.Combine(_f.Dir, "Config", "MicroFlowConfig.xml")));

            // the restarted endpoint runs workflows again
            _f.Steps(18, "<Component Kind=\"1\" Name=\"FORK\" Next=\"2\" />" + _f.Writer(2, "out18"));
            // A workflow sent after the restart still reaches its writer.
            _f.Send(18, "depois");
            Assert.Equal(new[] { "depois" }, _f.Results("out18", 1));
        }

        [Fact]
        public void InputMessageQueue_StartsTheOtherWorkflowWithTheDocument()
        {
            // INPUTMESSAGEQUEUE has no Next: it starts workflow kind 16 of owner 0 with the
            // document, and that workflow writes the result.
            _f.Steps(15, "<Component Kind=\"1\" Name=\"INPUTMESSAGEQUEUE\"><InputMessageQueueVO><OwnerId>0</OwnerId><WorkFlowKind>16</WorkFlowKind></InputMessageQueueVO></Component>");
            _f.Steps(16, "<Component Kind=\"1\" Name=\"FORK\" Next=\"2\" />" + _f.Writer(2, "out16"));
            _f.Send(15, "encadeado");
            Assert.Equal(new[] { "encadeado" }, _f.Results("out16", 1));
        }
    
        [Fact]
        public void AssemblyExecutorRunsOracleRetail_BuildsEnviNFeAndWritesTheControlRow()
        {
            // The control table is dropped and recreated from the SQL file, so the row count read
            // below covers only this run.
            using (var connection = new OracleConnection(HostFixture.OracleConnectionString))
            {
                connection.Open();
                new OracleCommand("DROP TABLE IF EXISTS NFE_CONTROL_DOCUMENTS", connection).ExecuteNonQuery();
                new OracleCommand(File.ReadAllText("Data/NFE_CONTROL_DOCUMENTS.sql"), connection).ExecuteNonQuery();
            }
            // ASSEMBLYEXECUTOR loads the named class from the named assembly and passes it the
            // original document as its one parameter.
            _f.Steps(17, "<Component Kind=\"1\" Name=\"ASSEMBLYEXECUTOR\" Next=\"2\"><AssemblyExecutorVO><AssemblyName>torrelio.MicroFlow.Transformation.OracleRetail</AssemblyName>" +
                "<ClassName>OracleRetailSendNFe</ClassName><AssemblyParameters><AssemblyParameter><ParamType>ORIGINALDOCUMENT</ParamType></AssemblyParameter></AssemblyParameters></AssemblyExecutorVO></Component>" +
                _f.Writer(2, "out17"));
            _f.Send(17, File.ReadAllText("Data/nfe.xml"));

            var enviNFe = _f.Results("out17", 1).Single();
            // The enviNFe is built from Data/nfe.xml: its Id, emission time and product value come
            // from that file, with the value written to two decimals.
            Assert.Contains("Id=\"NFe35190512345678000195550010000001231123456787\"", enviNFe);
            Assert.Contains("<dhEmi>2019-05-10T10:20:30-03:00</dhEmi>", enviNFe);
            Assert.Contains("<vProd>10.50</vProd>", enviNFe);
            using (var connection = new OracleConnection(HostFixture.OracleConnectionString))
            {
                connection.Open();
                // The class also wrote one control row; the concatenated string holds the fiscal
                // document id and the contingency flag.
                Assert.Equal("77 0", new OracleCommand("SELECT FISCAL_DOC_ID || ' ' || IS_CONTINGENCY FROM NFE_CONTROL_DOCUMENTS", connection).ExecuteScalar());
            }
        }

        [Fact]
        public void OracleRetailModel_WritesTheLayoutOrderAndReadsNfeProc()
        {
            var ide = new NFeIDE400VO { natOp = "Venda", verProc = "1" };
            ide.NFref.Add(new NFRef400VO { refNFe = "1" });
            var cana = new NFeCana400VO { qTotGer = "3", vFor = "4" };
            cana.deduc.Add(new NFeCanaDeduc400VO { xDed = "d" });
            // The ide elements serialize in layout order, verProc before NFref.
            Assert.Matches("(?s)<verProc>.*<NFref>", XmlHelper.XmlSerialize(ide));
            // The deduc list sits between qTotGer and vFor.
            Assert.Matches("(?s)<qTotGer>.*<deduc>.*<vFor>", XmlHelper.XmlSerialize(cana));
            var transp = new NFeTransp400VO { modFrete = "0", vagao = "V1" };
            transp.vol.Add(new NFeVolume400VO { qVol = "1" });
            // vagao comes before the vol list.
            Assert.Matches("(?s)<vagao>.*<vol>", XmlHelper.XmlSerialize(transp));
            Assert.Matches("(?s)<modBC>.*<vICMSDeson>.*<pST>.*<vICMSSTRet>", XmlHelper.XmlSerialize(new NFeICMS400VO {
                ICMS90 = new NFeICMS90400VO { vICMSDeson = "1", modBC = "3" }, ICMSSN500 = new NFeICMSSN500400VO { pST = "18", vICMSSTRet = "2" } }));
            // XmlDeserialize is an extension on string here, where the Interface test calls the
            // serializer helper directly.
            var proc = "<nfeProc versao=\"4.00\"><protNFe><infProt><nProt>1</nProt></infProt></protNFe></nfeProc>".XmlDeserialize<NFeProcNFe400VO>();
            Assert.Equal("1", proc.protNFe.infProt.nProt);
        }
    }
}
