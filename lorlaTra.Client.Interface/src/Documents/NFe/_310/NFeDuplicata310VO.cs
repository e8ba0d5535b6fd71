/*
 * One entry of the dup list in NFeCobranca310VO.
 */
namespace lorlaTra.Client.Interface.Model.Documents.NFe._310
{
    public class NFeDuplicata310VO : XmlDataBaseClass
    {
        public string nDup;
        public string dVenc;
        public string vDup;
    }
}
