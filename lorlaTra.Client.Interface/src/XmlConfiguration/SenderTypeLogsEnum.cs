/*
 * Which logs are sent: Nothing, Depuration, Exceptions, or Both.
 */
namespace lorlaTra.Client.Interface.Model.XmlConfiguration
{
    public enum SenderTypeLogsEnum
    {
        Nothing,
        Depuration,
        Exceptions,
        Both
    }
}
