/*
 * Root SapData groups the SAP input, output and general input sections, written as SapIn, SapOut
 * and SapInGeneral.
 */
using System.Xml.Serialization;

namespace ObvoNo.MapControl.Interface.Model.Connector.SAP
{
    [XmlRoot("SapData")]
    public class SapDataVO
    {
        [XmlElement("SapIn")]
        public SapInput2VO SapInput2;

        [XmlElement("SapOut")]
        public SapOutputVO SapOutput;

        [XmlElement("SapInGeneral")]
        public SapInput3VO SapInput3;
    }
}
