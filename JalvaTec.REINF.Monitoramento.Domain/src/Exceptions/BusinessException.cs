/*
 * Base business exception that pairs a message with an ErrorCodes value; each subclass here fixes
 * both in a parameterless constructor.
 */
using System;

namespace JalvaTec.REINF.Monitoramento.Domain.Exceptions
{
    public class BusinessException : Exception
    {
        public BusinessException(ErrorCodes errorCode, string message) : base(message)
        {
            this.ErrorCode = errorCode;
        }

        /// <summary>
        /// Get-only, so the code is set once from the constructor argument and cannot change
        /// afterwards.
        /// </summary>
        public ErrorCodes ErrorCode { get; }
    }
}
