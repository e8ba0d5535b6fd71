namespace torrelio.Map4Connect.Functions.Helpers.Database
{
    /// <summary>SQL Server script, first value of its result (the mapper functions' DAOHelper).</summary>
    public class DAOHelper
    {
        public object ExecuteCommand(string connectionString, string script)
        {
            return new lorlaTra.Mapper.Functions.DAOHelper().ExecuteCommand(connectionString, script, null);
        }
    }
}
