using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using torrelio.MicroFlow.Core.Manager;
using torrelio.MicroFlow.Data.SQLite;
using torrelio.MicroFlow.Logging;
using torrelio.MicroFlow.Model.Interface;
using torrelio.MicroFlow.Model.Components;
using torrelio.MicroFlow.Model.Config;
using torrelio.MicroFlow.Model.Database;
using torrelio.MicroFlow.Model.Process;
using torrelio.MicroFlow.Operations.Enum;
using torrelio.MicroFlow.Operations.Logic;
using torrelio.MicroFlow.Operations.Parameter;
using torrelio.MicroFlow.Util;
using Xunit;

namespace MicroFlowCore.Tests
{
    public class EngineTests
    {
        private const string Config = "<MicroFlowConfig><Version>1</Version>" +
            "<Owner Id=\"1\" Name=\"A\"><ConfigParameters /><WorkFlows><WorkFlow WorkFlowKind=\"3\" Name=\"R-2010\" /></WorkFlows></Owner>" +
            "<Owner Id=\"2\" Name=\"B\"><ConfigParameters /><WorkFlows /></Owner></MicroFlowConfig>";

        [Fact]
        public void XmlHelper_GetsSetsRemovesAndCreatesNodesByXPath()
        {
            const string nfe = "<NFe xmlns=\"http://www.portalfiscal.inf.br/nfe\"><infNFe Id=\"NFe35\"><ide><nNF>10</nNF></ide></infNFe></NFe>";
            Assert.Equal("NFe35", XmlHelper.GetValueByXPathComplete(nfe, "/NFe/infNFe/@Id", true));
            Assert.Equal("<nNF>10</nNF>", XmlHelper.GetValueByXPathComplete(nfe, "//nNF", true, "OuterXml"));
            Assert.Equal("", XmlHelper.GetValueByXPathComplete(nfe, "//missing", true));
            Assert.Equal("2", XmlHelper.GetValueByXPathComplete(Config, "//Owner[position() = last()]/@Id", true));

            string set = XmlHelper.SetValueByXpath(Config, "//Owner[@Id='2']/@Name", "C", true);
            Assert.Equal("C", XmlHelper.GetValueByXPathComplete(set, "//Owner[@Id='2']/@Name", true));

            string removed = XmlHelper.RemoveNodeByXpath(Config, "//Owner[@Id='1']", true);
            Assert.Equal("B", XmlHelper.GetValueByXPathComplete(removed, "//Owner[1]/@Name", true));

            // EDITMICROFLOWCONFIG: clone an owner out of the config and append it as a new owner.
            Owner clone = XmlHelper.GetValueByXPathComplete(Config, "//Owner[@Id=1]", true, "OuterXml").XmlDeserialize<Owner>();
            clone.Id = 3;
            string created = XmlHelper.CreateNodeByXpath(Config, "/MicroFlowConfig", XmlHelper.XmlSerialize(clone), true);
            MicroFlowConfig config = created.XmlDeserialize<MicroFlowConfig>();
            Assert.Equal("R-2010", config.GetOwnerById(3).WorkFlows[0].Name);
            Assert.Equal(3, config.Owners.Count);
        }

        [Fact]
        public void FileHelper_NamesFilesByXPathAndTextPatterns()
        {
            string xml = "<Reinf xmlns=\"x\"><retornoLoteEventos><retornoEventos><evento id=\"ID123\" /></retornoEventos></retornoLoteEventos></Reinf>";
            Assert.Equal("ID123_2055.xml", FileHelper.GetNameFilePattern("{xpath|/Reinf/retornoLoteEventos/retornoEventos/evento/@id|}_2055.xml", xml));

            string txt = "1000;a;b\r\n2000;REC-9;c\r\n";
            Assert.Equal("REC-9_2010.txt", FileHelper.GetNameFilePattern("{valuetxt|;§2000§1|}_2010.txt", txt));
            Assert.Matches("^[0-9a-f-]{36}\\.xml$", FileHelper.GetNameFilePattern("{Guid}.xml", xml));
        }

        [Fact]
        public void ComponentConfig_HandsTheComponentItsVoXml()
        {
            var step = "<ComponentConfig><SleepVO><Seconds>5</Seconds></SleepVO></ComponentConfig>".XmlDeserialize<ComponentConfig>();
            var vo = step.ComponentData.ToString().XmlDeserialize<SleepVO>();
            Assert.Equal(5, vo.Seconds);
        }

        public class SleepVO
        {
            public int Seconds { get; set; }
        }

