/*
 * Holds the reader's XML settings: the source directory, a file name pattern, and an optional
 * backup directory for files already read.
 */
using System;
using System.Xml.Serialization;

namespace torrelio.MicroFlow.Component.FileReader.Model
{
    [XmlRoot]
    public class FileReaderVO
    {
        [XmlElement]
        public String Directory { get; set; }

        [XmlElement]
        public String SearchPattern { get; set; }

        [XmlElement]
        public String DirectoryBackup { get; set; }
    }
}
