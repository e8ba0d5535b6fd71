/*
 * Holds the user name, password and domain as XML elements; the constructor presets Domain, so
 * deserialized XML without a Domain element keeps that default.
 */
using System.Xml.Serialization;


namespace lorlaTra.Client.Interface.Model.Credentials
{
	public class CredentialsVO
	{
        [XmlElement("UserName")]
		public string UserName
		{
			get;
			set;
		}

        [XmlElement("Password")]
		public string Password
		{
			get;
			set;
		}
		
		[XmlElement("Domain")]
		public string Domain
		{
			get;
			set;
		}

        public CredentialsVO()
        {
            Domain = "jalvatec.local";
        }
    }
}
