/*
 * Runs the config upgrade programs in process against a temporary copy of a config folder, then
 * checks the rewritten MicroFlowConfig.xml and its backup. CopyConfig copies a folder from the
 * test output into a GUID-named temp directory, RunMain hands that directory to the program's
 * entry point as its only argument, and Read deserializes one file from it. The 2.2.0 test starts
 * from the output of the 2.1.5 upgrade, so the two programs run in that order.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using torrelio.MicroFlow.Model.Config;
using torrelio.MicroFlow.Util;
using Xunit;

namespace MicroFlowCore.Tests
{
    public class ConfigUpgradeTests
    {
        private static readonly string BaseDir = AppDomain.CurrentDomain.BaseDirectory;

        private static void RunMain(Assembly program, string configDir)
        {
            // The argument array is wrapped in an object array, because Main(string[]) takes a
            // single parameter.
            program.EntryPoint.Invoke(null, new object[] { new[] { configDir } });
        }

        private static string CopyConfig(string folder)
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            foreach (string file in Directory.GetFiles(Path.Combine(BaseDir, folder)))
                File.Copy(file, Path.Combine(dir, Path.GetFileName(file)), true);
            return dir;
        }

        private static MicroFlowConfig Read(string dir, string file)
        {
            return File.ReadAllText(Path.Combine(dir, file)).XmlDeserialize<MicroFlowConfig>();
        }

        private static void Upgrade2150(string dir)
        {
            // Reaching the assembly through one of its types also makes sure it is loaded before
            // its entry point is invoked.
            RunMain(typeof(UpdateConfigVersion2150.Utils).Assembly, dir);
        }

        [Fact]
        public void UpdateConfigVersion2150_UpgradesFromTemplate_AddsEvent2055_AndKeepsBackup()
        {
            string dir = CopyConfig("Config2150");
            // The template is read before the upgrade, to compare the result against it
            // afterwards.
            MicroFlowConfig template = Read(dir, "MicroFlowConfigTemplate.xml");

            Upgrade2150(dir);

            MicroFlowConfig config = Read(dir, "MicroFlowConfig.xml");
            // The upgrade keeps the previous config as Config.bkp, still at 2.1.0, and writes the
            // new version into MicroFlowConfig.xml.
            Assert.Equal("2.1.0.00", Read(dir, "Config.bkp").Version);
            Assert.Equal("2.1.5.00", config.Version);

            Owner txtSqlServer = config.GetOwnerById(1);
            Owner xmlOracle = config.GetOwnerById(2);
            // Owner 1 takes its XSD_LOTE value from template owner 1.
            Assert.Equal(template.GetOwnerById(1).ConfigParameters.Find(c => c.Name == "XSD_LOTE").Value,
                txtSqlServer.ConfigParameters.Find(c => c.Name == "XSD_LOTE").Value);
            // Owner 2 gets SIGNUSINGNEWMETHOD exactly once, set to false.
            Assert.Equal("false", xmlOracle.ConfigParameters.Single(c => c.Name == "SIGNUSINGNEWMETHOD").Value);
            Assert.Equal(template.GetOwnerById(1).WorkFlows.Select(w => w.ComponentsFileName), txtSqlServer.WorkFlows.Select(w => w.ComponentsFileName));
            // Owner 2's workflows match template owner 4, not template owner 2.
            Assert.Equal(template.GetOwnerById(4).WorkFlows.Select(w => w.ComponentsFileName), xmlOracle.WorkFlows.Select(w => w.ComponentsFileName));

            // Kind 14 gains a search pattern on the send side and a save pattern on the return
            // side.
            Assert.Equal("*_2055.txt", txtSqlServer.SendConfiguration.MicroFlowConfigurations.Single(m => m.WorkFlowKind == 14).SearchNamePattern);
            Assert.Equal("{valuetxt|;§2000§1|}_2055.txt", txtSqlServer.ReturnConfiguration.MicroFlowConfigurations.Single(m => m.WorkFlowKind == 14).SaveNamePattern);
            // Owner 2 sends and returns through tables: no file name patterns are added.
            Assert.Empty(xmlOracle.ReturnConfiguration.MicroFlowConfigurations);

            // A second run finds 2.1.5 and leaves the backup and the patterns as they are.
            Upgrade2150(dir);
            Assert.Equal("2.1.0.00", Read(dir, "Config.bkp").Version);
            // After the second run there is still a single kind-14 entry, so it was not added
            // twice.
            Assert.Single(Read(dir, "MicroFlowConfig.xml").GetOwnerById(1).SendConfiguration.MicroFlowConfigurations, m => m.WorkFlowKind == 14);
        }

        [Fact]
        public void UpdateConfigVersion2200_AddsAsyncEventsUrlsAndTemplateWorkflows()
        {
            string dir = CopyConfig("Config2150");
            Upgrade2150(dir);
            // The 2.2.0 template replaces the 2.1.5 one in the folder before the second program
            // runs.
            File.Copy(Path.Combine(BaseDir, "Config2200", "MicroFlowConfigTemplate.xml"), Path.Combine(dir, "MicroFlowConfigTemplate.xml"), true);
            // The homologation owner lists its return-service URL before the reception URL.
            MicroFlowConfig upgraded = Read(dir, "MicroFlowConfig.xml");
            // Reverse(0, 2) swaps owner 1's first two parameters, so the upgrade cannot rely on
            // where they sit in the list.
            upgraded.GetOwnerById(1).ConfigParameters.Reverse(0, 2);
            File.WriteAllText(Path.Combine(dir, "MicroFlowConfig.xml"), XmlHelper.XmlSerialize(upgraded, false, false));

            RunMain(typeof(UpdateConfigVersion2200.Program).Assembly, dir);

            MicroFlowConfig config = Read(dir, "MicroFlowConfig.xml");
            Assert.Equal("2.1.5.00", Read(dir, "Config.bkp").Version);
            // The backup now holds the 2.1.5 config that this run replaced.
            Assert.Equal("2.2.0.08", config.Version);

            Owner hml = config.GetOwnerById(1);
            Owner prd = config.GetOwnerById(2);
            // The homologation owner still gets its reception URL although its parameters were
            // swapped, so the URLs are found by name, not by position.
            Assert.Equal("https://pre-reinf.receita.economia.gov.br/recepcao/lotes", hml.ConfigParameters.Single(c => c.Name == "URL_API_REINF").Value);
            Assert.Equal("https://reinf.receita.economia.gov.br/consulta/lotes", prd.ConfigParameters.Single(c => c.Name == "URL_API_REINF_CONSULTA").Value);
            // The async batch mapping parameter is added exactly once.
            Assert.Single(prd.ConfigParameters, c => c.Name == "MAP_XML_LOTE_ASYNC");

            // Kinds 15 and 20 gain file patterns like kind 14 did.
            Assert.Equal("{valuetxt|;§1300§6|}_1050.txt", hml.ReturnConfiguration.MicroFlowConfigurations.Single(m => m.WorkFlowKind == 15).SaveNamePattern);
            Assert.Equal("*_4099.txt", hml.SendConfiguration.MicroFlowConfigurations.Single(m => m.WorkFlowKind == 20).SearchNamePattern);

            // Workflows come from the template of the same layout and database, sorted by kind.
            Assert.Equal(Enumerable.Range(1, 20).Where(k => k != 9), hml.WorkFlows.Select(w => w.WorkFlowKind));
            // Each owner's workflow files come from the template that matches its text/SQL Server
            // or XML/Oracle setup.
            Assert.All(hml.WorkFlows, w => Assert.EndsWith("TXT_SQLServer_Assincrono.xml", w.ComponentsFileName));
            Assert.All(prd.WorkFlows, w => Assert.EndsWith("XML_Oracle_Assincrono.xml", w.ComponentsFileName));
        }
    }
}
