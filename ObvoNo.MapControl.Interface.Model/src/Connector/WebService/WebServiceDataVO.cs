/*
 * Root of the web service connector settings, holding the default call and a response call section
 * under WebServiceData.
 */
#region Using

using System.Xml.Serialization;
using ObvoNo.MapControl.Interface.Model.Connector.WebService.Child;

#endregion

namespace ObvoNo.MapControl.Interface.Model.Connector.WebService
{
    [XmlRoot("WebServiceData")]
    public class WebServiceDataVO
    {
        [XmlElement("DefaultWSCall")]
        public DefaultWsCallVO DefaultWsCall;
        
        [XmlElement("ResponseWsCall")]
        public ResponseWsCall ResponseWsCall;
    }
}
