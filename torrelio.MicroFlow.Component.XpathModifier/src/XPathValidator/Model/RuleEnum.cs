/*
 * Defines the two rule kinds, read from XML as SET or REMOVE.
 */
using System.Xml.Serialization;

namespace torrelio.MicroFlow.Component.XPathValidator.Model
{
    public enum RuleEnum
    {
        [XmlEnum("SET")] Set = 1,
        [XmlEnum("REMOVE")] Remove = 2
    }
}
