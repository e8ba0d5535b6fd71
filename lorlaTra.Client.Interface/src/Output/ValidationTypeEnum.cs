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
        DIR,
        // The same values under the names the client core (062) uses.
        Txt = TXT,
        Xml = XML,
        DIRECTORY = DIR
    }
}
