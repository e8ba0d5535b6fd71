/*
 * XML root holding the parameter definitions, resolved in document order by Process.Execute.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace torrelio.MicroFlow.Component.BagParameters.Model
{
    [XmlRoot]
    public class BagParametersVO
    {
        [XmlElement]
        public List<BagParameterInfo> BagParameterInfo = new List<BagParameterInfo>();
    }
}
