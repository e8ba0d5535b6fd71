/*
 * Run-time retry state for a failing operation: an attempt limit and the wait between attempts, a
 * log interval, counters, the first-attempt and first-signal flags, the time of the last signal,
 * and arbitrary data.
 */
#region Using

using System;

#endregion

namespace ObvoNo.MapControl.Interface.Model.General.Failures
{
    public class CreateStructureFailureVO
    {
        public int AttemptsNumber;
        public int TimeBetweenAttemps;
        public TimeSpan TimeBetweenLogs;
        public bool IsContainsError;
        public int CompletedAttempts;
        public bool IsFirstAttempt;
        public DateTime LastSignalShipped;
        public Object[] Data;
        public bool IsFirstSignal;

        public CreateStructureFailureVO()
        {
            AttemptsNumber = 3;
            TimeBetweenAttemps = 30000;
            // 180000 milliseconds, which is three minutes; TimeBetweenAttemps, by contrast, stays
            // a plain int.
            TimeBetweenLogs = new TimeSpan(0, 0, 0, 0, 180000);
            IsContainsError = true;
            this.CompletedAttempts = 0;
            IsFirstAttempt = true;
            this.LastSignalShipped = DateTime.Now;
            this.IsFirstSignal = true;

        }
    }
}
