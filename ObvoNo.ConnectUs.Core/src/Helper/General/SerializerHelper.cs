using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace ObvoNo.ConnectUs.Core.Helper.General
{
    /// <summary>
    /// XML Serialization/Deserialization
    /// </summary>
    /// 
    /// <remarks>
    /// It's required to have only one serializer to each type for better performance, thus it's recommended to
    /// always cache them in dictionaries
    /// </remarks>
    public class SerializerHelper
    {
        /// <summary>
        /// volatile lets the unlocked null check in Instance see a fully built instance that
        /// another thread published.
        /// </summary>
        private static volatile SerializerHelper _instance;
        private static readonly object SyncRoot = new Object();

        /// <summary>
        /// Holds one XmlSerializer per type, built once and reused. It is only touched inside the
        /// lock in GetSerializerFor, because Dictionary does not support concurrent writes.
        /// </summary>
        private readonly Dictionary<Type, XmlSerializer> _xmlSerializerDictionary = new Dictionary<Type, XmlSerializer>();

        private SerializerHelper()
        {
        }

        /// <summary>
        /// Singleton magic
        /// </summary>
        public static SerializerHelper Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (SyncRoot)
                    {
                        // Checked again inside the lock so two threads that both passed the first
                        // check cannot create two instances.
                        if (_instance == null)
                        {
                            _instance = new SerializerHelper();
                        }
                    }
                }
                return _instance;
            }
        }

        private XmlSerializer GetSerializerFor<T>()
        {
            // The lookup and the Add share one lock. Otherwise two threads could both miss, and
            // the second Add would throw on the duplicate key.
            lock (this)
            {
                var type = typeof(T);
                if (!_xmlSerializerDictionary.ContainsKey(type))
                {
                    var sr = new XmlSerializer(type);
                    _xmlSerializerDictionary.Add(type, sr);
                }
                return _xmlSerializerDictionary[type];
            }
        }

        /// <summary>
        /// Serializes an object to xml
        /// </summary>
        /// <typeparam name="T">Type to serialize</typeparam>
        /// <param name="obj">Object to be serialized</param>
        /// <returns></returns>
        public string XmlSerialize<T>(object obj)
        {
            // The serializer is picked by T, not by the runtime type of obj, so obj has to be
            // something the T serializer accepts.
            var ser = GetSerializerFor<T>();
            var sb = new StringBuilder();
            // The writer must be disposed, which flushes it, before sb is read. Otherwise the XML
            // may be cut off.
            using (var writer = XmlWriter.Create(sb))
            {
                ser.Serialize(writer, obj);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Deserializes an xml to an object
        /// </summary>
        /// <typeparam name="T">Object type</typeparam>
        /// <param name="xml">Xml to deserialize</param>
        /// <returns></returns>
        public T XmlDeserialize<T>(string xml)
        {
            try
            {
                var ser = GetSerializerFor<T>();
                using (var reader = XmlReader.Create(new StringReader(xml)))
                {
                    return (T)ser.Deserialize(reader);
                }
            }
            catch (Exception e)
            {
                // Every failure, a null xml included, surfaces as an XmlException that carries the
                // original exception as its inner exception.
                throw new XmlException("Erro ao deserializar XML", e);
            }
        }

        /// <summary>
        /// Serializes an object to a byte array
        /// </summary>
        /// <param name="obj">Object to be serialized.</param>
        /// <returns></returns>
        public byte[] BinSerialize(object obj)
        {
            IFormatter bf = new BinaryFormatter();
            using (var ms = new MemoryStream())
            {
                bf.Serialize(ms, obj);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Deserializes a byte array to a specified type object
        /// </summary>
        /// <typeparam name="T">Type of the generated object</typeparam>
        /// <param name="data">Data serialized in a byte array</param>
        /// <returns></returns>
        public T BinDeserialize<T>(byte[] data)
        {
            using (var ms = new MemoryStream(data))
            {
                // The stream is disposed as soon as the object has been read from it.
                return BinDeserialize<T>(ms);
            }
        }

        /// <summary>
        /// Deserializes a stream of data to a specified type object
        /// </summary>
        /// <typeparam name="T">Type of the generated object</typeparam>
        /// <param name="stream">Stream of data serialized</param>
        /// <returns></returns>
        private T BinDeserialize<T>(Stream stream)
        {
            IFormatter bf = new BinaryFormatter();
            return (T)bf.Deserialize(stream);
        }
    }
}
