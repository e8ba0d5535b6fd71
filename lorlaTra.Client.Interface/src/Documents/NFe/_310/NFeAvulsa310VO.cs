/*
 * Data for the avulsa element of infNFe; every value is a plain string, and null ones are omitted.
 */
namespace lorlaTra.Client.Interface.Model.Documents.NFe._310
{
    public class NFeAvulsa310VO : XmlDataBaseClass
	{
        public string CNPJ;
        public string xOrgao;
        public string matr;
        public string xAgente;
        public string fone;
        public string UF;
        public string nDAR;
        public string dEmi;
        public string vDAR;
        public string repEmi;
        public string dPag;
    }
}
