/*
 * Plain record of one XML element node: its name, XPath and two string values.
 */
namespace ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Xml.SimpleParser
{
    public class ElementNodeVO
    {
        public string Name;
        public string XPath;
        public string CompleteNodeValue;
        public string ChildNodeValue;
    }
}
