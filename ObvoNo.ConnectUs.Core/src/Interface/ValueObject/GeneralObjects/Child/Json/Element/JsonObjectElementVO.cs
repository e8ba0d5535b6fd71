/*
 * A JSON object element that holds child JSON elements and searches, clears and copies through
 * them. Assigning Children, as deserialization and DataCopy do, links each child back to this
 * object through ParentWithChildrenElement. The child array may be null: GetChildren returns it as
 * it is, the lookups and Clear skip it, and InsertChild replaces it with an empty array first. The
 * lookups ask the base element first and then each child in order.
 */
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Serialization;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Child.Global;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent;

namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Child.Json.Element
{
    public class JsonObjectElementVO : JsonElementVO, IParent
    {

        [XmlElement("Root")]
        public bool Root;

        /// <summary>
        /// The backing array is hidden from both serializers, and Children carries it instead.
        /// </summary>
        [IgnoreDataMember]
        [XmlIgnore]
        private JsonElementVO[] _elements;

        [XmlArray("Elements")]
        [XmlArrayItem("Element")]
        public JsonElementVO[] Children
        {
            get { return _elements; }
            set
            {
                _elements = value;
                if (_elements != null)
                {
                    for (int i = 0; i < _elements.Length; i++)
                    {
                        // Every entry must be non-null, because each one is written to without a
                        // check.
                        _elements[i].ParentWithChildrenElement = this;
                    }
                }
            }
        }

        public JsonObjectElementVO() : base(ElementTypeEnum.JsonObject)
        {

        }

        public override ElementVO GetElementByFullXPath(string fullPath)
        {
            ElementVO element = base.GetElementByFullXPath(fullPath);

            if (element == null && _elements != null)
            {
                for (int i = 0; i < _elements.Length; i++)
                {
                    element = _elements[i].GetElementByFullXPath(fullPath);
                    if (element != null)
                    {
                        break;
                    }
                }
            }

            return element;
        }

        public override ElementVO GetElementByGuid(string guid)
        {
            ElementVO element = base.GetElementByGuid(guid);

            if (element == null && _elements != null)
            {
                for (int i = 0; i < _elements.Length; i++)
                {
                    element = _elements[i].GetElementByGuid(guid);
                    if (element != null)
                    {
                        break;
                    }
                }
            }

            return element;
        }

        public ElementVO[] GetChildren()
        {
            return _elements;
        }

        public void RemoveChild(ElementVO child)
        {
            child.Remove(this);
        }

        public int InsertChild(ElementVO element,int index)
        {
            // A null array becomes empty before the insert. The index is returned unchanged, with
            // no clamping.
            if (_elements==null)
            {
                _elements = new JsonElementVO[0];
            }

            (element as JsonElementVO).Insert(index, this);

            return index;
        }

        public override bool WithOccurrence()
        {
            // Objects always report occurrence, whatever their bounds, while value elements need a
            // bound above one.
            return true;
        }

        public override ElementVO DataCopy()
        {
            JsonObjectElementVO je = (JsonObjectElementVO)base.DataCopy();

            JsonObjectElementVO j = je;
            // Assigning through Children re-parents each child in the copied array to the copy
            // instead of to this object.
            j.Children = j._elements?.Select(x => (x.DataCopy() as JsonElementVO)).ToArray();

            return je;
        }

        public override void Clear()
        {
            base.Clear();
            if (_elements == null)
            {
                return;
            }

            for (int i = 0; i < _elements.Length; i++)
            {
                _elements[i].Clear();
            }
        }
    }
}
