/*
 * Reads owner permissions through the repository and returns, for one user, the CNPJs of the
 * owners that user may see.
 */
using System.Collections.Generic;
using System.Linq;
using JalvaTec.REINF.Monitoramento.Domain.Features.OwnerPermissions;

namespace JalvaTec.REINF.Monitoramento.Application.Features.OwnerPermissions
{
    public class OwnerPermissionService : IOwnerPermissionService
    {
        private readonly IOwnerPermissionRepository _repositoryOwnerPermission;

        public OwnerPermissionService(IOwnerPermissionRepository repositoryOwnerPermission)
        {
            _repositoryOwnerPermission = repositoryOwnerPermission;
        }

        /// <summary>
        /// The CNPJs of the owners the user may see.
        /// </summary>
        public List<string> GetByUserId(long UserId)
        {
            // A user with no permission rows gets an empty list; a CNPJ that appears in two rows
            // is listed twice.
            return _repositoryOwnerPermission.GetAll().Where(p => p.UserId == UserId).Select(p => p.OwnerCnpj).ToList();
        }
    }
}
