/*
 * One configured parameter: the bag name it is stored under, its type, and the rule string.
 */
using System.Xml.Serialization;
using torrelio.MicroFlow.Model.Components;

namespace torrelio.MicroFlow.Component.BagParameters.Model
{
    public class BagParameterInfo
    {
        [XmlElement]
        public string Name;

        [XmlElement]
        public ParamTypeEnum Type;

        [XmlElement]
        public string Rule;
    }
}
