/*
 * Exception type derived from ApplicationException that carries only a message.
 */
namespace ObvoNo.ConnectUs.Core.Interface.Exceptions
{
    using System;

    public class BusinessIncidentException : ApplicationException
    {
        public BusinessIncidentException(string message) : base(message)
        {
        }
    }
}
