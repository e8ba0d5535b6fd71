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
        Nothing = 3,
        // Older names of the members above (same values), for callers written against them.
        Both = All,
        BothSide = All,
        RightAndLeft = All,
        End = Right,
        Start = Left,
        Initial = Left,
        None = Nothing,
        No = Nothing,
        NotApply = Nothing
    }
}
