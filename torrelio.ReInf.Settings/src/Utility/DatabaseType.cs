/*
 * Database kinds, each carrying readable text in its Description attribute.
 */
using System.ComponentModel;

namespace torrelio.ReInf.Settings.Utility
{
    public enum DatabaseType
    {
        [Description("SQL Server")]
        SqlServer,

        [Description("Oracle")]
        Oracle
    }
}
