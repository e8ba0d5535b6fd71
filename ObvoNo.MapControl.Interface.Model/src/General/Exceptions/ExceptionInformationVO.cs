/*
 * Pairs a caught exception object with a separate message string.
 */
#region Using

using System;

#endregion

namespace ObvoNo.MapControl.Interface.Model.General.Exceptions
{
    public class ExceptionInformationVO
    {
        public Exception Description;
        public string Message;
    }
}
