/*
 * Layout kinds: Xml, two text forms, two database forms and Json, numbered from 0.
 */
namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent
{
    public enum LayoutTypeEnum
    {
        Xml = 0,

        TextDelimited = 1,

        TextPositional = 2,

        SmartDbOutput = 3,

        SmartDbInput = 4,

        Json = 5
    }
}
