namespace ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Xml.Layout
{
    /// <summary>
    /// Without means a declaration must not appear, and NotRequired allows either case.
    /// </summary>
    public enum DeclarationXmlTypeEnum
    {
        NotRequired = 0,
        IsRequired = 1,
        Without = 2,
        // Older names of the members above (same values), for callers written against them.
        NotRequiredDeclarationXml = NotRequired,
        NotVerifyOfIsPresent = NotRequired,
        RequiredDeclarationXml = IsRequired,
        WithoutDeclarationXml = Without,
        WithoutAndNotRequired = Without
    }
}
