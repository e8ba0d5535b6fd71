/*
 * Base of a layout: a typed array of root ElementVO items with a name, description and character
 * limit. XmlSerializer can read and write it as any of the five subclasses named in XmlInclude.
 * Clone is shallow, so the clone shares the Elements array. DataCopy rebuilds that array from each
 * element's own DataCopy. Adding or removing reassigns Elements with the helper's result, and
 * lookup by identifier searches the root elements in order.
 */
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Child.Json.Layout;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Child.Text.Layout;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Child.Xml.Layout;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.SmartDbInput.Layout;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.SmartDbOutput.Layout;
using System;
using System.Linq;

namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent
{
    /// <summary>
    /// XmlInclude lets a field typed LayoutVO hold any listed subclass; XmlSerializer records the
    /// real type with an xsi:type attribute.
    /// </summary>
    [System.Xml.Serialization.XmlInclude(typeof(JsonLayoutVO))]
    [System.Xml.Serialization.XmlInclude(typeof(XmlLayoutVO))]
    [System.Xml.Serialization.XmlInclude(typeof(TextLayoutVO))]
    [System.Xml.Serialization.XmlInclude(typeof(SmartDbOutputLayoutVO))]
    [System.Xml.Serialization.XmlInclude(typeof(SmartDbInputLayoutVO))]
    public class LayoutVO : ICloneable
    {
        [System.Xml.Serialization.XmlElement("LayoutGuid")]
        public string LayoutGuid;

        [System.Xml.Serialization.XmlElement("LayoutType")]
        public LayoutTypeEnum Type;

        [System.Xml.Serialization.XmlElement("Name")]
        public string Name;

        [System.Xml.Serialization.XmlElement("Description")]
        public string Description;

        [System.Xml.Serialization.XmlArray("Elements"), System.Xml.Serialization.XmlArrayItem("Element")]
        public virtual ElementVO[] Elements { get; set; }

        [System.Xml.Serialization.XmlElement("LimitOfCaracters")]
        public Int64 LimitOfCaracters;

        /// <summary>
        /// Chains to the parameterless constructor, so Elements also starts as an empty array.
        /// </summary>
        public LayoutVO(LayoutTypeEnum type)
            : this()
        {
            this.Type = type;
        }

        public LayoutVO()
        {
            Elements = new ElementVO[] { };
            LimitOfCaracters = 0;
        }

        public object Clone()
        {
            return this.MemberwiseClone();
        }

        public LayoutVO DataCopy()
        {
            LayoutVO cloneObj = (LayoutVO)this.MemberwiseClone();

            // The null-conditional keeps a null Elements null in the copy instead of throwing; all
            // other fields remain those copied by MemberwiseClone.
            cloneObj.Elements = cloneObj.Elements?.Select(x => x.DataCopy()).ToArray();

            return cloneObj;
        }

        public virtual void Clear()
        {
            // Expects Elements to be non-null; each element clears itself through its own Clear.
            for (global::System.Int32 i = 0; i < Elements.Length; i++)
            {
                Elements[i].Clear();
            }
        }

        public virtual void AddElement(ElementVO element, Int32 index, bool preExecution = true)
        {
            Elements = Elements.InsertChild<ElementVO>(element, index);
        }

        public virtual void RemoveElement(ElementVO element, bool preExecution = true)
        {
            Elements = Elements.RemoveChild(element);
        }

        public virtual ElementVO GetElementByIdentifier(String identifier)
        {
            // Returns the first non-null result in array order; how deep each search goes is up to
            // GetElementByGuid. Null comes back when nothing matches or Elements is empty.
            for (Int32 i = 0; i < Elements.Length; i++)
            {
                ElementVO foundElement = Elements[i].GetElementByGuid(identifier);

                if (foundElement != null)
                    return foundElement;
            }

            return null;
        }
    }
}
