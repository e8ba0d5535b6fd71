/*
 * A folder with id, guid, order, name and dates, belonging to a project or global through
 * ObjectWithProjectVO. CopyValues copies its fields onto an existing folder.
 */
using System;

namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent
{
    public class FolderVO : ObjectWithProjectVO
    {
        [System.Xml.Serialization.XmlElement("Id")]
        public int Id;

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
        /// ProjectId is copied through the base setter, so a null or non-positive source id leaves
        /// the target's ProjectId null and makes it global. A positive id leaves the target's
        /// IsGlobal as it was, since IsGlobal itself is not copied.
        /// </summary>
        public static void CopyValues(FolderVO source, FolderVO target)
        {
            target.CreatedDate = source.CreatedDate;
            target.Description = source.Description;
            target.FolderGuid = source.FolderGuid;
            target.Id = source.Id;
            target.Name = source.Name;
            target.ProjectId = source.ProjectId;
            target.Sequence = source.Sequence;
        }
    }
}
