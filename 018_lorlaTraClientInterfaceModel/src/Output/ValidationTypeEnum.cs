namespace lorlaTra.Client.Interface.Model.Output
{
    /// <summary>
    /// Explicit-free ordering: inserting a member shifts every later numeric value.
    /// </summary>
    public enum ValidationTypeEnum
    {
        TXT,
        XML,
        FILENAME,
        DIR
    }
}
