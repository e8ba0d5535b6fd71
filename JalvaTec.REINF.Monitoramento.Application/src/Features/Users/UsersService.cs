/*
 * Manages users and their owner permissions through the user and permission repositories,
 * returning results as a Try that holds either an exception or a value. Repository failures are
 * passed up unchanged, and a duplicate email becomes AlreadyExistsException. Passwords are stored
 * only as GenerateHash output, and the current password is checked by comparing hashes. Add and
 * Update write the user first and then its permission rows, because those rows need the user's Id.
 */
using AutoMapper;
using JalvaTec.REINF.Monitoramento.Application.Features.Users.Commands;
using JalvaTec.REINF.Monitoramento.Application.Features.Users.Queries;
using JalvaTec.REINF.Monitoramento.Domain.Exceptions;
using JalvaTec.REINF.Monitoramento.Domain.Features.OwnerPermissions;
using JalvaTec.REINF.Monitoramento.Domain.Users;
using JalvaTec.REINF.Monitoramento.Infra.Crypto;
using System;
using System.IO;
using System.Linq;
using JalvaTec.REINF.Monitoramento.Infra.Structs;
using JalvaTec.REINF.Monitoramento.Infra.mail;
using System.Linq.Expressions;

namespace JalvaTec.REINF.Monitoramento.Application.Features.Users
{
    public class UsersService : IUsersService
    {
        private readonly IUserRepository _repositoryUser;
        private readonly IOwnerPermissionRepository _repositoryOwnerPermission;

        public UsersService(
            IUserRepository repositoryUser,
            IOwnerPermissionRepository repositoryOwnerPermission)
        {
            _repositoryUser = repositoryUser;
            _repositoryOwnerPermission = repositoryOwnerPermission;
        }

        public IQueryable<User> GetAll()
        {
            return _repositoryUser.GetAll();
        }

        public Try<Exception, UserDetailQuery> GetById(long id)
        {
            var userResult = _repositoryUser.GetById(id);
            if (userResult.IsFailure)
                return userResult.Failure;

            return Mapper.Map<User, UserDetailQuery>(userResult.Result);
        }

        public Try<Exception, long> Add(UserRegisterCommand userCmd)
        {
            var user = Mapper.Map<UserRegisterCommand, User>(userCmd);
            // The plain password from the command is replaced by its hash before anything is
            // stored. New users always start active.
            user.Password = user.Password.GenerateHash();
            user.Active = true;

            // Add passes 0 as the second argument, whereas Update and Active pass the user's own
            // Id.
            var isUniqueResult = _repositoryUser.IsUnique(user.Email, 0);
            if (isUniqueResult.IsFailure)
                return isUniqueResult.Failure;

            if (!isUniqueResult.Result)
                return new AlreadyExistsException();

            var userCreatedResult = _repositoryUser.Add(user);
            if (userCreatedResult.IsFailure)
                return userCreatedResult.Failure;

            var userCreated = userCreatedResult.Result;
            // Runs only after the user insert has succeeded, because each permission row needs
            // userCreated.Id.
            foreach (var perm in userCmd.OwnerPermissions)
            {
                _repositoryOwnerPermission.Add(new OwnerPermission
                {
                    OwnerCnpj = perm.OwnerCnpj,
                    UserId = userCreated.Id
                });
            }
            return userCreated.Id;
        }

