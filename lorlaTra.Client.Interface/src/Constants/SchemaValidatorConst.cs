/*
 * String constants for the namespace-declaration attribute names, the schemaLocation attribute
 * name, and the signature, schema-instance and application namespace URIs that schema validation
 * works with.
 */
namespace lorlaTra.Client.Interface.Model.Constants
{
	public abstract class SchemaValidatorConst
	{
        public const string XMLNS = "xmlns";
        public const string XMLNS_DS = "xmlns:ds";
        public const string XMLNS_XSI = "xmlns:xsi";
        public const string SCHEMALOCATION = "schemaLocation";

        public const string XMLNS_DS_VALUE = "http://www.w3.org/2000/09/xmldsig#";
        public const string XMLNS_XSI_VALUE = "http://www.w3.org/2001/XMLSchema-instance";
		public const string NAMESPACE = "http://www.jalvatec.com.br/etransportbusiness";
	}
}
