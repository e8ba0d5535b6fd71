/*
 * Kinds of watched target; EspecificFile is only another name for the File value.
 */
namespace lorlaTra.Client.Interface.Model.Monitoring
{
    public enum WatcherTypeEnum
    {
        File,
        Directory,
        EspecificFile = File
    }
}
