/*
 * A CNPJ or CPF entry, written as one autXML list item.
 */
namespace lorlaTra.Client.Interface.Model.Documents.NFe._310
{
    public class NFeAutXML310VO : XmlDataBaseClass
    {
        public string CNPJ;
        public string CPF;
    }
}
