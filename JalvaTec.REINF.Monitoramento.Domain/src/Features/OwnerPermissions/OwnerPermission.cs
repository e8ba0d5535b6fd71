/*
 * Links a user id to an owner CNPJ; both members are virtual, so subclasses can override them.
 */
namespace JalvaTec.REINF.Monitoramento.Domain.Features.OwnerPermissions
{
    public class OwnerPermission : Entity
    {
        public virtual string OwnerCnpj { get; set; }
        public virtual long UserId { get; set; }
    }
}
