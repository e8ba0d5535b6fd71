/*
 * Carries the data to create a user, along with the owner CNPJs the user gets permissions for, and
 * validates it. Name, email and password must be present, and the password must be at least 3
 * characters. The permission list must not be null, and each entry must hold a CNPJ.
 */
using FluentValidation;
using FluentValidation.Results;
using System.Collections.Generic;

namespace JalvaTec.REINF.Monitoramento.Application.Features.Users.Commands
{
    public class UserRegisterCommand
    {
        public string Name { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
        /// <summary>
        /// UsersService.Add turns each entry into a permission row linked to the new user's Id.
        /// </summary>
        public List<OwnerPermissionsRegister> OwnerPermissions { get; set; }

        public ValidationResult Validate()
        {
            return new Validator().Validate(this);
        }

        private class Validator : AbstractValidator<UserRegisterCommand>
        {
            public Validator()
            {
                RuleFor(c => c.Name).NotNull().NotEmpty()
                    .WithMessage("O campo 'name' é obrigatório");
                RuleFor(c => c.Email).NotNull().NotEmpty()
                    .WithMessage("O campo 'email' é obrigatório");
                RuleFor(c => c.Password).NotNull().NotEmpty()
                    .WithMessage("O campo 'Password' é obrigatório");

                RuleFor(x => x.OwnerPermissions).NotNull()
                      .WithMessage("As permissões do usuário não foram ser informadas.");
                // Applies the nested validator to every list entry, so one entry with an empty
                // CNPJ fails the whole command. An empty list passes, because only null is
                // rejected.
                RuleForEach(x => x.OwnerPermissions).SetValidator(new OwnerPermissionsRegisterValidator());

                RuleFor(x => x.Password)
                    .MinimumLength(3).WithMessage("A senha deve conter mais que 3 caracteres.");
            }
        }



        private class OwnerPermissionsRegisterValidator : AbstractValidator<OwnerPermissionsRegister>
        {
            public OwnerPermissionsRegisterValidator()
            {
                RuleFor(x => x.OwnerCnpj).NotNull().NotEmpty()
                    .WithMessage("O campo 'ownerCnpj' é obrigatório na lista de permissões.");
            }
        }
    }
}
