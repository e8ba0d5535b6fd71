/*
 * Round-trips objects through XML text with XmlSerializer, building the serializer for the type
 * parameter T.
 */
using System.IO;
using System.Xml.Serialization;

namespace JalvaTec.REINF.Monitoramento.Infra.Xml
{
    public static class XmlExtensions
    {
        /// <summary>
        /// XmlSerializer text of the object, root element named after its type.
        /// </summary>
        public static string Serialize<T>(this T value)
        {
            using (var writer = new StringWriter())
            {
                // The serializer is built for typeof(T), the compile-time type, not for the
                // runtime type of value.
                new XmlSerializer(typeof(T)).Serialize(writer, value);
                return writer.ToString();
            }
        }

        public static T Deserialize<T>(this string xml)
        {
            using (var reader = new StringReader(xml))
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
        }
    }
}
