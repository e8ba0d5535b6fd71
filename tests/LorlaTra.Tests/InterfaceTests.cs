/*
 * Checks that the NF-e 4.00 and 3.10 ICMS value objects serialize their child elements in a fixed
 * order, and that an nfeProc envelope deserializes down to its protocol number.
 */
using lorlaTra.Client.Core.Util;
using lorlaTra.Client.Interface.Model.Documents.NFe._310;
using lorlaTra.Client.Interface.Model.Documents.NFe._400;
using Xunit;

namespace LorlaTra.Tests
{
    // lorlaTra.Client.Interface (018): the NF-e 4.00 documents as the client's SerializerHelper writes and reads them.
    public class InterfaceTests
    {
        [Fact]
        public void NFe400WritesTheLayoutOrderAndReadsNfeProc()
        {
            var icms = new NFeICMS400VO { ICMS90 = new NFeICMS90400VO { vICMSDeson = "1", modBC = "3" },
                ICMSSN500 = new NFeICMSSN500400VO { pST = "18", vICMSSubstituto = "5", vICMSSTRet = "2" } };
            // The (?s) flag lets .* cross line breaks, so the pattern only checks that the five
            // elements appear in this order, across both ICMS90 and ICMSSN500.
            Assert.Matches("(?s)<modBC>.*<vICMSDeson>.*<pST>.*<vICMSSubstituto>.*<vICMSSTRet>", SerializerHelper.XmlSerialize(icms, false, false));
            Assert.Matches("(?s)<modBC>.*<vICMSDeson>", SerializerHelper.XmlSerialize(new NFeICMS310VO { ICMS90 = new NFeICMS90310VO { vICMSDeson = "1", modBC = "3" } }, false, false));

            var proc = SerializerHelper.XmlDeserialize<NFeProcNFe400VO>("<nfeProc versao=\"4.00\"><protNFe><infProt><nProt>1</nProt></infProt></protNFe></nfeProc>");
            Assert.Equal("1", proc.protNFe.infProt.nProt);
        }
    }
}
