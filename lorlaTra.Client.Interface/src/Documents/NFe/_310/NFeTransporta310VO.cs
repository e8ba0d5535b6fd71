/*
 * Strings for the transporta element inside transp; null ones are omitted.
 */
namespace lorlaTra.Client.Interface.Model.Documents.NFe._310
{
    public class NFeTransporta310VO : XmlDataBaseClass
	{
        public string CNPJ;
        public string CPF;
        public string xNome;
        public string IE;
        public string xEnder;
        public string xMun;
        public string UF;
    }
}
