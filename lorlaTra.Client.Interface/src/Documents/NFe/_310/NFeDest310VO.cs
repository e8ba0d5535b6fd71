/*
 * Data for the dest element; the address nests as enderDest using the shared NFeEndereco310VO
 * type, and null fields are omitted.
 */
using System.Xml.Serialization;


namespace lorlaTra.Client.Interface.Model.Documents.NFe._310
{
	public class NFeDest310VO : XmlDataBaseClass
	{
        public string CNPJ;
        public string CPF;
        public string idEstrangeiro;
        public string xNome;
        public NFeEndereco310VO enderDest;
        public string indIEDest;
        public string IE;
        public string ISUF;
        public string IM;
        public string email;
	}
}
