/*
 * Invalid-object business error carrying ErrorCodes.InvalidObject and a fixed message that takes
 * no details.
 */
namespace JalvaTec.REINF.Monitoramento.Domain.Exceptions
{
    public class InvalidObjectException : BusinessException
    {
        public InvalidObjectException() : base(ErrorCodes.InvalidObject, "This object is invalid")
        {
        }
    }
}
