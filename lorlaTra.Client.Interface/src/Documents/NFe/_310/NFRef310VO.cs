/*
 * References from an NFe to other documents. Each reference is given either as a key string or as
 * one of three nested structures. XmlSerializer omits null fields, so only the members that are
 * set appear in the XML.
 */
using System.Xml.Serialization;

namespace lorlaTra.Client.Interface.Model.Documents.NFe._310
{
    /// <summary>
    /// A caller fills whichever members apply; nothing here checks that only one is set.
    /// </summary>
    public class NFRef310VO : XmlDataBaseClass
    {
        public string refNFe;
        public RefNF310VO refNF;
        public RefNFP310VO refNFP;
        public string refCTe;
        public RefECF310VO refECF;
    }

    public class RefNF310VO : XmlDataBaseClass
    {
        public string cUF;
        public string AAMM;
        public string CNPJ;
        public string mod;
        public string serie;
        public string nNF;
    }

    public class RefNFP310VO : XmlDataBaseClass
    {
        public string cUF;
        public string AAMM;
        public string CNPJ;
        public string CPF;
        public string IE;
        public string mod;
        public string serie;
        public string nNF;
    }

    public class RefECF310VO : XmlDataBaseClass
    {
        public string mod;
        public string nECF;
        public string nCOO;
    }
}
