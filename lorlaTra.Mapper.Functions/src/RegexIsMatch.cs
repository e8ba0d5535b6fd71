/*
 * Exposes a mapper function that reports whether a regular expression matches anywhere in a text,
 * returning a boxed bool.
 */
namespace lorlaTra.Mapper.Functions
{
    using System;
    using System.Text.RegularExpressions;

    using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
    using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;

    public class RegexIsMatch : FunctionMember
    {
        public override string Name
        {
            get { return "RegexIsMatch"; }
        }

        public override string Category
        {
            get { return "SpecificFunctions"; }
        }

        public override string OwnerName
        {
            get { return "ObvoNo - Map4Connect"; }
        }

        public override void MakeSignature()
        {
            //Defina informações da função
            var signature = new SignatureFunction
            {
                Description = "Função para retornar os Matches concatenados, com ou sem separador.",
                ReturnDescription = "Retorna o nome com os replaces realizados.",
                ReturnType = TypeEnum.String
            };
            //Adicione um ou mais parametros
            signature.AddParameter(new RuleParameterFunctionVO { Name = "Conteúdo", Description = "Parâmetro com o conteúdo para busca dos valoresa regex.", Type = TypeEnum.String });
            signature.AddParameter(new RuleParameterFunctionVO { Name = "Regra de Regex", Description = "Parâmetro com o filtro a ser aplicado no Regex.", Type = TypeEnum.String });

            //Adicione a assinatura da função
            this.AddNewSignature(signature);

        }

        public override object Execute(object[] pars)
        {
            // Null parameters reach Regex.IsMatch as null and make it throw ArgumentNullException,
            // and an invalid pattern throws ArgumentException.
            var content = pars[0]?.ToString();
            var expression = pars[1]?.ToString();
            // The pattern is not anchored unless it says so: 'abc123' matches '\d' but not '^\d'.
            // Options such as case-insensitivity can only come from inline flags like '(?i)'.
            var matchResult = Regex.IsMatch(content, expression);
            return matchResult;
        }

        public override void Dispose()
        {

        }
    }
}
