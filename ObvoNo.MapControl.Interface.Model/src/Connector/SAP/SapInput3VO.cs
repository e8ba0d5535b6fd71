/*
 * Holds SAP connector settings read from XML by XmlSerializer, matching each field or property to
 * the element name in its attribute: top-level options plus a server-registration block and a
 * destination block. The two host properties copy their value into GatewayHost, and on the server
 * also into Name, but only while those are still null, so an element given explicitly wins
 * whatever its position. Constructors preset language, pool size and idle timeout, and matching
 * elements then replace them.
 */
using System.Xml.Serialization;
namespace ObvoNo.MapControl.Interface.Model.Connector.SAP
{
    public class SapInput3VO
    {
        /// <summary>
        /// Explicitly false, which is also the default.
        /// </summary>
        public SapInput3VO()
        {
            IsAppendSapProgramId = false;
        }
        [XmlElement("IsAppendSAPProgramId")]
        public bool IsAppendSapProgramId;
        [XmlElement("Encoding")]
        public string Encoding;
        [XmlElement("DirectoryBackUp")]
        public string DirectoryBackUp;
        /// <summary>
        /// Null when the element is missing.
        /// </summary>
        [XmlElement("PrdRegServer")]
        public PrdRegServer PrdRegServer;
        [XmlElement("PrdRegDestination")]
        public PrdRegDestination PrdRegDestination;
    }
    public class PrdRegServer
    {
        private string appServerHost;
        [XmlElement("AppServerHost")]
        public string AppServerHost
        {
            get { return appServerHost; }
            set
            {
                appServerHost = value;
                // The fallback only fills empty slots. If GatewayHost or Name already came from
                // the XML they stay as they are, and a GatewayHost element read later overwrites
                // the copy. Setting AppServerHost a second time does not refresh them once they
                // are filled.
                if (GatewayHost == null) GatewayHost = value;
                if (Name == null) Name = value;
            }
        }
        [XmlElement("ProgramID")]
        public string ProgramID;
        [XmlElement("Name")]
        public string Name;
        [XmlElement("SystemID")]
        public string SystemID;
        [XmlElement("GatewayHost")]
        public string GatewayHost;
        [XmlElement("SAPRouter")]
        public string SAPRouter;
        [XmlElement("User")]
        public string User;
        [XmlElement("Password")]
        public string Password;
        [XmlElement("Client")]
        public string Client;
        [XmlElement("Language")]
        public string Language;
        [XmlElement("PoolSize")]
        public string PoolSize;
        [XmlElement("IdleTimeout")]
        public string IdleTimeout;
        public PrdRegServer()
        {
            // AppServerHost is still null when the constructor runs, so these assignments store
            // null, which leaves GatewayHost and Name open for the setter's fallback.
            GatewayHost = AppServerHost;
            Name = AppServerHost;
            // These defaults apply when the elements are missing. Numbers are kept as text and are
            // not checked.
            Language = "PT";
            PoolSize = "5";
            IdleTimeout = "6000";
        }
    }
    public class PrdRegDestination
    {
        private string messageServerHost;
        [XmlElement("MessageServerHost")]
        public string MessageServerHost
        {
            get { return messageServerHost; }
            set
            {
                messageServerHost = value;
                // Same rule as the server host: for example, host "hostA" with no GatewayHost
                // element gives GatewayHost "hostA".
                if (GatewayHost == null) GatewayHost = value;
            }
        }
        [XmlElement("SystemID")]
        public string SystemID;
        [XmlElement("SystemNumber")]
        public string SystemNumber;
        [XmlElement("GatewayHost")]
        public string GatewayHost;
        [XmlElement("User")]
        public string User;
        [XmlElement("Password")]
        public string Password;
        [XmlElement("Client")]
        public string Client;
        [XmlElement("Language")]
        public string Language;
        [XmlElement("PoolSize")]
        public string PoolSize;
        [XmlElement("IdleTimeout")]
        public string IdleTimeout;
        [XmlElement("SAPRouter")]
        public string SAPRouter;
        [XmlElement("LogonGroup")]
        public string LogonGroup;
        public PrdRegDestination()
        {
            // Stores null, since MessageServerHost is unset at this point; the setter supplies the
            // fallback.
            GatewayHost = MessageServerHost;
            // Same defaults as the server. LogonGroup also falls back to "communication".
            Language = "PT";
            PoolSize = "5";
            IdleTimeout = "6000";
            LogonGroup = "communication";
        }

    }
}