        [Fact]
        public void ParamCreator_ResolvesEveryParameterType()
        {
            var bag = new ComponentBag
            {
                InputProcess = new MicroFlowProcess { Document = "<a><b>x1</b><b>x2</b></a>", WorkFlowName = "R-1000", Owner = 7 },
                Parameters = new List<BagParameter> { new BagParameter { Name = "CNPJ", Value = "123" } }
            };
            Func<ParamTypeEnum, string, string> resolve = (type, rule) => ParamCreator.CreateInstanceParamType(type).ParamRule(bag, rule);

            Assert.Equal("x1", resolve(ParamTypeEnum.XPath, "/a/b"));
            Assert.Equal("X2", resolve(ParamTypeEnum.XPath2, "upper-case(/a/b[2])"));
            Assert.Equal("<a>", resolve(ParamTypeEnum.Substring, "0;3"));
            Assert.Equal(bag.InputProcess.Document, resolve(ParamTypeEnum.OriginalDocument, "ignored"));
            Assert.Equal("fixo", resolve(ParamTypeEnum.Static, "fixo"));
            Assert.Equal("123", resolve(ParamTypeEnum.BagParameter, "CNPJ"));
            Assert.Null(resolve(ParamTypeEnum.BagParameter, "OUTRO"));
            Assert.Equal("R-1000", resolve(ParamTypeEnum.InputProcess, "WorkFlowName"));
            Assert.Equal("7", resolve(ParamTypeEnum.InputProcess, "Owner"));

            bag.InputProcess.Document = "1000;a\n2000;b;c";
            Assert.Equal("c", resolve(ParamTypeEnum.ValueTxt, "2000§;§2"));
            Assert.Throws<ArgumentOutOfRangeException>(() => resolve(ParamTypeEnum.Substring, "5;50"));
        }

        [Fact]
        public void StarterChain_SolvesEachRule_NumbersAsNumbers()
        {
            var chain = new StarterChain();
            Assert.True(chain.Solve("abc", "b", LogicRuleEnum.Contains));
            Assert.True(chain.Solve("a", "A", LogicRuleEnum.Different));
            Assert.False(chain.Solve("a", "A", LogicRuleEnum.Equal));
            Assert.True(chain.Solve("10", "9", LogicRuleEnum.GreaterThan));
            Assert.False(chain.Solve("10", "9", LogicRuleEnum.LessThan));
            Assert.True(chain.Solve("R-2010", "^R-\\d+$", LogicRuleEnum.Regex));
            Assert.True(chain.Solve("9", "9", LogicRuleEnum.GreaterOrEqualThan));
            Assert.True(chain.Solve("8", "9", LogicRuleEnum.LessOrEqualThan));
            Assert.Throws<FormatException>(() => chain.Solve("x", "9", LogicRuleEnum.GreaterThan));
            Assert.Throws<NullReferenceException>(() => chain.Solve("1", "1", (LogicRuleEnum)99));
            Assert.Equal(LogicRuleEnum.GreaterOrEqualThan, "<LogicRuleEnum>GREATEROREQUAL</LogicRuleEnum>".XmlDeserialize<LogicRuleEnum>());
        }

        [Fact]
        public void SQLiteDaoHelper_RunsParameterizedCommands()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".db");
            var dao = SQLiteDaoManager.Instance.GetDaoHelper(file);
            dao.ExecuteNonQuery("CREATE TABLE MICROFLOWRETURN (ID INTEGER PRIMARY KEY, PROTOCOL TEXT, STATUS INT)", null);
            dao.ExecuteNonQuery("INSERT INTO MICROFLOWRETURN (PROTOCOL, STATUS) VALUES (@P, 0)", new[] { new SQLiteParameter("P", "abc") });

            var byConnectionString = SQLiteDaoManager.Instance.GetDaoHelper("Data Source=" + file);
            Assert.Equal("1", byConnectionString.ExecuteScalar("SELECT MAX(ID) FROM MICROFLOWRETURN WHERE PROTOCOL = @P", new List<SQLiteParameter> { new SQLiteParameter("P", "abc") }));
            Assert.Null(dao.ExecuteScalar("SELECT MAX(ID) FROM MICROFLOWRETURN WHERE PROTOCOL = @P", new[] { new SQLiteParameter("P", "none") }));
            Assert.Equal("abc", dao.ExecuteReader("SELECT PROTOCOL FROM MICROFLOWRETURN", null).Tables[0].Rows[0][0]);
        }
    
        public class EchoAssembly : ICustomAssembly
        {
            public string Execute(params string[] data)
            {
                return string.Join("|", data);
            }
        }

        [Fact]
        public void CustomManager_LoadsTheClassFromTheAssemblyFile()
        {
            CustomManager.CustomAssembliesDirectory = AppDomain.CurrentDomain.BaseDirectory;
            Assert.Equal("a|b", CustomManager.GetCustomAssemblyInstance("MicroFlowCore.Tests", "EngineTests+EchoAssembly").Execute("a", "b"));
            Assert.Throws<TypeLoadException>(() => CustomManager.GetCustomAssemblyInstance("MicroFlowCore.Tests", "Missing"));
        }

        [Fact]
        public void LogHelper_WritesDocumentsWithBracesAsTheyAre()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            LogManager.RegisterLog("owner1", "INFO", dir);
            LogHelper log = LogManager.GetLog("owner1");

            log.Info("{\"id\": 1}");
            log.Info("{0} enviado", "lote");
            log.Debug("abaixo do nivel");

            string text = File.ReadAllText(Path.Combine(dir, "owner1.log"));
            Assert.Contains("{\"id\": 1}", text);
            Assert.Contains("lote enviado", text);
            Assert.DoesNotContain("abaixo do nivel", text);
        }
    }
}
