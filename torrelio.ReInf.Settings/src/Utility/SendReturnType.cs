/*
 * Three choices, a directory or one of two databases, each with a Description label.
 */
using System.ComponentModel;

namespace torrelio.ReInf.Settings.Utility
{
    public enum SendReturnType
    {
        [Description("Diretório")]
        Directory,

        [Description("SQL Server")]
        SqlServer,

        [Description("Oracle")]
        Oracle
    }
}
