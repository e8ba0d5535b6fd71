/*
 * User repository contract covering lookup by credentials, id or name, listing, an email
 * uniqueness check, add and update. Each call except GetAll returns a Try that holds either an
 * exception or the value.
 */
using JalvaTec.REINF.Monitoramento.Infra.Structs;

namespace JalvaTec.REINF.Monitoramento.Domain.Users
{
    public interface IUserRepository
    {
        Try<System.Exception, User> GetByCredentials(string email, string password);

        System.Linq.IQueryable<User> GetAll();

        Try<System.Exception, User> GetById(long userId);

        Try<System.Exception, bool> IsUnique(string email, long id = 0);

        Try<System.Exception, User> Add(User user);

        /// <summary>
        /// Unlike Add, Update yields a Result rather than the user.
        /// </summary>
        Try<System.Exception, Result> Update(User user);

        Try<System.Exception, User> GetByName(string name);
    }
}
