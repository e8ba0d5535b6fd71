/*
 * Totals written as ICMSTot inside total. Every amount is a preformatted string, so nothing here
 * computes or checks sums, and null fields are omitted from the XML.
 */
namespace lorlaTra.Client.Interface.Model.Documents.NFe._310
{
    public class NFeICMSTotal310VO : XmlDataBaseClass
    {
        public string vBC;
        public string vICMS;
        public string vICMSDeson;
        public string vFCPUFDest;
        public string vICMSUFDest;
        public string vICMSUFRemet;
        public string vBCST;
        public string vST;
        public string vProd;
        public string vFrete;
        public string vSeg;
        public string vDesc;
        public string vII;
        public string vIPI;
        public string vPIS;
        public string vCOFINS;
        public string vOutro;
        public string vNF;
        public string vTotTrib;
    }
}
