namespace ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Xml.Layout
{
    /// <summary>
    /// OnlyNamespaces skips namespace attributes and keeps the rest.
    /// </summary>
    public enum IgnoreAttributesNamespacesEnum
    {
        None = 0,
        AllAttributes = 1,
        OnlyNamespaces = 2
    }
}
