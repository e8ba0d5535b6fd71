/*
 * Input for updating a user, validated with FluentValidation: name, email and the permission list
 * are required, and each permission must carry an owner CNPJ.
 */
using FluentValidation;
using FluentValidation.Results;
using System.Collections.Generic;

namespace JalvaTec.REINF.Monitoramento.Application.Features.Users.Commands
{
    public class UserUpdateCommand
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
        public List<OwnerPermissionsUpdate> OwnerPermissions { get; set; }

        /// <summary>
        /// Builds a new validator on every call and returns all failures in the result instead of
        /// throwing.
        /// </summary>
        public ValidationResult Validate()
        {
            return new Validator().Validate(this);
        }
        private class Validator : AbstractValidator<UserUpdateCommand>
        {
            public Validator()
            {
                // NotEmpty on an int rejects 0, so a command left with the default Id fails.
                RuleFor(c => c.Id).NotNull().NotEmpty();
                RuleFor(c => c.Name).NotNull().NotEmpty().WithMessage("O campo 'name' é obrigatório");
                RuleFor(c => c.Email).NotNull().NotEmpty().WithMessage("O campo 'email' é obrigatório");
                RuleFor(x => x.OwnerPermissions).NotNull().WithMessage("As permissões do usuário não foram ser informadas.");
                // When the list is null, RuleForEach adds nothing, so only the NotNull message
                // appears; an empty list passes both rules.
                RuleForEach(x => x.OwnerPermissions).SetValidator(new OwnerPermissionsUpdateValidator());
            }
        }
        private class OwnerPermissionsUpdateValidator : AbstractValidator<OwnerPermissionsUpdate>
        {
            public OwnerPermissionsUpdateValidator()
            {
                RuleFor(x => x.OwnerCnpj).NotNull().NotEmpty().WithMessage("O campo 'ownerCnpj' é obrigatório na lista de permissões.");
            }
        }
    }
}
