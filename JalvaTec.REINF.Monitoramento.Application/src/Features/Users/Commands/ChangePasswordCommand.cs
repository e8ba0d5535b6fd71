/*
 * Holds a password change request and checks it before use. Email, new password and current
 * password must all be present. The new password and its confirmation must match, and both must be
 * at least 3 characters long.
 */
using FluentValidation;
using FluentValidation.Results;

namespace JalvaTec.REINF.Monitoramento.Application.Features.Users.Commands
{
    public class ChangePasswordCommand
    {
        public string Email { get; set; }
        public string Password { get; set; }
        public string PasswordConfirm { get; set; }
        public string CurrentPassword { get; set; }

        /// <summary>
        /// Builds a new validator on each call and returns all rule failures together. The caller
        /// decides what to do when the result is invalid.
        /// </summary>
        public ValidationResult Validate()
        {
            return new Validator().Validate(this);
        }

        private class Validator : AbstractValidator<ChangePasswordCommand>
        {
            public Validator()
            {
                RuleFor(c => c.Email).NotNull().NotEmpty();
                RuleFor(c => c.Password).NotNull().NotEmpty();
                RuleFor(c => c.CurrentPassword).NotNull().NotEmpty();
                RuleFor(x => x.Password)
                    .Equal(x => x.PasswordConfirm).WithMessage("Senha diferente da confirmação.");

                RuleFor(x => x.PasswordConfirm)
                   .Equal(x => x.Password).WithMessage("Senha diferente da confirmação.");

                RuleFor(x => x.PasswordConfirm)
                    .MinimumLength(3).WithMessage("A senha deve conter mais que 3 caracteres.");

                RuleFor(x => x.Password)
                    .MinimumLength(3).WithMessage("A senha deve conter mais que 3 caracteres.");
            }
        }
    }
}
