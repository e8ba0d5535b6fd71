namespace ObvoNo.MapControl.Interface.Model.ParentConfiguration.Child
{
    /// <summary>
    /// Unit of the counting window of a throughput limit.
    /// </summary>
    public enum TimerIntervalTypeEnum
    {
        Seconds,
        Minutes,
        Hours,
        Days
    }
}
