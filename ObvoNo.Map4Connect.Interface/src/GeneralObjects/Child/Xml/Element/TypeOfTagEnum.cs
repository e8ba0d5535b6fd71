namespace ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Xml.Element
{
    /// <summary>
    /// None is -1 for a token that is not a tag.
    /// </summary>
    public enum TypeOfTagEnum
    {
        None = -1,
        Normal = 0,
        WithAttributes = 1,
        ClosingTag = 2,
        ClosingTagWithAttributes = 3,
        // Older names of the members above (same values), for callers written against them.
        NotSet = None,
        TagWithContent = Normal,
        TagWithContentWithAttribute = WithAttributes,
        TagWithoutContentWithoutAttribute = ClosingTag,
        TagWithoutContentWithAttribute = ClosingTagWithAttributes
    }
}