        public Try<Exception, Result> Update(UserUpdateCommand cmd)
        {
            var userResult = _repositoryUser.GetById(cmd.Id);
            if (userResult.IsFailure)
                return userResult.Failure;

            var user = userResult.Result;
            // Copies the command onto the loaded entity in place, so the uniqueness check below
            // sees the new email.
            Mapper.Map(cmd, user);

            var isUniqueResult = _repositoryUser.IsUnique(user.Email, user.Id);
            if (isUniqueResult.IsFailure)
                return isUniqueResult.Failure;

            if (!isUniqueResult.Result)
                return new AlreadyExistsException();

            _repositoryUser.Update(user);

            // Permissions are replaced, not merged. Every existing row for the user is deleted,
            // then one row is added per command entry, so an empty list leaves the user with none.
            // ToList loads the rows before any delete starts.
            var ownerPermissions = _repositoryOwnerPermission.GetAll()
                .Where(x => x.UserId == user.Id)
                .ToList();

            foreach (var ownerPers in ownerPermissions)
            {
                _repositoryOwnerPermission.Delete(ownerPers);
            }

            foreach (var perm in cmd.OwnerPermissions)
            {
                _repositoryOwnerPermission.Add(new OwnerPermission
                {
                    OwnerCnpj = perm.OwnerCnpj,
                    UserId = user.Id
                });
            }

            return Result.Successful;
        }

        public Try<Exception, Result> Active(UserActiveCommand cmd)
        {
            var userResult = _repositoryUser.GetById(cmd.Id);
            if (userResult.IsFailure)
                return userResult.Failure;

            var user = userResult.Result;
            Mapper.Map(cmd, user);
            // Uniqueness is checked only when activating, so deactivating a user never fails on a
            // duplicate email.
            if (cmd.Active)
            {
                var isUniqueResult = _repositoryUser.IsUnique(user.Email, user.Id);
                if (isUniqueResult.IsFailure)
                    return isUniqueResult.Failure;

                if (!isUniqueResult.Result)
                    return new AlreadyExistsException();
            }

            user.Active = cmd.Active;

            _repositoryUser.Update(user);

            return Result.Successful;
        }

        public Try<Exception, bool> GeneratePasswordAndSendMail(UserChangePasswordCommand ChangePassword)
        {
            // The first 8 characters of a GUID string are hex digits; for example, a GUID starting
            // 3f2a9c1b-... gives the password 3f2a9c1b. Only its hash is saved, and the plain
            // value goes into the email.
            string newPassword = Guid.NewGuid().ToString().Substring(0, 8);
            string newPasswordHash = newPassword.GenerateHash();

            // Emails must match exactly through Equals. If no user matches, the method returns
            // false and sends nothing.
            var user = GetAll().Where(x => x.Email.Equals(ChangePassword.UserEmail)).FirstOrDefault();
            if (user != null)
            {
                user.Password = newPasswordHash;
                _repositoryUser.Update(user);
                // Reads Templates/ChangePassword.txt under the application's base directory and
                // joins its lines with no separator. The [USUÁRIO] and [SENHA] placeholders are
                // then replaced with the user's name and the plain new password.
                string mailTemplate = Path.Combine(Path.GetDirectoryName(AppDomain.CurrentDomain.BaseDirectory), "Templates", "ChangePassword.txt");
                var readText = File.ReadAllLines(mailTemplate);

                string mailMessage = (string.Join("", readText))
                    .Replace("[USUÁRIO]", user.Name)
                    .Replace("[SENHA]", newPassword);

                // The update above runs before sending, and the result of Mail.Send becomes this
                // method's result.
                return Mail.Send(user.Email, "Recuperação Senha JalvaTec - Gerenciador de Clientes", mailMessage);

            }

            return false;
        }

        public Try<Exception, object> ChangePassword(ChangePasswordCommand command, int currentUserId)
        {
            // The user must match on email, current password hash and the caller's Id together.
            // Any mismatch gives NotFoundException with no more specific reason.
            string CurrentPasswordHash = command.CurrentPassword.GenerateHash();

            var user = GetAll().Where(x => x.Email.Equals(command.Email)
               && x.Password.Equals(CurrentPasswordHash)
               && x.Id.Equals(currentUserId)).FirstOrDefault();

            if (user == null)
            {
                return new NotFoundException();
            }

            user.Password = command.Password.GenerateHash();
            _repositoryUser.Update(user);

            return Mapper.Map<User, UserDetailQuery>(user);
        }
    }
}
