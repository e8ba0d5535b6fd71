namespace ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Xml.Layout
{
    /// <summary>
    /// OnlyNamespaces skips namespace attributes and keeps the rest.
    /// </summary>
    public enum IgnoreAttributesNamespacesEnum
    {
        None = 0,
        AllAttributes = 1,
        OnlyNamespaces = 2,
        // Older names of the members above (same values), for callers written against them.
        AllAttributesNamespace = AllAttributes,
        RemoveNamespacesAndAllAttributes = AllAttributes,
        OnlyDefaultAttributesNamespace = OnlyNamespaces,
        RemoveOnlyNamespaces = OnlyNamespaces
    }
}
