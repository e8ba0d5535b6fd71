/*
 * Four template kinds, each pairing SQL Server or Oracle with TXT or XML.
 */
namespace torrelio.ReInf.Settings.Model
{
    public enum TemplateEnum
    {
        SQLServer_TXT,
        SQLServer_XML,
        Oracle_TXT,
        Oracle_XML
    }
}
