/*
 * Duplicate-CNPJ business error carrying ErrorCodes.CnpjAlreadyExists and a fixed Portuguese
 * message.
 */
namespace JalvaTec.REINF.Monitoramento.Domain.Exceptions
{
    public class CnpjAlreadyExistsException : BusinessException
    {
        public CnpjAlreadyExistsException() : base(ErrorCodes.CnpjAlreadyExists, "Este CNPJ já existe.")
        {
        }
    }
}
