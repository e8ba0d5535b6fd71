/*
 * A general element that owns an array of child elements, and whose searches, clearing and copying
 * walk down that tree. GetElementByGuid and GetElementByFullXPath first ask the base element and
 * then each child in order, returning the first match found depth-first. Clear and DataCopy
 * likewise act on this element and then on every child. The XmlInclude list lets the serializer
 * handle the listed subclasses where this type is declared.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml.Serialization;
using ObvoNo.ConnectUs.Core.Helper;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.Configuration;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Child.Text.Element;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Child.Xml.Element;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.SmartDbOutput.Element;

namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Child.Global
{
    [XmlInclude(typeof(ChoiceElementVO))]
    [XmlInclude(typeof(GroupTagElementVO))]
    [XmlInclude(typeof(RepeaterGroupElementVO))]
    [XmlInclude(typeof(GroupWithoutOrderElementVO))]
    [XmlInclude(typeof(LineElementVO))]
    [XmlInclude(typeof(QueryElementVO))]
    [XmlInclude(typeof(SequenceElementVO))]
    [XmlInclude(typeof(GrouperElementVO))]
    public class WithChildrenElementVO : ElementVO, IParent
    {

        [XmlArray("Elements")]
        [XmlArrayItem("Element")]
        public ElementVO[] Elements;

        /// <summary>
        /// These counters are kept out of the XML, so a reloaded element starts them at zero.
        /// </summary>
        [XmlIgnore]
        public int NumberOfOccurrences;
        [XmlIgnore]
        public int CountOfFoundValue;

        public WithChildrenElementVO(ElementTypeEnum elementTypeEnum) : base(elementTypeEnum)
        {
            // Starting with an empty array lets the loops below run without a null check on a new
            // element.
            Elements = new ElementVO[0];
        }

        public ElementVO[] GetChildren()
        {
            return Elements;
        }

        public virtual void RemoveChild(ElementVO child)
        {
            child.Remove(this);
        }

        /// <summary>
        /// The base version uses the index unchanged, while subclasses override it to clamp it.
        /// Callers get back the index that was actually used.
        /// </summary>
        public virtual int InsertChild(ElementVO element, int index)
        {
            element.Insert(index, this);
            return index;
        }

        public override ElementVO GetElementByGuid(string guid)
        {
            ElementVO tmp = base.GetElementByGuid(guid);
            if (tmp == null)
            {
                for (int i = 0; i < Elements.Length; i++)
                {
                    tmp = Elements[i].GetElementByGuid(guid);
                    if (tmp != null)
                    {
                        break;
                    }
                }
            }         

            return tmp;
        }

        public override ElementVO GetElementByFullXPath(string fullPath)
        {
            ElementVO tmp = base.GetElementByFullXPath(fullPath);
            if (tmp == null)
            {
                for (int i = 0; i < Elements.Length; i++)
                {
                    tmp = Elements[i].GetElementByFullXPath(fullPath);
                    if (tmp != null)
                    {
                        break;
                    }
                }
            }

            return tmp;
        }

        public override void Clear()
        {
            base.Clear();
            for (int i = 0; i < Elements.Length; i++)
            {
                Elements[i].Clear();
            }
        }

        public override ElementVO DataCopy()
        {
            // The cast needs base.DataCopy to return an object of this same runtime type.
            WithChildrenElementVO wvo = (WithChildrenElementVO) base.DataCopy();

            WithChildrenElementVO w = wvo;
            // Each child is replaced by its own DataCopy result, so the copy reaches every level
            // of the tree.
            w.Elements = w.Elements?.Select(x => x.DataCopy()).ToArray();

            return wvo;
        }
    }
}
