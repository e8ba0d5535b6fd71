/*
 * One check read from XML: an XPath element, an OperatorTypeEnum operator and a value to verify.
 */
#region Using

using System.Xml.Serialization;
using ObvoNo.MapControl.Interface.Model.Connector.WebService.Child.Enum;

#endregion

namespace ObvoNo.MapControl.Interface.Model.General.Others
{
    public class XPathValidationVO
    {
        [XmlElement("XPathElement")]
        public string XPathElement;
        [XmlElement("OperatorType")]
        public OperatorTypeEnum OperatorType;
        [XmlElement("ValueToVerify")]
        public string ValueToVerify;
    }
}
