/*
 * Missing-record business error carrying ErrorCodes.NotFound and a fixed message that does not
 * identify the record.
 */
namespace JalvaTec.REINF.Monitoramento.Domain.Exceptions
{
    public class NotFoundException : BusinessException
    {
        public NotFoundException() : base(ErrorCodes.NotFound, "Registry not found")
        {
        }
    }
}
