/*
 * Base entry of a configuration model. Id, name and version are written as XML attributes. The
 * change flags are not serialized, so a deserialized object starts with none set.
 */
using System;
using System.Collections;
using System.Xml.Serialization;

namespace JalvaTec.Core.XmlConfiguration
{
    public class BaseXmlObject
    {
        
        [XmlAttribute("id")]
        public Guid Id = Guid.Empty;

        [XmlAttribute("name")]
        public string Name;

        [XmlAttribute("version")]
        public int Version;

        /// <summary>
        /// Bit 0 means deleted, bit 1 inserted and bit 2 updated. The bits are independent, so an
        /// object can carry several at once.
        /// </summary>
        private BitArray _status = new BitArray(3, false);

        [XmlIgnore]
        public bool IsDeleted
        {
            get { return _status.Get(0); }
            set { _status.Set(0, value); }
        }
        [XmlIgnore]
        public bool IsInserted
        {
            get { return _status.Get(1); }
            set { _status.Set(1, value); }
        }
        [XmlIgnore]
        public bool IsUpdated
        {
            get { return _status.Get(2); }
            set { _status.Set(2, value); }
        }
    }
}
