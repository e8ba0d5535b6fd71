/*
 * Contract for user administration: listing, lookup, registration, update, activation and password
 * handling, with every call except GetAll returning a Try that holds either the outcome or the
 * exception.
 */
using JalvaTec.REINF.Monitoramento.Application.Features.Users.Commands;
using JalvaTec.REINF.Monitoramento.Application.Features.Users.Queries;
using JalvaTec.REINF.Monitoramento.Domain.Users;
using JalvaTec.REINF.Monitoramento.Infra.Structs;
using System;
using System.Linq;

namespace JalvaTec.REINF.Monitoramento.Application.Features.Users
{
    public interface IUsersService
    {
        IQueryable<User> GetAll();

        Try<Exception, UserDetailQuery> GetById(long id);

        Try<Exception, long> Add(UserRegisterCommand userCmd);

        Try<Exception, Result> Update(UserUpdateCommand cmd);

        Try<Exception, Result> Active(UserActiveCommand cmd);

        Try<Exception, bool> GeneratePasswordAndSendMail(UserChangePasswordCommand ChangePassword);

        /// <summary>
        /// Takes the acting user's id alongside the command, and the success value is typed only as
        /// object.
        /// </summary>
        Try<Exception, object> ChangePassword(ChangePasswordCommand command, int currentUserId);
    }
}
