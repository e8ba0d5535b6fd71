/*
 * Header kinds: SignalizationExistence, SendLogs, ErrorFiles and GetConfiguration.
 */
namespace lorlaTra.Client.Interface.Model.XmlConfiguration
{
    public enum HeaderTypeEnum
    {
        SignalizationExistence,
        SendLogs,
        ErrorFiles,
        GetConfiguration
    }
}
