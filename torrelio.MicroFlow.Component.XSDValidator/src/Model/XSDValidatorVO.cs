/*
 * Configuration read by Process: the schema file path and namespace used for validation.
 */
using System.Xml.Serialization;

namespace torrelio.MicroFlow.Component.XSDValidator.Model
{
    [XmlRoot]
    public class XSDValidatorVO
    {
        [XmlElement]
        public string XSDPath;
        [XmlElement]
        public string XmlNamespace;
    }
}
