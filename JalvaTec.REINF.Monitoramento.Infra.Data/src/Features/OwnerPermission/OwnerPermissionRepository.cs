/*
 * Lists, adds and removes owner permissions through the shared context; each add or delete is
 * saved at once, so changes are not batched across calls.
 */
using System;
using System.Linq;
using JalvaTec.REINF.Monitoramento.Domain.Features.OwnerPermissions;
using System.Data.Entity;
using JalvaTec.REINF.Monitoramento.Infra.Data.Contexts;
using JalvaTec.REINF.Monitoramento.Infra.Structs;

namespace JalvaTec.REINF.Monitoramento.Infra.Data.Features.OwnerPermission
{
	/// <summary>
	/// Classe que contem os metodos de Datasource para OwnerPermission.
	/// </summary>
	public class OwnerPermissionRepository : IOwnerPermissionRepository
	{
		private readonly JallaTecDbContext _context;

		public OwnerPermissionRepository(JallaTecDbContext context)
		{
			_context = context;
		}
        public IQueryable<Domain.Features.OwnerPermissions.OwnerPermission> GetAll()
        {
            return _context.OwnerPermission;
        }

        /// <summary>
        /// Returns the saved instance, whose generated Id is set once SaveChanges completes.
        /// </summary>
        public Try<Exception, Domain.Features.OwnerPermissions.OwnerPermission> Add(Domain.Features.OwnerPermissions.OwnerPermission ownerPermission)
        {
            var entity = _context.OwnerPermission.Add(ownerPermission);
            _context.SaveChanges();
            return entity;
        }

        /// <summary>
        /// Remove needs an instance tracked by this same context, such as one read through GetAll;
        /// a detached instance makes EF throw instead of deleting.
        /// </summary>
        public Try<Exception, Domain.Features.OwnerPermissions.OwnerPermission> Delete(Domain.Features.OwnerPermissions.OwnerPermission owner)
        {
            var result = _context.OwnerPermission.Remove(owner);
            _context.SaveChanges();
            return result;
        }
    }
}
