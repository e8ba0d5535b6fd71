/*
 * Carries one value found in a document together with its XPath forms and its element type.
 */
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Parent;

namespace ObvoNo.Map4Connect.Interface.ValueObject.API
{
    public class ElementXPathValueBasicVO
    {
        public string FullXPath;
        public object Value;
        public string XPath;
        public string FullXPathModified;
        public ElementTypeEnum ElementType;
    }
}
