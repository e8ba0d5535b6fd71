/*
 * A package placed in a folder of a project, serialized by XmlSerializer except for ExternalGuid.
 * CopyValues copies one package onto another.
 */
using System;

namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent
{
    public class PackageVO : ObjectWithProjectVO
    {
        [System.Xml.Serialization.XmlElement("Id")]
        public int Id;

        [System.Xml.Serialization.XmlElement("PackageGuid")]
        public string PackageGuid;

        [System.Xml.Serialization.XmlElement("FolderGuid")]
        public string FolderGuid;

        [System.Xml.Serialization.XmlElement("Sequence")]
        public int Sequence;

        [System.Xml.Serialization.XmlElement("Name")]
        public string Name;

        [System.Xml.Serialization.XmlElement("Description")]
        public string Description;
        
        [System.Xml.Serialization.XmlElement("CreatedDate")]
        public DateTime CreatedDate;
        
        /// <summary>
        /// XmlIgnore means ExternalGuid is not written to XML; it lasts only in memory or through
        /// CopyValues.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public string ExternalGuid;

        /// <summary>
        /// Copies ExternalGuid as well, unlike serialization. ProjectId goes through the base
        /// setter, so a null or non-positive id makes the target global, and otherwise the target's
        /// IsGlobal is kept.
        /// </summary>
        public static void CopyValues(PackageVO source, PackageVO target)
        {
            target.CreatedDate = source.CreatedDate;
            target.Description = source.Description;
            target.ExternalGuid = source.ExternalGuid;
            target.FolderGuid = source.FolderGuid;
            target.Id = source.Id;
            target.Name = source.Name;
            target.PackageGuid = source.PackageGuid;
            target.ProjectId = source.ProjectId;
            target.Sequence = source.Sequence;
        }
    }
}
