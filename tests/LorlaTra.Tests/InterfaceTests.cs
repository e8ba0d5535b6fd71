using System.IO;
using System.Xml.Serialization;
using lorlaTra.Client.Interface.Model.Documents.NFe._310;
using lorlaTra.Client.Interface.Model.Documents.NFe._400;
using Xunit;

namespace LorlaTra.Tests
{
    // lorlaTra.Client.Interface (018): the NF-e 4.00 documents as XmlSerializer writes and reads them.
    public class InterfaceTests
    {
        [Fact]
        public void NFe400WritesTheLayoutOrderAndReadsNfeProc()
        {
            var icms = new NFeICMS400VO { ICMS90 = new NFeICMS90400VO { vICMSDeson = "1", modBC = "3" },
                ICMSSN500 = new NFeICMSSN500400VO { pST = "18", vICMSSubstituto = "5", vICMSSTRet = "2" } };
            var writer = new StringWriter();
            new XmlSerializer(typeof(NFeICMS400VO)).Serialize(writer, icms);
            Assert.Matches("(?s)<modBC>.*<vICMSDeson>.*<pST>.*<vICMSSubstituto>.*<vICMSSTRet>", writer.ToString());
            writer = new StringWriter();
            new XmlSerializer(typeof(NFeICMS310VO)).Serialize(writer, new NFeICMS310VO { ICMS90 = new NFeICMS90310VO { vICMSDeson = "1", modBC = "3" } });
            Assert.Matches("(?s)<modBC>.*<vICMSDeson>", writer.ToString());

            var proc = (NFeProcNFe400VO)new XmlSerializer(typeof(NFeProcNFe400VO)).Deserialize(new StringReader("<nfeProc versao=\"4.00\"><protNFe><infProt><nProt>1</nProt></infProt></protNFe></nfeProc>"));
            Assert.Equal("1", proc.protNFe.infProt.nProt);
        }
    }
}
