/*
 * Holds one stored email record as XML-serializable fields: numeric id, GUID string, name, content
 * and last update time.
 */
using System;
using System.Xml.Serialization;

namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.Email
{
    public class EmailTableVO
    {
        [XmlElement("Id")]        
        public int Id;
        [XmlElement("EmailGuid")]        
        public string EmailGuid;
        [XmlElement("Name")]
        public string Name;
        [XmlElement("ValueContent")]
        public string ValueContent;
        [XmlElement("LastUpdateDate")]
        public DateTime LastUpdateDate;

        /// <summary>
        /// Overwrites all five fields of target with those of source, so target keeps its identity;
        /// a null source or target throws.
        /// </summary>
        public static void CopyValues(EmailTableVO source, EmailTableVO target)
        {
            target.Id = source.Id;
            target.EmailGuid = source.EmailGuid;
            target.Name = source.Name;
            target.ValueContent = source.ValueContent;
            target.LastUpdateDate = source.LastUpdateDate;
        }
    }
}
