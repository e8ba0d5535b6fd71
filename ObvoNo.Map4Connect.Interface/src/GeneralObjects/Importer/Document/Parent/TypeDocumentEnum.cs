/*
 * Format of an imported document: XSD schema, XML, or delimited text.
 */
namespace ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Importer.Document.Parent
{
    public enum TypeDocumentEnum
    {
        Xsd           = 0,
        Xml           = 1,
        TextDelimited = 2
    }
}
