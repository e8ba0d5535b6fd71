/*
 * Plain holder for one attribute's name, value and XPath location.
 */
namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Child.Xml.SimpleParser
{
    public class AttributeElementNodeVO
    {
        public string Name;
        public string Value;
        public string XPath;
    }
}
