/*
 * Duplicate-name business error carrying ErrorCodes.NameAlreadyExists and a fixed Portuguese
 * message.
 */
namespace JalvaTec.REINF.Monitoramento.Domain.Exceptions
{
    public class NameAlreadyExistsException : BusinessException
    {
        public NameAlreadyExistsException() : base(ErrorCodes.NameAlreadyExists, "Este Nome já existe.")
        {
        }
    }
}
