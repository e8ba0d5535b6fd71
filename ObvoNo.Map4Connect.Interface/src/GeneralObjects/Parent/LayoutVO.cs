/*
 * Describes a layout that serializes its elements under an Elements wrapper with one Element node
 * each. The XmlInclude attributes let XmlSerializer handle the two layout subclasses when they are
 * typed as LayoutVO. Clone shares the element list, while DataCopy builds a new one.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Text.Layout;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Xml.Layout;

namespace ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Parent
{
    [XmlInclude(typeof(XmlLayoutVO))]
    [XmlInclude(typeof(TextLayoutVO))]
    public class LayoutVO : System.ICloneable, System.IDisposable
    {
        [XmlElement("LayoutGuid")]
        public string LayoutGuid;

        [XmlElement("LayoutType")]
        public LayoutTypeEnum LayoutType;

        [XmlElement("Name")]
        public string Name;

        [XmlElement("Description")]
        public string Description;

        [XmlElement("LimitOfCaracters")]
        public long LimitOfCaracters;

        [XmlArray("Elements")]
        [XmlArrayItem("Element")]
        public List<ElementVO> Elements;

        public LayoutVO()
        {
            Elements = new List<ElementVO>();
            LimitOfCaracters = 0;
        }
        public object Clone()
        {
            return this.MemberwiseClone();
        }
        public LayoutVO DataCopy()
        {
            LayoutVO retorno = (LayoutVO)this.MemberwiseClone();
            // Produces a new list of element DataCopy results, so adding or removing elements in
            // the copy leaves the source untouched; a null list stays null.
            retorno.Elements = retorno.Elements?.Select(x => x.DataCopy()).ToList();
            return retorno;
        }

        /// <summary>
        /// Empties the list before releasing it; a Clone of this layout shares the list and also
        /// ends up empty.
        /// </summary>
        public virtual void Dispose()
        {
            Elements?.Clear();
            Elements = null;
        }
    }
}
