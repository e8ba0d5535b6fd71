/*
 * Finds every match of a regex in a text and joins the matched values into one string, with or
 * without a separator. A null parameter, an invalid pattern or any other failure yields an empty
 * string instead of an exception.
 */
using torrelio.Map4Connect.Functions.Interface;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Text.RegularExpressions;

namespace torrelio.Map4Connect.Functions.Functions
{
    /// <summary>
    /// Retorna os matches concatenados com ou sem Separador
    /// </summary>
    public class RegexGetMatchValues : FunctionMemberImpl
    {
        [ExcludeFromCodeCoverage]
        public override string Name { get { return "RegexGetMatchValues"; } }
        [ExcludeFromCodeCoverage]
        public override string FunctionDescription { get { return "Retorna os Matches concatenados, com ou sem separador."; } }
        [ExcludeFromCodeCoverage]
        public override string FunctionReturnDescription { get { return "Nome com os replaces realizados."; } }
        [ExcludeFromCodeCoverage]

        public override List<FunctionParameterInfo> FunctionParameterInfo
        {
            get
            {
                return new List<FunctionParameterInfo>() {
                    new FunctionParameterInfo()
                    {
                        Name = "Conteúdo",
                        Description = "Conteúdo para busca dos valoresa regex.",
                        Required = true
                    },
                 new FunctionParameterInfo()
                    {
                        Name = "Regra de Regex",
                        Description = "Filtro a ser aplicado no Regex.",
                        Required = true
                    },
                    new FunctionParameterInfo()
                    {
                        Name = "Separador de retorno",
                        Description = "Separador para os valores em uma string. Do contrário retorna todos concatenado.",
                        Required = true
                    }
                };
            }
        }

        public override object Execute(object[] pars)
        {
            var concatenado = string.Empty;

            // The null-conditional calls keep null parameters as null. Regex.Matches then throws
            // on them, and the catch below turns that into an empty result.
            var original = pars[0]?.ToString();
            var regexRule = pars[1]?.ToString();
            var separador = pars[2]?.ToString();

            try
            {
                // The pattern is parsed here, so an invalid regex throws at this point and is
                // caught.
                var ret = Regex.Matches(original, regexRule);
                List<string> matches = new List<string>();
                // Only the whole match value is collected; capture groups are ignored.
                foreach (Match match in ret)
                    matches.Add(match.Value);

                // For content "a1b22c" and rule "\d+", separator ";" gives "1;22", and an empty or
                // null separator gives "122". No match gives an empty string.
                concatenado = string.IsNullOrEmpty(separador) ? string.Join(string.Empty, matches) : string.Join(separador, matches);

            }
            catch (Exception)
            {
                // concatenado is assigned only after the join succeeds, so this path always
                // returns the empty string.
                return concatenado;
            }

            return concatenado;
        }
    }

}
