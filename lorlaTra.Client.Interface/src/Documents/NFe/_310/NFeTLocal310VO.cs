/*
 * Location fields shared by retirada and entrega, whose own classes add nothing; the owning field
 * in infNFe sets the element name.
 */
using System.Xml.Serialization;

namespace lorlaTra.Client.Interface.Model.Documents.NFe._310
{
    public class NFeTLocal310VO : XmlDataBaseClass
    {
        public string CNPJ;
        public string CPF;
        public string xLgr;
        public string nro;
        public string xCpl;
        public string xBairro;
        public string cMun;
        public string xMun;
        public string UF;
    }
}
