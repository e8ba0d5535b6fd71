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
        InvalidDataOnLayoutMapper = 2
    }
}
