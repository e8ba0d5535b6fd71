/*
 * Plain holder for one element node's name, XPath, complete value and child value.
 */
namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Child.Xml.SimpleParser
{
    public class ElementNodeVO
    {
        public string Name;
        public string XPath;
        public string CompleteNodeValue;
        public string ChildNodeValue;
    }
}
