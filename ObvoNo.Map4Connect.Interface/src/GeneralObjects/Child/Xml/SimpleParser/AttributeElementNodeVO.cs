/*
 * Plain record of one XML attribute: its name, value and XPath.
 */
namespace ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Xml.SimpleParser
{
    public class AttributeElementNodeVO
    {
        public string Name;
        public string Value;
        public string XPath;
    }
}
