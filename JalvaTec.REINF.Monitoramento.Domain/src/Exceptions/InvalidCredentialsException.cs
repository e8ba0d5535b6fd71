/*
 * Credential failure as a business error, mapped to ErrorCodes.Unauthorized with a fixed English
 * message and no per-call detail.
 */
namespace JalvaTec.REINF.Monitoramento.Domain.Exceptions
{
    public class InvalidCredentialsException : BusinessException
    {
        public InvalidCredentialsException() : base(ErrorCodes.Unauthorized,
            "The user name or password is incorrect")
        {
        }
    }
}
