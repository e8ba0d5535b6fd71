/*
 * Asks to switch a user's active flag on or off by Id; validation checks only the Id.
 */
using FluentValidation;
using FluentValidation.Results;

namespace JalvaTec.REINF.Monitoramento.Application.Features.Users.Commands
{
    public class UserActiveCommand
    {
        public int Id { get; set; }
        public bool Active { get; set; }
        public ValidationResult Validate()
        {
            return new Validator().Validate(this);
        }

        private class Validator : AbstractValidator<UserActiveCommand>
        {
            public Validator()
            {
                // For an int, NotEmpty rejects 0, the default value, while NotNull always passes.
                RuleFor(c => c.Id).NotNull().NotEmpty();
            }
        }
    }
}
