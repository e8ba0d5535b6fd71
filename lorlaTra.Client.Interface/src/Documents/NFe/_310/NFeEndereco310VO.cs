/*
 * Address fields shared by emit and dest; the owning field's name sets the element name, enderEmit
 * or enderDest.
 */
using System.Xml.Serialization;


namespace lorlaTra.Client.Interface.Model.Documents.NFe._310
{
	public class NFeEndereco310VO : XmlDataBaseClass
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
}
