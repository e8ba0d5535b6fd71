/*
 * Models outgoing email settings read under SendEmail: SMTP servers, directories whose files are
 * mailed, retry timing and optional moving of processed files. Servers and directories are linked
 * by Guid: each EmailDirectoryDataVO names its server through the serverInformationGuid attribute,
 * which matches the guid attribute of a ServerInformationVO. Constructors pre-create lists and
 * address sets, so omitted elements leave them empty rather than null. AttachmentsEmail is not
 * referenced by the other types here; it pairs raw bytes with a file name and has no XML
 * attributes.
 */
#region Using

using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using ObvoNo.MapControl.Interface.Model.Connector.Directory;

#endregion

namespace ObvoNo.MapControl.Interface.Model.Connector.Email
{
    public class AttachmentsEmail
    {
        public byte[] FileData;
        public string FileName;
    }

    [XmlRoot("SendEmail")]
    public class SendEmailVO
    {
        /// <summary>
        /// The element name ControlEmailFileName differs in word order from the field name
        /// EmailControlFileName.
        /// </summary>
        [XmlElement("ControlEmailFileName")]
        public string EmailControlFileName;

        [XmlArrayItem("ServerInformation")]
        [XmlArray("ServerInformations")]
        public List<ServerInformationVO> ServerInformations;

        [XmlArray("EmailDirectories")]
        [XmlArrayItem("EmailDirectory")]
        public List<EmailDirectoryDataVO> EmailDirectories;

        /// <summary>
        /// Read from TryAgainInSeconds; the constructor defaults it to 15 seconds and
        /// NumberOfAttempts to 1 when the XML omits them.
        /// </summary>
        [XmlElement("TryAgainInSeconds")]
        public int TimeToTryAgainInSeconds;

        [XmlElement("NumberOfAttempts")]
        public int NumberOfAttempts;

        [XmlElement("ExtraMoveFile")]
        public ExtraMoveFileVO ExtraMoveFile;

        public SendEmailVO()
        {
            TimeToTryAgainInSeconds = 15;
            NumberOfAttempts = 1;
            ServerInformations = new List<ServerInformationVO>();
            EmailDirectories = new List<EmailDirectoryDataVO>();
        }
    }

    public class ExtraMoveFileVO
    {
        [XmlElement("DirectoryForSuccessFiles")]
        public string DirectoryForSuccessFiles;
        [XmlElement("SuccessDirectoryCredential")]
        public DirectoryCredentialVO SuccessDirectoryCredential;
        [XmlElement("DirectoryForErrorFiles")]
        public string DirectoryForErrorFiles;
        [XmlElement("ErrorDirectoryCredential")]
        public DirectoryCredentialVO ErrorDirectoryCredential;
    }

    public class ServerInformationVO
    {
        /// <summary>
        /// This guid attribute is the value that EmailDirectoryDataVO.ServerInformationGuid refers
        /// to.
        /// </summary>
        [XmlAttribute(AttributeName = "guid")]
        public Guid Guid;
        [XmlElement("EmailAccount")]
        public string EmailAccount;
        [XmlElement("Password")]
        public string Password;
        [XmlElement("SmtpServer")]
        public string SmtpServer;
        [XmlElement("IsUseSSL")]
        public bool IsUseSsl;
        [XmlElement("DisplayName")]
        public string DisplayName;
        [XmlElement("Port")]
        public int Port;
        [XmlElement("Timeout")]
        public int Timeout;
    }

    public class EmailDirectoryDataVO
    {
        [XmlAttribute(AttributeName = "serverInformationGuid")]
        public Guid ServerInformationGuid;
        [XmlElement("DirectoryData")]
        public DirectoryDataVO DirectoryData;
        [XmlElement("Addresses")]
        public AddressesVO Addresses;
        /// <summary>
        /// The element name MapperGuidGetEmailDestinations maps to this shorter field name.
        /// </summary>
        [XmlElement("MapperGuidGetEmailDestinations")]
        public string MapperGuidEmailDestinations;
        [XmlElement("IsUseOriginalFileContent")]
        public bool IsUseOriginalFileContent;
        [XmlElement("Subject")]
        public string Subject;
        [XmlElement("Content")]
        public string Content;
        [XmlElement("IsBodyHtml")]
        public bool IsBodyHtml;
        [XmlElement("MapperGuidAttachmentContent")]
        public string MapperGuidAttachmentContent;
        [XmlElement("FileNamePattern")]
        public string FileNamePattern;

        /// <summary>
        /// Run-time record of the addresses already sent to for this directory. It is never
        /// serialized, and because the constructor runs on every load it starts each time as an
        /// empty AddressesVO.
        /// </summary>
        [XmlIgnore]
        public AddressesVO AlreadySendAddresses;

        public EmailDirectoryDataVO()
        {
            // By default the original file content is used and the body is plain text, unless the
            // XML says otherwise.
            IsUseOriginalFileContent = true;
            IsBodyHtml = false;
            AlreadySendAddresses = new AddressesVO();
        }
    }

    public class AddressesVO
    {
        /// <summary>
        /// Each list is wrapped, for example
        /// &lt;EmailsToDestinations&gt;&lt;EmailToDestination&gt;value&lt;/EmailToDestination&gt;&lt;/EmailsToDestinations&gt;;
        /// CCs and CCOs follow the same pattern with their own names.
        /// </summary>
        [XmlArrayItem("EmailToDestination")]
        [XmlArray("EmailsToDestinations")]
        public List<String> EmailsToDestinations;

        [XmlArrayItem("CC")]
        [XmlArray("CCs")]
        public List<String> CCs;

        [XmlArrayItem("CCO")]
        [XmlArray("CCOs")]
        public List<String> CCOs;

        public AddressesVO()
        {
            EmailsToDestinations = new List<string>();
            CCs = new List<string>();
            CCOs = new List<string>();
        }
    }
}
