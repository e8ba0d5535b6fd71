/*
 * Duplicate-record business error carrying ErrorCodes.AlreadyExists and a fixed Portuguese
 * message.
 */
namespace JalvaTec.REINF.Monitoramento.Domain.Exceptions
{
    public class AlreadyExistsException : BusinessException
    {
        public AlreadyExistsException() : base(ErrorCodes.AlreadyExists, "Este Registro já existe.")
        {
        }
    }
}
