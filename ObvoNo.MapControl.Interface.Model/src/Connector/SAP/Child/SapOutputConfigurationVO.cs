/*
 * Holds SAP output destinations under a SapOutConfig root; each has an identifier plus connection
 * and logon settings such as hosts, system number, client, user, language, logon group, and debug
 * and trace switches.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ObvoNo.MapControl.Interface.Model.Connector.SAP.Child
{
    [XmlRoot("SapOutConfig")]
    public class SapOutputConfigurationVO
    {
        /// <summary>
        /// Without XmlArray, each destination is a repeated DestinationOut element directly under
        /// the root; the constructor starts the list empty.
        /// </summary>
        [XmlElement("DestinationOut")]
        public List<SapOutputDestinationVO> SapOutputDestinations;

        public SapOutputConfigurationVO()
        {
            SapOutputDestinations = new List<SapOutputDestinationVO>();
        }
    }

    public class SapOutputDestinationVO
    {
        [XmlElement("Identifier")]
        public string Identifier;

        [XmlElement("AppServerHost")]
        public string AppServerHost;

        /// <summary>
        /// Stored as short, so XML holding a value outside -32768 to 32767 makes deserialization
        /// fail; Client behaves the same way.
        /// </summary>
        [XmlElement("SystemNumber")]
        public short SystemNumber;

        [XmlElement("SAPUsername")]
        public string SAPUserName;

        [XmlElement("SAPPassword")]
        public string SAPPassword;

        [XmlElement("SapSystemName")]
        public string SapSystemName;

        [XmlElement("SAPRouterString")]
        public string SAPRouterString;

        [XmlElement("Client")]
        public short Client;

        [XmlElement("Language")]
        public string Language;

        [XmlElement("LogonGroup")]
        public string LogonGroup;

        [XmlElement("MsgServerHost")]
        public string MsgServerHost;

        [XmlElement("AbapDebug")]
        public bool AbapDebug;

        [XmlElement("Trace")]
        public bool Trace;
    }
}
