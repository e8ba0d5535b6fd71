using System.ComponentModel;

namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.Configuration
{
    /// <summary>
    /// Tipo de Provedor de Banco de Dados
    /// </summary>
    public enum DbProviderTypeEnum
    {
        /// <summary>
        /// Não definido
        /// </summary>
        [Description("Não definido")]
        Undefinite = -1,

        /// <summary>
        /// Arquivo
        /// </summary>
        [Description("Arquivo")]
        File = 0,

        /// <summary>
        /// SqlServer
        /// </summary>
        [Description("SqlServer")]
        SqlServer = 1,

        /// <summary>
        /// PostgreSQL
        /// </summary>
        [Description("PostgreSQL")]
        PostgreSQL = 2,

        /// <summary>
        /// MySQL
        /// </summary>
        [Description("MySql")]
        MySql = 3,

        /// <summary>
        /// SQLite
        /// </summary>
        [Description("SqLite")]
        SqLite = 4,

        /// <summary>
        /// ORacle
        /// </summary>
        [Description("Oracle")]
        Oracle = 5,

        /// <summary>
        /// Firebird
        /// </summary>
        [Description("Firebird")]
        Firebird = 6,

        /// <summary>
        /// DB2
        /// </summary>
        [Description("DB2")]
        DB2 = 7
    }
}
