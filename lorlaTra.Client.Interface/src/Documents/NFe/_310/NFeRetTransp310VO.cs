/*
 * Six strings written as child elements of retTransp inside transp; null ones are omitted.
 */
namespace lorlaTra.Client.Interface.Model.Documents.NFe._310
{
    public class NFeRetTransp310VO : XmlDataBaseClass
    {
        public string vServ;
        public string vBCRet;
        public string pICMSRet;
        public string vICMSRet;
        public string CFOP;
        public string cMunFG;
    }
}
