namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Importer.Document.Parent
{
    public enum TypeDocumentEnum
    {
        /// <summary>
        /// XSD
        /// </summary>
        Xsd = 0,

        /// <summary>
        /// XML
        /// </summary>
        Xml = 1,

        /// <summary>
        /// DELIMITED
        /// </summary>
        TextDelimited = 2,

        /// <summary>
        /// Json
        /// </summary>
        Json = 3
    }
}
