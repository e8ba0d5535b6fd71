/*
 * A map control record whose extra settings are kept encrypted as text in ValueContent.
 * ObjectValueContent converts both ways. Setting it serializes the object to XML and encrypts it
 * into ValueContent. Reading it decrypts and deserializes ValueContent whenever the text starts
 * with M4C. _objectValueContent only holds the result of the last conversion, so ValueContent,
 * which CopyValues copies, is what counts.
 */
using System;
using ObvoNo.ConnectUs.Core.Helper.General;

namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent
{
    public class MapControlTableVO : ObjectWithProjectVO
    {
        [System.Xml.Serialization.XmlElement("Id")]
        public int Id;

        [System.Xml.Serialization.XmlElement("MapControlGuid")]
        public string MapControlGuid;

        [System.Xml.Serialization.XmlElement("Name")]
        public string Name;

        [System.Xml.Serialization.XmlElement("Description")]
        public string Description;
        
        /// <summary>
        /// Serialized under the element name AlertEmails although it carries the whole encrypted
        /// content, so XML must use that name.
        /// </summary>
        [System.Xml.Serialization.XmlElement("AlertEmails")]
        public string ValueContent;

        MapControlValueContentVO _objectValueContent;
        /// <summary>
        /// XmlIgnore keeps the object form out of the XML; only ValueContent is stored.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public MapControlValueContentVO ObjectValueContent 
        { 
            // Decrypts and deserializes on every read, so a changed copy is lost unless it is
            // written back to ValueContent. A null ValueContent gives a default object.
            get
            {
                // Text that does not start with M4C gives a default object: empty AlertEmails and
                // null LimitConfigurations.
                if (ValueContent != null && ValueContent.StartsWith("M4C"))
                {
                    var xMapControlValueContent = UtilHelper.DecryptValue(ValueContent);

                    _objectValueContent = SerializerHelper.Instance.XmlDeserialize<MapControlValueContentVO>(xMapControlValueContent);
                }
                else
                {
                    _objectValueContent = new MapControlValueContentVO();
                }

                return _objectValueContent;
            }
            // The assigned value is stored encrypted in ValueContent, then the cache is rebuilt from it.
            set
            {
                // A null value sets ValueContent to null, and the else branch then clears the
                // cached object too.
                ValueContent = value == null ? null : UtilHelper.EncryptValue(SerializerHelper.Instance.XmlSerialize<MapControlValueContentVO>(value));
                // When the encrypted text starts with M4C, the cache is rebuilt from it and holds
                // a new object rather than the one assigned.
                if (ValueContent != null && ValueContent.StartsWith("M4C"))
                {
                    var xMapControlValueContent = UtilHelper.DecryptValue(ValueContent);

                    _objectValueContent = SerializerHelper.Instance.XmlDeserialize<MapControlValueContentVO>(xMapControlValueContent);
                }
                else
                {
                    _objectValueContent = null;
                }
            }
        }
        
        [System.Xml.Serialization.XmlElement("LastUpdateDate")]
        public DateTime LastUpdateDate;

        public MapControlTableVO()
        {
            Id = 0;
        }
        
        /// <summary>
        /// ValueContent is copied as encrypted text without decrypting it. ProjectId goes through
        /// ObjectWithProjectVO's setter, so a null or non-positive id makes the target global.
        /// IsGlobal itself is not copied.
        /// </summary>
        public static void CopyValues(MapControlTableVO source, MapControlTableVO target)
        {
            target.ValueContent = source.ValueContent;
            target.Description = source.Description;
            target.Id = source.Id;
            target.LastUpdateDate = source.LastUpdateDate;
            target.MapControlGuid = source.MapControlGuid;
            target.Name = source.Name;
            target.ProjectId = source.ProjectId;
        }
    }
}
