/*
 * Whether an XML declaration is optional, required, or configured as absent.
 */
namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Child.Xml.Layout
{
    public enum DeclarationXmlTypeEnum
    {
        NotRequired = 0,

        IsRequired = 1,

        Without = 2
    }
}
