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
        PostgreSQL = 2,
        // Older names of the members above (same values), for callers written against them.
        Xml = File,
        PostgreSql = PostgreSQL,
        Npgsql = PostgreSQL
    }
}
