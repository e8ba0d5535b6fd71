/*
 * Holds the settings Process reads from component data: certificate name, tag or XPath to sign,
 * and a signing-method flag.
 */
namespace torrelio.MicroFlow.Component.XmlSign.Model
{
    public class SignInformationVO
    {
		public string CertificateName { get; set; }
		public string TagToSign { get; set; }
        public string XPathId { get; set; }
        public bool SignUsingNewMethod { get; set; }
    }
}
