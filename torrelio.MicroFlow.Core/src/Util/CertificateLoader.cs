using System;
using System.Security.Cryptography.X509Certificates;

namespace torrelio.MicroFlow.Util
{
    /// <summary>
    /// Localiza certificados no repositorio pessoal (My) do usuario e da maquina, pelo nome do
    /// assunto.
    /// </summary>
    public class CertificateLoader
    {
        private static readonly CertificateLoader _instance = new CertificateLoader();

        public static CertificateLoader Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Certificado de nome certificateName; null quando o nome e vazio ou nao ha certificado.
        /// </summary>
        public static X509Certificate2 LoadX509Certificate(string certificateName)
        {
            if (string.IsNullOrEmpty(certificateName))
                return null;

            return FindCertificate(StoreLocation.CurrentUser, certificateName)
                ?? FindCertificate(StoreLocation.LocalMachine, certificateName);
        }

        public X509Certificate2 LoadCertificateOnStore(string certificateName)
        {
            return LoadX509Certificate(certificateName);
        }

        private static X509Certificate2 FindCertificate(StoreLocation location, string certificateName)
        {
            var store = new X509Store(StoreName.My, location);
            try
            {
                store.Open(OpenFlags.ReadOnly | OpenFlags.OpenExistingOnly);
                var found = store.Certificates.Find(X509FindType.FindBySubjectName, certificateName, false);
                return found.Count > 0 ? found[0] : null;
            }
            catch (System.Security.Cryptography.CryptographicException)
            {
                // Repositorio inexistente para este usuario/maquina.
                return null;
            }
            finally
            {
                store.Close();
            }
        }
    }
}
