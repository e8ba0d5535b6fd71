/*
 * Owner-permission repository contract offering queryable reads plus Add and Delete. Each of these
 * returns a Try that holds either an exception or the permission entity.
 */
namespace JalvaTec.REINF.Monitoramento.Domain.Features.OwnerPermissions
{
    using JalvaTec.REINF.Monitoramento.Infra.Structs;

    public interface IOwnerPermissionRepository
    {
        System.Linq.IQueryable<OwnerPermission> GetAll();

        Try<System.Exception, OwnerPermission> Add(OwnerPermission ownerPermission);

        Try<System.Exception, OwnerPermission> Delete(OwnerPermission owner);
    }
}
