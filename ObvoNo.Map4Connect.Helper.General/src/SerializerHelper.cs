/*
 * Turns objects into XML strings and back, and into byte arrays and back through BinaryFormatter,
 * all through one lazily created shared instance. The XML methods share a per-type XmlSerializer
 * cache that is guarded by a lock, so each type's serializer is built once per process. The binary
 * methods keep no state and create a new formatter on each call. Any failure during XML
 * deserialization reaches the caller as an XmlException that carries the original exception as its
 * inner exception.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace ObvoNo.Map4Connect.Helper.General
{
    public class SerializerHelper
    {
        #region Singleton
        /// <summary>
        /// volatile makes sure other threads see the instance only after it is fully constructed.
        /// </summary>
        private static volatile SerializerHelper _instance;
        private static readonly object SyncRoot = new Object();

        public static SerializerHelper Instance
        {
            get
            {
                // The check outside the lock skips locking once the instance exists; the check
                // inside stops two racing threads from both constructing it.
                if (_instance == null)
                {
                    lock (SyncRoot)
                    {
                        if (_instance == null)
                        {
                            if (_instance == null)
                            {
                                _instance = new SerializerHelper();
                            }
                        }
                    }
                }

                return _instance;
            }
        }

        private SerializerHelper()
        {
        }
        #endregion

        #region Fields
        /// <summary>
        /// Dictionary is not thread-safe, so this cache is read and written only inside the lock in
        /// GetSerializerFor.
        /// </summary>
        private readonly Dictionary<Type, XmlSerializer> _xmlSerializerDictionary = new Dictionary<Type, XmlSerializer>();
        #endregion

        #region Methods
        /// <summary>
        /// Retorna (ou cria) o serializador pedido
        /// </summary>
        /// <typeparam name="T">Tipo do serializador</typeparam>
        private XmlSerializer GetSerializerFor<T>()
        {
            // The lock is taken on the singleton itself and covers both the lookup and the insert,
            // so concurrent first requests for a type cannot add it twice.
            lock (this)
            {
                Type type = typeof(T);

                if (!_xmlSerializerDictionary.ContainsKey(type))
                {
                    XmlSerializer serializer = new XmlSerializer(type);
                    _xmlSerializerDictionary.Add(type, serializer);
                }

                return _xmlSerializerDictionary[type];
            }
        }

        /// <summary>
        /// Método genérico para serializar um objeto em XML (usando o atributo XmlRoot)
        /// </summary>
        public string XmlSerialize<T>(object obj)
        {
            // The serializer is chosen by T rather than by obj's runtime type, so obj must be
            // serializable as T.
            XmlSerializer serializer = GetSerializerFor<T>();
            StringBuilder xml = new StringBuilder();

            // XmlWriter over a StringBuilder declares a UTF-16 encoding. Disposing the writer
            // flushes it, which is why the text is read only after the using block ends.
            using (XmlWriter writer = XmlWriter.Create(xml))
            {
                serializer.Serialize(writer, obj);
            }

            return xml.ToString();
        }

        /// <summary>
        /// Método genérico para deserializar XML em um objeto (usando o atributo XmlRoot)
        /// </summary>
        public T XmlDeserialize<T>(string xml)
        {
            try
            {
                XmlSerializer serializer = GetSerializerFor<T>();

                using (XmlReader reader = XmlReader.Create(new StringReader(xml)))
                {
                    return (T)serializer.Deserialize(reader);
                }
            }
            catch (Exception e)
            {
                // Errors such as a null string, which StringReader rejects, or a root element that
                // does not match T are all rethrown here under this one exception type.
                throw new XmlException("Erro ao deserializar XML", e);
            }
        }
        #endregion

        #region Stream Methods
        public byte[] BinSerialize(Object obj)
        {
            IFormatter formatter = new BinaryFormatter();

            using (MemoryStream mstream = new MemoryStream())
            {
                formatter.Serialize(mstream, obj);
                // ToArray copies only the bytes that were written, not the stream's whole internal
                // buffer.
                byte[] buffer = mstream.ToArray();
                return buffer;
            }
        }

        public T BinDeserialize<T>(byte[] data)
        {
            // A null array makes the MemoryStream constructor throw before any deserialization
            // starts.
            using (var mstream = new MemoryStream(data))
            {
                return BinDeserialize<T>(mstream);
            }
        }

        private T BinDeserialize<T>(Stream stream)
        {
            IFormatter formatter = new BinaryFormatter();
            // If the stream holds a different type, the cast throws InvalidCastException.
            return (T)formatter.Deserialize(stream);
        }
        #endregion
    }
}
