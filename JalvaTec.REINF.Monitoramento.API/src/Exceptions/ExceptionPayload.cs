/*
 * Shapes an exception into a response body made of a numeric code and the exception message.
 */
using JalvaTec.REINF.Monitoramento.Domain.Exceptions;
using System;

namespace JalvaTec.REINF.Monitoramento.API.Exceptions
{
    public class ExceptionPayload
    {
        public int ErrorCode { get; set; }
        public string ErrorMessage { get; set; }

        public static ExceptionPayload New<T>(T exception) where T : Exception
        {
            // A BusinessException supplies its own ErrorCode, and any other exception gets
            // ErrorCodes.InternalServerError; either is turned into an int by GetHashCode.
            var errorCode = exception is BusinessException ?
               (exception as BusinessException).ErrorCode.GetHashCode() :
               ErrorCodes.InternalServerError.GetHashCode();

            return new ExceptionPayload { ErrorCode = errorCode, ErrorMessage = exception.Message };
        }
    }
}
