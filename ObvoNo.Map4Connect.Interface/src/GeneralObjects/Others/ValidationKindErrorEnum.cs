namespace ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Others
{
    /// <summary>
    /// None is -1 for the case of no error.
    /// </summary>
    public enum ValidationKindErrorEnum
    {
        None = -1,
        ValidationAndProcess = 0,
        InvalidContent = 1,
        InvalidDataOnLayoutMapper = 2,
        // Kinds that callers use and that have no member above.
        Undefined,
        Layout,
        LayoutType,
        LayoutNoType,
        Mandatory,
        GeneralCustomer,
        TransformationException,
        TransformationWarning,
        IfObrigatoryPropertyNullableMessageException,
        DataStructureIncorrect,
        XmlExpected,
        ValueByLocalization,
        UndefinedVariablesInTheRule,
        // Older names of the members above (same values), for callers written against them.
        ContentError = InvalidContent
    }
}
