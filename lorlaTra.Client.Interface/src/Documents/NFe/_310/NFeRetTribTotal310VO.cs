/*
 * Strings for the retTrib element inside total; each is written as given, and null ones are left
 * out.
 */
namespace lorlaTra.Client.Interface.Model.Documents.NFe._310
{
    public class NFeRetTribTotal310VO : XmlDataBaseClass
    {
        public string vRetPIS;
        public string vRetCOFINS;
        public string vRetCSLL;
        public string vBCIRRF;
        public string vIRRF;
        public string vBCRetPrev;
        public string vRetPrev;
    }
}
