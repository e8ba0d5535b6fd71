/*
 * Reads global.config from the directory given as the first argument and deserializes it into
 * GeneralConfiguration. It then sets a fixed LicenseCode, serializes the object again and writes
 * the result over the same file.
 */
using UpdateLicenseMap4Connect.Model;
using System.IO;
using System.Xml.Serialization;

namespace UpdateLicenseMap4Connect
{
    internal class Program
    {
        private static string _path;

        private static void Main(string[] args)
        {
            // With no argument this throws IndexOutOfRangeException before any file is opened.
            _path = Path.Combine(args[0], "global.config");
            var text = File.ReadAllText(_path);
            var xmlSerializer = new XmlSerializer(typeof(GeneralConfiguration));
            var generalConfiguration = xmlSerializer.Deserialize(new StringReader(text)) as GeneralConfiguration;

            generalConfiguration.LicenseCode = "<LICENSE_CODE>";

            var stringWriter = new StringWriter();
            xmlSerializer.Serialize(stringWriter, generalConfiguration);

            File.WriteAllText(_path, stringWriter.ToString());
        }
    }
}
