namespace lorlaTra.Client.Interface.Model.Documents.NFe._310
{
    /// <summary>
    /// The NFe 4.00 VOs name the base class under this namespace; it is the shared Documents.XmlDataBaseClass.
    /// </summary>
    [System.Xml.Serialization.XmlType("NFeXmlDataBaseClass")]
    public class XmlDataBaseClass : Documents.XmlDataBaseClass
    {
    }
}
