/*
 * Forbidden-operation business error carrying ErrorCodes.NotAllowed and a fixed message with no
 * details.
 */
namespace JalvaTec.REINF.Monitoramento.Domain.Exceptions
{
    public class NotAllowedException : BusinessException
    {
        public NotAllowedException() : base(ErrorCodes.NotAllowed, "Operation not allowed")
        {
        }
    }
}
