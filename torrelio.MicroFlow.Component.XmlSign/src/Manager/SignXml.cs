/*
 * Signs XML with an enveloped RSA-SHA256 XML-DSig signature, using a certificate looked up by
 * name. SignXml loads and checks the certificate, then passes the XML to XmlSigner. XmlSigner
 * parses the XML and builds a signature whose reference is the id value read through an XPath. It
 * appends that signature either to every element with a given tag or to the root element.
 * SignedXmlWithId lets such references also resolve to elements carrying a wsu:Id attribute. Both
 * signature builders share one static lock and register the rsa-sha256 description before signing.
 */
using torrelio.MicroFlow.Util;
using System;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Xml;

namespace torrelio.MicroFlow.Component.XmlSign.Manager
{
    /// <summary>
    /// Lets callers tell an expired certificate apart from other signing failures; SignXml rethrows
    /// it under the same type so Process can catch it separately.
    /// </summary>
    [Serializable]
    class CertificateExpiredException : Exception
    {
        public CertificateExpiredException()
        {
        }

        public CertificateExpiredException(string message) : base(message)
        {
        }

        public CertificateExpiredException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected CertificateExpiredException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }
    }

    /// <summary>
    /// A SignedXml that also resolves reference ids to elements with a wsu:Id attribute, not only
    /// the attribute names the base class looks for.
    /// </summary>
    public class SignedXmlWithId : SignedXml
    {
        public SignedXmlWithId(XmlDocument xml) : base(xml)
        {
        }
        public SignedXmlWithId(XmlElement xmlElement) : base(xmlElement)
        {
        }

        /// <summary>
        /// Called while signing to resolve a reference such as "#abc" to an element: with id "abc",
        /// the base lookup runs first, and only if it finds nothing is the whole document searched
        /// for an element whose wsu:Id equals "abc".
        /// </summary>
        public override XmlElement GetIdElement(XmlDocument doc, string id)
        {
            var node = base.GetIdElement(doc, id);
            if (node == null)
            {
                var nsManager = new XmlNamespaceManager(doc.NameTable);
                nsManager.AddNamespace("wsu", "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-utility-1.0.xsd");
                // The first match in document order wins; a non-element match becomes null through
                // the as-cast.
                node = doc.SelectSingleNode("//*[@wsu:Id=\"" + id + "\"]", nsManager) as XmlElement;
            }
            return node;
        }
    }

    public class SignXml
    {
        /// <summary>
        /// This overload sets no expiry check and signs every tagToSign element, each signature
        /// referencing the id from xPathId.
        /// </summary>
        public string SignXmlFiles(string xml, string tagToSign, string xPathId, string certName)
        {
            try
            {
				// A null result is turned into an exception here, but the catch below turns it,
				// like any failure, into a plain Exception whose message holds the full text of
				// the original.
				var certificado = CertificateLoader.Instance.LoadCertificateOnStore(certName);

				if(certificado == null)
					throw new Exception($"Certificado'{certName}' não encontrado no sistema.");
				var signer = new XmlSigner();
				return signer.SignDocument(xml, tagToSign, xPathId, certificado);
            }
            catch (Exception e)
            {
                throw new Exception($"Ocorreu um erro ao assinar o documento. Erro {e}");
			}
		}
		/// <summary>
		/// Unlike the tag overload, this one rejects expired certificates and signs only once,
		/// appending to the root.
		/// </summary>
		public string SignXmlFiles(string xml, string xPathId, string certName, bool usingNewMethod = false)
        {
            try
            {
				var certificado = CertificateLoader.Instance.LoadCertificateOnStore(certName);

                if(certificado == null)
					throw new Exception($"Certificado '{certName}' não encontrado no sistema.");

                // NotAfter is in local time, so it is compared with the local clock; a certificate
                // whose NotAfter is exactly now already counts as expired.
                if(certificado.NotAfter <= System.DateTime.Now)
					throw new CertificateExpiredException($"Certificado '{certName}' expirado.");

				var signer = new XmlSigner();

				return signer.SignDocument(xml, xPathId, certificado, usingNewMethod);
            }
            catch (CertificateExpiredException ce)
            {
				throw new CertificateExpiredException($"Ocorreu um erro ao assinar o documento. Erro: {ce.Message}");
			}
            catch (Exception e)
            {
                throw new Exception($"Ocorreu um erro ao assinar o documento. Erro {e}");
            }
        }
    }

	public class XmlSigner
	{
		/// <summary>
		/// Static, so signing is serialized across every XmlSigner instance, not just within one.
		/// </summary>
		private static readonly object _lock = new object();

		/// <summary>
		/// Parses the XML and appends one signature as the last child of every element named
		/// tagToSign under the root (the root itself is not matched), with each signature built
		/// from the same xPathId.
		/// </summary>
		public string SignDocument(string xml, string tagToSign, string xPathId, X509Certificate2 certificado)
		{
			var xmlDoc = new XmlDocument();
			xmlDoc.LoadXml(xml);

			if (xmlDoc.DocumentElement != null)
			{
				var nodeList = xmlDoc.DocumentElement.GetElementsByTagName(tagToSign);

				if (nodeList.Count == 0)
					throw new Exception("O elemento " + tagToSign + " não foi encontrado no documento");

				// GetXml returns an element owned by another document, so it is imported before
				// AppendChild, which rejects foreign nodes.
				foreach (XmlNode node in nodeList)
				{
					XmlElement signature = CreateSignature(xmlDoc, xPathId, certificado);
					node.AppendChild(xmlDoc.ImportNode(signature, true));
				}
			}

			return xmlDoc.InnerXml;
		}

		/// <summary>
		/// Builds a single signature and appends it as the last child of the root element. The
		/// key-copying builder is tried first, and any exception from it, such as a private key
		/// that cannot be exported as XML, falls back to CreateSignatureNewMethod.
		/// </summary>
		public string SignDocument(string xml, string xPathId, X509Certificate2 certificado, bool usingNewMethod = false)
		{
			var xmlDoc = new XmlDocument();
			xmlDoc.LoadXml(xml);

			XmlElement signature;
			try
			{
				signature = CreateSignature(xmlDoc, xPathId, certificado);
			}
			catch(Exception)
			{
				signature = CreateSignatureNewMethod(xmlDoc, xPathId, certificado);
			}

			xmlDoc.DocumentElement.AppendChild(xmlDoc.ImportNode(signature, true));

			return xmlDoc.InnerXml;
		}

		/// <summary>
		/// Runs at the start of each signature build, inside the lock, so the rsa-sha256 URI set
		/// below is known to CryptoConfig before ComputeSignature.
		/// </summary>
		private static void RegisterSha256SignatureDescription()
		{
			try
			{
				AddSha256SignatureDescription();
			}
			catch( TypeLoadException )
			{
				// Mono's System.Deployment lacks the type; its CryptoConfig maps rsa-sha256 by itself.
			}
		}

		// A method of its own: naming a type that the runtime lacks fails the whole method that names it.
		[System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.NoInlining )]
		private static void AddSha256SignatureDescription()
		{
			// Add hash sha256 to key encoding
			System.Security.Cryptography.CryptoConfig.AddAlgorithm( 
				typeof( System.Deployment.Internal.CodeSigning.RSAPKCS1SHA256SignatureDescription ), 
				new[] { "http://www.w3.org/2001/04/xmldsig-more#rsa-sha256" } );
		}

		/// <summary>
		/// Builds a detached Signature element covering the element whose id is read through
		/// xPathId. For id "A1" the reference URI is "#A1", which SignedXmlWithId resolves.
		/// </summary>
		private XmlElement CreateSignature(XmlDocument xmlDoc, string xPathId, X509Certificate2 certificate)
		{
			lock( _lock )
			{
				RegisterSha256SignatureDescription();

				var keyInfo = new KeyInfo();
				keyInfo.AddClause(new KeyInfoX509Data(certificate));

				var reference = new Reference();
				// Gets the id attribute value.
				string id = XmlHelper.GetValueByXPathComplete(xmlDoc.InnerXml, xPathId, true);
				// Sets Uri
				reference.Uri = "#" + id;

				// Add Xml dig transforms
				var env = new XmlDsigEnvelopedSignatureTransform();
				// The enveloped transform drops the Signature element from the digest; without it,
				// appending the signature inside the signed content would break verification.
				reference.AddTransform(env);
				var c14 = new XmlDsigC14NTransform();
				reference.AddTransform(c14);

				reference.DigestMethod = "http://www.w3.org/2001/04/xmlenc#sha256";

				// Create the key container
				var cspParams = new System.Security.Cryptography.CspParameters( 24 )
				{
					KeyContainerName = "XML_DISG_RSA_KEY"
				};
				// The certificate's private key is exported with its private parameters and loaded
				// into a provider under a fixed container name. This needs an exportable key, and
				// the lock keeps concurrent calls from using that container at the same time.
				var csp = new System.Security.Cryptography.RSACryptoServiceProvider( cspParams );
				csp.FromXmlString(certificate.PrivateKey.ToXmlString(true));

				var signxml = new SignedXmlWithId(xmlDoc)
				{
					SigningKey = csp,
					KeyInfo = keyInfo
				};

				signxml.SignedInfo.SignatureMethod = "http://www.w3.org/2001/04/xmldsig-more#rsa-sha256";
				signxml.SignedInfo.CanonicalizationMethod = "http://www.w3.org/TR/2001/REC-xml-c14n-20010315";

				signxml.AddReference(reference);
				// Digest and signature are computed over xmlDoc as it is now, so the document must
				// not change between here and the append done by the caller.
				signxml.ComputeSignature();

				return signxml.GetXml();
			}
		}

		/// <summary>
		/// Same signature as CreateSignature, but signs with the certificate's RSA private key
		/// directly rather than copying it into a named container.
		/// </summary>
		private XmlElement CreateSignatureNewMethod(XmlDocument xmlDoc, string xPathId, X509Certificate2 certificate)
		{
			lock( _lock )
			{
				RegisterSha256SignatureDescription();

				var keyInfo = new KeyInfo();
				keyInfo.AddClause(new KeyInfoX509Data(certificate));

				var reference = new Reference();
				// Gets the id attribute value.
				string id = XmlHelper.GetValueByXPathComplete(xmlDoc.InnerXml, xPathId, true);
				// Sets Uri
				reference.Uri = "#" + id;

				// Add Xml dig transforms
				var env = new XmlDsigEnvelopedSignatureTransform();
				reference.AddTransform(env);
				var c14 = new XmlDsigC14NTransform();
				reference.AddTransform(c14);

				reference.DigestMethod = "http://www.w3.org/2001/04/xmlenc#sha256";

				var signxml = new SignedXmlWithId(xmlDoc)
				{
					SigningKey = System.Security.Cryptography.X509Certificates.RSACertificateExtensions.GetRSAPrivateKey(certificate),
					KeyInfo = keyInfo
				};

				signxml.SignedInfo.SignatureMethod = "http://www.w3.org/2001/04/xmldsig-more#rsa-sha256";
				signxml.SignedInfo.CanonicalizationMethod = "http://www.w3.org/TR/2001/REC-xml-c14n-20010315";

				signxml.AddReference(reference);
				signxml.ComputeSignature();

				return signxml.GetXml();
			}
		}
	}
}
