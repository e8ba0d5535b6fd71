/*
 * Holds the settings for scanning one directory, serialized as XML elements, plus runtime state
 * kept out of the XML. XmlSerializer creates instances through the parameterless constructor, so
 * the defaults it sets apply to any element missing from the XML. The four XmlIgnore properties
 * are never written or read by the serializer and only hold values set at run time.
 */
using System.Xml.Serialization;
using System.IO;
using System.Text;

namespace lorlaTra.Client.Interface.Model.Directory
{
	public class DirectoryInformationVO
	{

        /// <summary>
        /// Credentials is created here, so it is non-null unless the XML or a caller replaces it.
        /// DirectoryName, IgnorePattern, SearchPatternDirectory, DirectoryBackup and
        /// UseConfigEncoding are not set here and stay null or false.
        /// </summary>
        public DirectoryInformationVO()
        {
            Credentials = new Credentials.CredentialsVO();
            IsReadSubFolders = false;
            DisregardedFolderNameRegex = string.Empty;
            SearchPattern = "*";
            MinimumFileSize = 1;
            MaximumNumberOfFiles = 50;
            Encoding = "1252";
            NumberDays = 15;
            IgnoreRootFolder = false;
            RemoveSubFolders = false;
            RegexValidate = "";
            ForceEncode = false;
        }

        [XmlElement("DirectoryName")]
		public string DirectoryName
		{
			get;
			set;
		}

        [XmlElement("SearchPattern")]
        public string SearchPattern
        {
            get;
            set;
        }

        [XmlElement("IgnorePattern")]
        public string IgnorePattern
        {
            get;
            set;
        }

        [XmlElement("SearchPatternDirectory")]
        public string SearchPatternDirectory
        {
            get;
            set;
        }

        [XmlElement("IgnoreRootFolder")]
        public bool IgnoreRootFolder
        {
            get;
            set;
        }

        [XmlElement("MaximumNumberOfFiles")]
        public int MaximumNumberOfFiles
        {
            get;
            set;
        }

        /// <summary>
        /// The property name and the element name differ; the XML must use DisregardedFolderNames.
        /// </summary>
        [XmlElement("DisregardedFolderNames")]
		public string DisregardedFolderNameRegex
		{
			get;
			set;
		}

        [XmlElement("Credentials")]
        public Credentials.CredentialsVO Credentials
		{
			get;
			set;
		}

        /// <summary>
        /// The element name spells Subfolders with a lower-case f, and XmlSerializer matches
        /// element names case-sensitively.
        /// </summary>
        [XmlElement("IsReadSubfolders")]
		public bool IsReadSubFolders
		{
            get;
            set;
		}

		/// <summary>
		/// This string setting is separate from the System.Text.Encoding object held in
		/// CurrentEncoding.
		/// </summary>
		[XmlElement("Encoding")]
		public string Encoding
		{
			get;
			set;
		}

		[XmlElement("MinimumFileSize")]
		public long MinimumFileSize
		{
			get;
			set;
		}

		[XmlElement("NumberDays")]
		public int NumberDays
		{
			get;
			set;
		}

        [XmlElement("RemoveSubFolders")]
		public bool RemoveSubFolders
		{
			get;
			set;
		}
		
		[XmlElement("RegexValidate")]
		public string RegexValidate
		{
			get;
			set;
		}
		
		[XmlElement("DirectoryBackup")]
        public string DirectoryBackup
        {
            get;
            set;
        }

        [XmlElement("ForceEncode")]
        public bool ForceEncode
        {
            get;
            set;
        }

        [XmlElement("UseConfigEncoding")]
        public bool UseConfigEncoding
        {
            get;
            set;
        }

        [XmlIgnore]
        public string MessageContent
        {
            get;
            set;
        }

        [XmlIgnore]
        public Encoding CurrentEncoding
        {
            get;
            set;
        }

        [XmlIgnore]
        public FileInfo CurrentFileInfo
        {
            get;
            set;
        }

        [XmlIgnore]
        public string DestinyFile
        {
            get;
            set;
        }
	}
}
