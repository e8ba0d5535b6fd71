/*
 * Data for the emit element; it shares NFeEndereco310VO with dest, written here as enderEmit.
 */
using System.Xml.Serialization;


namespace lorlaTra.Client.Interface.Model.Documents.NFe._310
{
	public class NFeEmit310VO : XmlDataBaseClass
	{
        public string CNPJ;
        public string CPF;
        public string xNome;
        public string xFant;
        public NFeEndereco310VO enderEmit;
        public string IE;
        public string IEST;
        public string IM;
        public string CNAE;
        public string CRT;
	}
}
