/*
 * Exposes a mapper function that collects every match of a regular expression in a text and joins
 * the matched values, with an optional separator between them.
 */
namespace lorlaTra.Mapper.Functions
{
    using System;
    using System.Collections.Generic;
    using System.Text.RegularExpressions;

    using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
    using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;

    public class RegexGetMatchValues : FunctionMember
    {
        public override string Name
        {
            get { return "RegexGetMatchValues"; }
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
            signature.AddParameter(new RuleParameterFunctionVO { Name = "Separador de retorno", Description = "Parâmetro com o separador que vai separar os valores em uma string. Do contrário retorna todos concatenado.", Type = TypeEnum.String });

            //Adicione a assinatura da função
            this.AddNewSignature(signature);

        }

        public override object Execute(object[] pars)
        {
            // The null-conditional calls turn null parameters into null strings, but Regex.Matches
            // still throws ArgumentNullException for a null content or pattern. Fewer than three
            // parameters throws IndexOutOfRangeException.
            var content = pars[0]?.ToString();
            var expression = pars[1]?.ToString();
            var separator = pars[2]?.ToString();

            // Matches are found left to right without overlap, and an invalid pattern throws
            // ArgumentException.
            var matchResults = Regex.Matches(content, expression);

            var stringBuilder = new List<string>();

            foreach (Match match in matchResults)
                stringBuilder.Add(match.Value);

            // Example: content 'a1b22c' with pattern '\d+' returns '1,22' for separator ',' and
            // '122' with no separator; no match returns an empty string. Only whole-match values
            // are used, not capture groups.
            return string.IsNullOrEmpty(separator) ? string.Join(string.Empty, stringBuilder) : string.Join(separator, stringBuilder);
        }

        public override void Dispose()
        {

        }
    }
}
