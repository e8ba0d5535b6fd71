/*
 * Serializes and deserializes a configuration model of type T through one XmlSerializer per
 * instance, created on first use from T and any extra types added beforehand. After each pass it
 * calls the model's Serialized or Deserialized hook.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace JalvaTec.Core.XmlConfiguration
{
    public class XmlConfigurationSerializer<T>
    {
        private XmlSerializer serializer;

        private List<Type> _types = new List<Type>();

        public void XmlSerialize(XmlWriter writer, BaseXmlModel model)
        {
            CreateSerializeObject(typeof(T));

            serializer.Serialize(writer, model);

            model.Serialized();
        }


        private void CreateSerializeObject(Type dataType)
        {
            lock (this)
            {
                // Created only once, so types passed to AddType after the first serialize or
                // deserialize call are never seen by the serializer.
                if (serializer == null)
                    serializer = new XmlSerializer(dataType, _types.ToArray());
            }
        }

        public BaseXmlModel XmlDeserialize(XmlReader reader)
        {

            CreateSerializeObject(typeof(T));
            
            // T must be a BaseXmlModel subtype for this cast to succeed.
            BaseXmlModel model = (BaseXmlModel) serializer.Deserialize(reader);

            model.Deserialized();
            
            return model;
        }

        public void AddType(Type tp)
        {
            _types.Add(tp);
        }
	}
}
