namespace ObvoNo.MapControl.Interface.Model.Enum
{
    /// <summary>
    /// Kind of connector item shown in the import/export tree.
    /// </summary>
    public enum ConnectorElementTypeEnum
    {
        None,
        MapControl,
        TargetLigation,
        ActionProcess,
        ExecutionTimer
    }
}
