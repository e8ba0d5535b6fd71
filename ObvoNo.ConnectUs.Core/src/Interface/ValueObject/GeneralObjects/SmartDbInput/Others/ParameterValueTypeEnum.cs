/*
 * Sources a parameter value can come from, such as a mapping link, a static value, SQL, XPath, a
 * global variable, a foreign key or a sequential number; numbered 0 to 11.
 */
namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.SmartDbInput.Others
{
    public enum ParameterValueTypeEnum
    {
        LinkMapping = 0,

        StaticValue = 1,

        LinkMappingElementName = 2,

        SqlValue = 3,

        SqlId = 4,

        XPath = 5,

        XPathTagName = 6,

        GlobalVariable = 7,

        NodeItemNumber = 8,

        ForeignKey = 9,

        Mapper = 10,

        SequentialNumber = 11
    }
}
