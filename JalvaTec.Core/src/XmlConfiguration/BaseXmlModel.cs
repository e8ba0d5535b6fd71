/*
 * Base for configuration models serialized as an <objects> list of <object> elements. Changes made
 * through the list call the abstract hooks, and the serializer calls Serialized or Deserialized
 * after each pass. RowVersion is not serialized.
 */
using System;
using System.Xml.Serialization;

namespace JalvaTec.Core.XmlConfiguration
{
    public abstract class BaseXmlModel
    {
        [XmlIgnore]
        public long RowVersion;
        
        [XmlArray("objects", Order = 0)]
        [XmlArrayItem("object")]
        public XmlConfigurationList AllObjects;

        public Guid NewId
        {
            // Returns a different Guid on every read; the list uses it to stamp objects that have
            // no Id yet.
            get { return Guid.NewGuid(); }
        }

        public BaseXmlModel()
        {
            AllObjects = new XmlConfigurationList(this);
        }

        public void AdjustDirtyObjectVersion()
        {
            // Each call raises every dirty object's Version by one, so calling it twice adds two.
            foreach (BaseXmlObject bxo in AllObjects.DirtyObjects)
                bxo.Version++;
                
        }

        public abstract void AddCustomObject(BaseXmlObject bxo);
        public abstract void UpdateCustomObject(BaseXmlObject bxo);
        public abstract void DeleteCustomObject(BaseXmlObject bxo);
        public abstract void Serialized();
        public abstract void Deserialized();
    }
}
