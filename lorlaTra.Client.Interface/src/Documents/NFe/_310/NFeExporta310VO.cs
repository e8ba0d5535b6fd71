/*
 * Three strings written as child elements of exporta.
 */
namespace lorlaTra.Client.Interface.Model.Documents.NFe._310
{
	public class NFeExporta310VO : XmlDataBaseClass
	{
        public string UFSaidaPais;
        public string xLocExporta;
        public string xLocDespacho;
    }
}
