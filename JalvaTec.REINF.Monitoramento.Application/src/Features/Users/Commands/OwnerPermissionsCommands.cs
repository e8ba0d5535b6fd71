/*
 * Two payloads that each carry one owner CNPJ, one for updating a permission and one for
 * registering it. Each has its own validator that requires the CNPJ to be non-null and non-empty.
 */
using FluentValidation;
using FluentValidation.Results;

namespace JalvaTec.REINF.Monitoramento.Application.Features.Users.Commands
{
    public class OwnerPermissionsUpdate
    {
        public virtual string OwnerCnpj { get; set; }

        public ValidationResult Validate()
        {
            return new Validator().Validate(this);
        }

        private class Validator : AbstractValidator<OwnerPermissionsUpdate>
        {
            public Validator()
            {
                RuleFor(c => c.OwnerCnpj).NotNull().NotEmpty();
            }
        }
    }

    public class OwnerPermissionsRegister
    {
        /// <summary>
        /// When this object sits in UserRegisterCommand's OwnerPermissions list, that command's
        /// nested validator also checks this property.
        /// </summary>
        public virtual string OwnerCnpj { get; set; }

        public ValidationResult Validate()
        {
            return new Validator().Validate(this);
        }

        private class Validator : AbstractValidator<OwnerPermissionsRegister>
        {
            public Validator()
            {
                RuleFor(c => c.OwnerCnpj).NotNull().NotEmpty();
            }
        }
    }

}
