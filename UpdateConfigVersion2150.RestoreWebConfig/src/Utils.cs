/*
 * Enums for database type, template choice and output format, with Description attributes holding
 * display text.
 */
namespace UpdateConfigVersion2150 {
    using System.ComponentModel;

    public static class Utils
    {
        public enum DatabaseType
        {
            [Description("SQL Server")]
            SqlServer,
            [Description("Oracle")]
            Oracle
        }

        /// <summary>
        /// Each member pairs a database with a format.
        /// </summary>
        public enum TemplateEnum
        {
            SQLServer_TXT,
            SQLServer_XML,
            Oracle_TXT,
            Oracle_XML
        }

        public enum FormatType
        {
            [Description("TXT")]
            Txt,
            [Description("XML")]
            Xml
        }

    }
}
