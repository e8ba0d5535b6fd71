/*
 * Names the email of the user whose password is to be reset. Validation only requires that email
 * to be non-null and non-empty.
 */
using FluentValidation;
using FluentValidation.Results;

namespace JalvaTec.REINF.Monitoramento.Application.Features.Users.Commands
{
    public class UserChangePasswordCommand
    {
        public string UserEmail { get; set; }

        public ValidationResult Validate()
        {
            return new Validator().Validate(this);
        }

        private class Validator : AbstractValidator<UserChangePasswordCommand>
        {
            public Validator()
            {
                RuleFor(c => c.UserEmail).NotNull().NotEmpty();
            }
        }
    }
}
