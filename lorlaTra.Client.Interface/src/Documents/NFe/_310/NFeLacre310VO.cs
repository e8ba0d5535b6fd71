/*
 * One lacres item of a volume, holding nLacre.
 */
namespace lorlaTra.Client.Interface.Model.Documents.NFe._310
{
    public class NFeLacre310VO : XmlDataBaseClass
    {
        public string nLacre;
    }
}
