namespace ObvoNo.MapControl.Interface.Model.Connector.DataBase.Child
{
    /// <summary>
    /// Database engine of a DataBaseConnectionVO (the engines of the ConnectUs DAO).
    /// </summary>
    public enum DataBaseProviderEnum
    {
        SqlServer,
        PostgreSQL,
        MySql,
        SqLite,
        Oracle,
        Firebird,
        DB2
    }
}
