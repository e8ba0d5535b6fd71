/*
 * Stores and looks up users through the shared context, wrapping outcomes in Try. The lookups use
 * AsNoTracking, so returned users are detached; Update reattaches one by marking it Modified and
 * writing all of its columns. A failed lookup returns NotFoundException, or
 * InvalidCredentialsException for a login.
 */
using System;
using System.Linq;
using JalvaTec.REINF.Monitoramento.Domain.Users;
using System.Data.Entity;
using JalvaTec.REINF.Monitoramento.Infra.Data.Contexts;
using JalvaTec.REINF.Monitoramento.Infra.Structs;
using JalvaTec.REINF.Monitoramento.Domain.Exceptions;

namespace JalvaTec.REINF.Monitoramento.Infra.Data.Features.Users
{
	/// <summary>
	/// Classe que contem os metodos de Datasource para Users.
	/// </summary>
	public class UserRepository : IUserRepository
	{
		private readonly JallaTecDbContext _context;

		public UserRepository(JallaTecDbContext context)
		{
			_context = context;
		}

		public Try<Exception, Result> Update(User user)
		{
			_context.Entry(user).State = EntityState.Modified;
			_context.SaveChanges();

			return Result.Successful;
		}

		public Try<Exception, User> Add(User user)
		{
			var entity = _context.Users.Add(user);
			_context.SaveChanges();
			return entity;
		}
		public IQueryable<User> GetAll()
		{
			return _context.Users;
		}

		public Try<Exception, User> GetByCredentials(string email, string password)
		{
			// Email, password and the Active flag must all match, so an inactive user gets the
			// same InvalidCredentialsException as a wrong password; case sensitivity of the email
			// match follows the database collation.
			var entity = _context.Users.Where(u => u.Email.Equals(email) && u.Password == password && u.Active == true)
				.AsNoTracking()
				.FirstOrDefault();
            if (entity == null)
            {
                return new InvalidCredentialsException();
            }
            return entity ;
        }

		public Try<Exception, User> GetById(long userId)
		{
			var entity = _context.Users.Where(c => c.Id == userId)
				.AsNoTracking()
				.FirstOrDefault();

			if (entity == null)
				return new NotFoundException();

            return entity;
        }

        public Try<Exception, bool> IsUnique(string email, long id = 0)
        {
            // Emails are compared lowercased; id 0 checks for a new user, otherwise that user's
            // own row is skipped, so an email stored on user 5 counts as taken for id 0 but is
            // unique for id 5.
            var isUnique = !_context.Users.AsNoTracking().Any(entity => entity.Email.ToLower().Equals(email.ToLower())
                                                                        && (id == 0 || entity.Id != id));

            return isUnique;
        }

        public Try<Exception, User> GetByName(string name)
        {
            // Names are matched exactly, and the query has no ordering, so with duplicate names it
            // is unspecified which user is returned.
            var entity = _context.Users
                .Where(c => c.Name == name)
                .AsNoTracking().FirstOrDefault();

            if (entity == null)
                return new NotFoundException();

            return entity;
        }
    }
}
