namespace ObvoNo.Map4Connect.Interface.ValueObject.Configuration
{
    /// <summary>
    /// Undefinite is -1 so it never clashes with a real provider.
    /// </summary>
    public enum DbProviderTypeEnum
    {
        Undefinite = -1,
        File = 0,
        SqlServer = 1,
        PostgreSQL = 2
    }
}
