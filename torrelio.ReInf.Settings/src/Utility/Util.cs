/*
 * Shared helper, returned by Instance, for showing owners and picking certificates. It derives an
 * owner's file format and its send and return provider labels, lists certificates of the local
 * machine store by display name, matches a name back to that display name, and checks e-mail
 * syntax.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.Mail;
using System.Security.Cryptography.X509Certificates;
using torrelio.MicroFlow.Model.Config;

namespace torrelio.ReInf.Settings.Utility
{
    public class Util
    {
        private static Util _instance;
        private static readonly object Lock = new object();

        public static Util Instance
        {
            get
            {
                lock (Lock)
                {
                    if (_instance == null)
                        _instance = new Util();
                    return _instance;
                }
            }
        }

        /// <summary>
        /// A partir do Owner retorna se o tipo de arquivo eh txt ou xml.
        /// </summary>
        public string GetFormatType(Owner owner) =>
            owner.WorkFlows[0].ComponentsFileName.Contains("PadraoTXT") ? FormatType.Txt.GetText() : FormatType.Xml.GetText();

        /// <summary>
        /// A partir do Owner retorna se o tipo do SendProvider.
        /// </summary>
        public string GetSendType(Owner owner) =>
            GetSendTypeEnum(owner) == null ? "-" : GetSendTypeEnum(owner).Value.GetText();

        /// <summary>
        /// No send configuration gives null, shown as "-"; otherwise a directory config gives
        /// Directory, provider text exactly "SQLSERVER" gives SqlServer, and any other provider
        /// gives Oracle. DatabaseConfig must be set whenever DirectoryConfig is null.
        /// </summary>
        public SendReturnType? GetSendTypeEnum(Owner owner) =>
           owner.SendConfiguration == null ? null : owner.SendConfiguration?.DirectoryConfig != null ? SendReturnType.Directory :
           owner.SendConfiguration.DatabaseConfig.Provider == "SQLSERVER" ? SendReturnType.SqlServer :
           SendReturnType.Oracle;

        /// <summary>
        /// A partir do Owner retorna se o tipo do ReturnProvider.
        /// </summary>
        public string GetReturnType(Owner owner) =>
             GetReturnTypeEnum(owner) == null ? "-" : GetReturnTypeEnum(owner).Value.GetText();

        /// <summary>
        /// Same decision order as GetSendTypeEnum, applied to the return configuration.
        /// </summary>
        public SendReturnType? GetReturnTypeEnum(Owner owner) =>
            owner.ReturnConfiguration == null ? null : owner.ReturnConfiguration?.DirectoryConfig != null ? SendReturnType.Directory :
            owner.ReturnConfiguration.DatabaseConfig.Provider == "SQLSERVER" ? SendReturnType.SqlServer :
            SendReturnType.Oracle;


        /// <summary>
        /// Retorna todos os certificados encontrados localmente.
        /// </summary>
        public List<string> GetAllCertificates()
        {
            // Reads the default (My) store of LocalMachine and shows each certificate by friendly
            // name, falling back to the subject's simple name; equal names appear more than once.
            var listCert = new List<string>();

            X509Store store = new X509Store(StoreLocation.LocalMachine);
            store.Open(OpenFlags.ReadOnly);
            X509Certificate2Collection cers = store.Certificates;

            foreach (var cert in cers)
                listCert.Add(string.IsNullOrEmpty(cert.FriendlyName) ? cert.GetNameInfo(X509NameType.SimpleName, false) : cert.FriendlyName);

            store.Close();

            return listCert;
        }

        /// <summary>
        /// Returns the display name used by GetAllCertificates for the first certificate whose
        /// friendly name or subject simple name equals the input exactly. For example, a
        /// certificate with no friendly name and subject name ABC matches the input ABC and returns
        /// ABC; no match returns an empty string.
        /// </summary>
        public string GetCertificateNameByIssuedToName(string nameCertificate)
        {
            var store = new X509Store(StoreLocation.LocalMachine);
            store.Open(OpenFlags.ReadOnly);
            var cert = store.Certificates;

            foreach (var x509 in cert)
            {
                if (x509.FriendlyName.Equals(nameCertificate))
                {
                    return x509.FriendlyName;
                }
                else if (x509.GetNameInfo(X509NameType.SimpleName, false).Equals(nameCertificate))
                {
                    return string.IsNullOrEmpty(x509.FriendlyName) ? x509.GetNameInfo(X509NameType.SimpleName, false) : x509.FriendlyName;
                }

            }

            store.Close();

            return string.Empty;
        }

        /// <summary>
        /// Null or empty input is false; MailAddress throws FormatException on bad syntax, mapped
        /// to false. Display-name forms pass, since the constructor parses them.
        /// </summary>
        public bool IsValidEmailAdress(string emailaddress)
        {
            try
            {
                if (string.IsNullOrEmpty(emailaddress))
                    return false;

                var address = new MailAddress(emailaddress);
                return true;
            }
            catch (System.FormatException)
            {
                return false;
            }
        }
    }
}
