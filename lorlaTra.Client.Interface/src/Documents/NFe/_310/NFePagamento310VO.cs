/*
 * Entries for the pag list of infNFe, each with an optional card child.
 */
using System.Xml.Serialization;

namespace lorlaTra.Client.Interface.Model.Documents.NFe._310
{
    public class NFePagamento310VO : XmlDataBaseClass
    {
        public string tPag;
        public string vPag;
        public NFeCard310VO card;
    }

    public class NFeCard310VO : XmlDataBaseClass
    {
        public string tpIntegra;
        public string CNPJ;
        public string tBand;
        public string cAut;
    }
}
