namespace ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Xml.Layout
{
    /// <summary>
    /// Without means a declaration must not appear, and NotRequired allows either case.
    /// </summary>
    public enum DeclarationXmlTypeEnum
    {
        NotRequired = 0,
        IsRequired = 1,
        Without = 2
    }
}
