/*
 * Describes a directory scan as read from XML: which folders, file pattern, file count limit,
 * subfolder rule, encoding, minimum size and credentials. XmlSerializer builds the object through
 * the parameterless constructor first, so the defaults set there remain for any element missing
 * from the XML. Fields marked XmlIgnore hold the state of the file currently being handled and are
 * only set at run time.
 */
#region Using

using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using ObvoNo.MapControl.Interface.Model.Connector.Directory;

#endregion

namespace ObvoNo.MapControl.Interface.Model.Connector.Directory
{
    [XmlRoot("DirectoryData")]
    public class DirectoryDataVO
    {
        [XmlArray("DirectoriesPath")]
        [XmlArrayItem("DirectoryPath")]
        public List<string> DirectoriesPath;

        [XmlElement("SearchPatternName")]
        public string SearchPatternName;

        [XmlElement("MaximumFilesToProcess")]
        public int MaximumFilesToProcess;

        [XmlElement("FolderNamesToAvoidRegex")]
        public string FolderNamesToAvoidRegex;

        [XmlElement("Credentials")]
        public DirectoryCredentialVO DirectoryCredential;

        [XmlElement("IsToReadSubFolders")]
        public bool IsToReadSubFolders;

        [XmlElement("EncodingToRead")]
        public string EncodingToRead;

        [XmlElement("MinimumSizeOfFile")]
        public long MinimumSizeOfFile;

        [XmlIgnore]
        public string MessageContent;

        [XmlIgnore]
        public Encoding CurrentEncoding;

        [XmlIgnore]
        public FileInfo CurrentFileInfo;

        [XmlIgnore]
        public string TargetFileName;

        public DirectoryDataVO()
        {
            // Created up front so reading credential fields does not meet null when the XML has no
            // Credentials element.
            DirectoryCredential = new DirectoryCredentialVO();

            DirectoriesPath = new List<string>();
            IsToReadSubFolders = false;
            FolderNamesToAvoidRegex = String.Empty;
            SearchPatternName = "*.*";
            MinimumSizeOfFile = 1;
            MaximumFilesToProcess = 50;
            EncodingToRead = "UTF-8";
        }

        public string GetDirectoriesPath()
        {
            // Separates paths with "; ", so ["C:\In", "D:\Out"] gives "C:\In; D:\Out", and an
            // empty list gives an empty string.
            return string.Join("; ", this.DirectoriesPath);
        }
    }
}
