/*
 * Holds enums for output format, database type and their combinations, with Description attributes
 * giving display text for the format and database values.
 */
namespace UpdateConfigVersion2200
{
    public static class Utils
    {
        public enum FormatType
        {
            [System.ComponentModel.Description("TXT")]
            Txt,
            [System.ComponentModel.Description("XML")]
            Xml
        }

        public enum DatabaseType
        {
            [System.ComponentModel.Description("SQL Server")]
            SqlServer,
            [System.ComponentModel.Description("Oracle")]
            Oracle
        }

        /// <summary>
        /// Pairs each database type with each format for four members, and carries no Description
        /// attributes.
        /// </summary>
        public enum TemplateEnum
        {
            SQLServer_TXT,
            SQLServer_XML,
            Oracle_TXT,
            Oracle_XML
        }
    }
}
