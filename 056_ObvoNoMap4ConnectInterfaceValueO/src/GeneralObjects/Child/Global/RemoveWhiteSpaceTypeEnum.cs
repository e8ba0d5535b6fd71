namespace ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Global
{
    /// <summary>
    /// Nothing falls through the trimming switch, so the value is left unchanged.
    /// </summary>
    public enum RemoveWhiteSpaceTypeEnum
    {
        All = 0,
        Right = 1,
        Left = 2,
        Nothing = 3
    }
}
