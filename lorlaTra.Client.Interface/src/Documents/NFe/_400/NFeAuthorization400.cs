/*
 * Defines the address shapes used by the NFe 4.00 classes. NFeEndereco400VO is nested under the
 * emitter and the recipient, and NFeTLocal400VO holds the same address fields inline next to a
 * party's own identifiers.
 */
using System.Xml.Serialization;
using lorlaTra.Client.Interface.Model.Documents.NFe._310;


namespace lorlaTra.Client.Interface.Model.Documents.NFe._400
{
	#region Classes

    public class NFeEndereco400VO : XmlDataBaseClass
    {
        public string xLgr;
        public string nro;
        public string xCpl;
        public string xBairro;
        public string cMun;
        public string xMun;
        public string UF;
        public string CEP;
        public string cPais;
        public string xPais;
        public string fone;
    }
    
    /// <summary>
    /// Has no nested address object, so a location's CNPJ or CPF, name and address sit side by side
    /// as plain strings.
    /// </summary>
    public class NFeTLocal400VO : XmlDataBaseClass
    {
        public string CNPJ;
        public string CPF;
        public string xNome;
        public string xLgr;
        public string nro;
        public string xCpl;
        public string xBairro;
        public string cMun;
        public string xMun;
        public string UF;
        public string CEP;
        public string cPais;
        public string xPais;
        public string fone;
        public string email;
        public string IE;
	}
    
    #endregion
}
