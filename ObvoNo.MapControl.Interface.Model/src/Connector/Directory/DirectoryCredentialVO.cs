/*
 * Username, password and domain read from XML; the directory, email garbage and move-file settings
 * reuse this shape.
 */
#region Using

using System.Xml.Serialization;

#endregion

namespace ObvoNo.MapControl.Interface.Model.Connector.Directory
{
    public class DirectoryCredentialVO
    {
        [XmlElement("UserName")]
        public string UserName;

        [XmlElement("Password")]
        public string Password;

        [XmlElement("Domain")]
        public string Domain;
    }
}
