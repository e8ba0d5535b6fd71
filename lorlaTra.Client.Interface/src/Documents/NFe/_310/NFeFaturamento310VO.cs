/*
 * The fat element nested in cobr, made of four strings.
 */
namespace lorlaTra.Client.Interface.Model.Documents.NFe._310
{
    public class NFeFaturamento310VO : XmlDataBaseClass
    {
        public string nFat;
        public string vOrig;
        public string vDesc;
        public string vLiq;
    }
}
