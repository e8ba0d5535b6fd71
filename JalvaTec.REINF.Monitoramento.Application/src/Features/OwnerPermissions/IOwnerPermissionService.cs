/*
 * Contract that returns a list of strings for a given user id.
 */
using System.Collections.Generic;

namespace JalvaTec.REINF.Monitoramento.Application.Features.OwnerPermissions
{
    public interface IOwnerPermissionService
    {
        List<string> GetByUserId(long UserId);
    }
}
