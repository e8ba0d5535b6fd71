using System.Xml.Serialization;

namespace lorlaTra.Client.Interface.Model.Base
{
    /// <summary>
    /// Base for serialized objects; both members are written as XML attributes "id" and "name", not
    /// child elements.
    /// </summary>
    public class EBBase
    {
        /// <summary>
        /// Id of object
        /// </summary>
        [XmlAttribute(AttributeName = "id")]
        public System.Guid Id { get; set; }

        /// <summary>
        /// Name of object
        /// </summary>
        [XmlAttribute(AttributeName = "name")]
        public string Name { get; set; }
    }
}
