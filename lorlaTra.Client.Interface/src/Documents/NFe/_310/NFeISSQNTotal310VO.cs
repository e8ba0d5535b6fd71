/*
 * Strings for the ISSQNtot element inside total; null fields are omitted when serialized.
 */
namespace lorlaTra.Client.Interface.Model.Documents.NFe._310
{
    public class NFeISSQNTotal310VO : XmlDataBaseClass
    {
        public string vServ;
        public string vBC;
        public string vISS;
        public string vPIS;
        public string vCOFINS;
        public string dCompet;
        public string vDeducao;
        public string vOutro;
        public string vDescIncond;
        public string vDescCond;
        public string vISSRet;
        public string cRegTrib;
    }
}
