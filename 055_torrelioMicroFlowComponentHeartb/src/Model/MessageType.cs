namespace torrelio.MicroFlow.Component.HeartbeatComponent.Model
{
    /// <summary>
    /// Values start at 1, so a zero value matches no member.
    /// </summary>
    public enum MessageType
    {
        Counter = 1,
        Low = 2,
        Normal = 3,
        High = 4,
        Critical = 5
    }
}
