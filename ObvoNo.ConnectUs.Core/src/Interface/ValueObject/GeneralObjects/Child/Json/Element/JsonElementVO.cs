/*
 * This is the common base of the JSON layout elements. It adds occurrence bounds, which are
 * serialized, and a dictionary of current values, which is not. Clear empties that dictionary, and
 * DataCopy gives the copy a fresh one, so a copy never shares the original's values.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent;

namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Child.Json.Element
{
    public abstract class JsonElementVO : ElementVO, Global.IValues, Global.IRepetionElement
    {

        [XmlIgnore]
        public Dictionary<string, object> CurrentValues;


        public JsonElementVO(ElementTypeEnum elementTypeEnum) : base(elementTypeEnum)
        {
            CurrentValues = new Dictionary<string, object>();
        }

        [XmlElement("MinimalOccurrence")]
        public int MinimalOccurrence { get; set; }
        [XmlElement("MaximumOccurrence")]
        public int MaximumOccurrence { get; set; }


        public Dictionary<string, object> GetCurrentValues()
        {
            return CurrentValues;
        }

        public void SetCurrentValues(Dictionary<string, object> values)
        {
            // The dictionary is stored as given and not copied, so a later Clear also empties the
            // caller's instance.
            CurrentValues = values;
        }

        public override void Clear()
        {
            base.Clear();
            CurrentValues.Clear();
        }

        public override ElementVO DataCopy()
        {
            JsonElementVO jvo = (JsonElementVO) base.DataCopy();

            jvo.CurrentValues = new Dictionary<string, object>();

            return jvo;
        }

    }
}
