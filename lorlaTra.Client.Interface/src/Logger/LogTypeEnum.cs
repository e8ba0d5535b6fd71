/*
 * Two log categories, default and exception, used by ILogHelper.Error to tag error entries.
 */
namespace lorlaTra.Client.Interface.Model.Logger
{
    public enum LogTypeEnum
    {
        DEFAULT,
        EXCEPTION
    }
}
