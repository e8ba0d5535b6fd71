/*
 * Duplicate fantasy-name business error carrying ErrorCodes.FantasyNameAlreadyExists and a fixed
 * Portuguese message.
 */
namespace JalvaTec.REINF.Monitoramento.Domain.Exceptions
{
    public class FantasyNameAlreadyExistsException : BusinessException
    {
        public FantasyNameAlreadyExistsException() : base(ErrorCodes.FantasyNameAlreadyExists, "Este Nome Fanstasia já existe.")
        {
        }
    }
}
