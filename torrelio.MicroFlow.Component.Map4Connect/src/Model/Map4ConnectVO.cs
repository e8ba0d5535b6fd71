/*
 * Holds the XML settings for one step: the global configuration path, the package to load and the
 * id of the mapper to run.
 */
using System.Xml.Serialization;



namespace torrelio.MicroFlow.Component.Map4Connect.Model

{
    [XmlRoot]

    public class Map4ConnectVO

    {

        [XmlElement]

        public string GlobalConfigPath;



        [XmlElement]

        public string Package;



        [XmlElement]

        public string MapperId;

    }

}
