/*
 * Choice of which attributes, namespaces or prefixes to ignore; None ignores nothing.
 */
namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Child.Xml.Layout
{
    public enum IgnoreAttributesNamespacesEnum
    {
        None = 0,

        AllAttributes = 1,

        OnlyNamespaces = 2,

        OnlyPrefix = 3,

        NamespacesPrefix = 4,

        AttributesPrefix = 5
    }
}
