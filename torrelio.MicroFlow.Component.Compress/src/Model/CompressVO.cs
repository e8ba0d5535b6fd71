/*
 * Empty XML-serializable settings type for the compress component; it carries no options.
 */
using System.Xml.Serialization;

namespace torrelio.MicroFlow.Component.Compress.Model
{
    [XmlRoot]
    public class CompressVO
    {
    }
}
