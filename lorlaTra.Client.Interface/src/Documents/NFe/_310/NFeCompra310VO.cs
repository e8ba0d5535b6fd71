/*
 * Three strings written as child elements of compra.
 */
namespace lorlaTra.Client.Interface.Model.Documents.NFe._310
{
	public class NFeCompra310VO : XmlDataBaseClass
	{
        public string xNEmp;
        public string xPed;
        public string xCont;
    }
}
