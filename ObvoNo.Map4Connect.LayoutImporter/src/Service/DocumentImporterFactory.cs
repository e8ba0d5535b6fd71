/*
 * Checks the license, builds a generic import object from the configuration, then passes both to
 * an XML or a text-delimited importer chosen by the configured document type. Unlicensed callers
 * get null.
 */
namespace ObvoNo.Map4Connect.LayoutImporter.Service
{
    using Controller.DocumentImporter;
    using Interface.ValueObject.GeneralObjects.Importer.Document.Parent;
    using Interface.ValueObject.GeneralObjects.Parent;
    using Helper.General;

    public class DocumentImporterFactory
    {
        private readonly GenericImportXmlCreator _genericImportXmlCreator;

        public DocumentImporterFactory()
        {
            _genericImportXmlCreator = new GenericImportXmlCreator();
        }

        public LayoutVO Process(ConfigurationImporterVO configurationImporter)
        {
            LayoutVO returnLayout = null;

            if(!LicenseController.Instance.VerifyIsLicensed())
                return null;

            // The generic import object is built for every document type, including one that
            // neither branch below handles.
            var genericImportVO = _genericImportXmlCreator.ProcessFromFile(configurationImporter);

            if (configurationImporter.TypeDocument == TypeDocumentEnum.Xml)
            {
                var xmlImporter = new XmlImporter();

                returnLayout = xmlImporter.CreateXmlLayout(configurationImporter, genericImportVO);
            }

             // The two checks are separate ifs, so at most one of them matches a given enum value.
             // Any other type leaves returnLayout null.
             if (configurationImporter.TypeDocument == TypeDocumentEnum.TextDelimited)
            {
                var textDelimitedImporter = new TextDelimitedImporter();

                returnLayout = textDelimitedImporter.CreateTextDelimitedLayout(configurationImporter, genericImportVO);
            }

           

            return returnLayout;

        }


    }
}
