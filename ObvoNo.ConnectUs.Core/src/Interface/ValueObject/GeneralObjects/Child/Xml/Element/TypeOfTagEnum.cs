/*
 * Tag shapes: plain or with attributes, as an opening or a closing tag, with -1 for none.
 */
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent;

namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Child.Xml.Element
{
    public enum TypeOfTagEnum
    {
        None = -1,

        Normal = 0,

        WithAttributes = 1,

        ClosingTag = 2,

        ClosingTagWithAttributes = 3
    }
}
