namespace ObvoNo.MapControl.Interface.Model.ParentConfiguration.Child
{
    /// <summary>
    /// How a ScheduleTimerVO fires: at a time of day (TimeToExecute / Hour / Minute) or every hour.
    /// </summary>
    public enum SchedulerTypeEnum
    {
        Daily,
        Hourly
    }
}
