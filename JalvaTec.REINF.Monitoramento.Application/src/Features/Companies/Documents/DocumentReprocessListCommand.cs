/*
 * Wraps a list of document commands and validates it with FluentValidation, rejecting only a
 * missing list.
 */
using FluentValidation;
using FluentValidation.Results;
using JalvaTec.REINF.Monitoramento.Application.Features.MonitoringDocuments.Commands;
using System.Collections.Generic;

namespace JalvaTec.REINF.Monitoramento.Application.Features.Companies.Documents
{
    public class DocumentReprocessListCommand
    {
        public List<DocumentWsCommand> Documents { get; set; }

        public ValidationResult Validate()
        {
            return new Validator().Validate(this);
        }

        private class Validator : AbstractValidator<DocumentReprocessListCommand>
        {
            public Validator()
            {
                // An empty list passes; only null fails, and the items in the list are not
                // validated one by one.
                RuleFor(c => c.Documents).NotNull();
            }
        }
    }
}
