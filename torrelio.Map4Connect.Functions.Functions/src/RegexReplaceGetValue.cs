/*
 * Replaces every regex match in a text with a new value and returns the result. Unlike the sibling
 * regex functions, this one has no try block, so a null text, a null rule or an invalid pattern
 * throws to the caller.
 */
using torrelio.Map4Connect.Functions.Interface;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Text.RegularExpressions;

namespace torrelio.Map4Connect.Functions.Functions
{
    /// <summary>
    /// Realiza o Replace das ocorrências encontradas
    /// </summary>
    public class RegexReplaceGetValue : FunctionMemberImpl
    {
        [ExcludeFromCodeCoverage]
        public override string Name { get { return "RegexReplaceGetValue"; } }
        [ExcludeFromCodeCoverage]
        public override string FunctionDescription { get { return "Substitui um texto que corresponde a um regex por um novo texto especificado"; } }
        [ExcludeFromCodeCoverage]
        public override string FunctionReturnDescription { get { return "Retorna o texto com as substituições realizadas"; } }
        [ExcludeFromCodeCoverage]

        public override List<FunctionParameterInfo> FunctionParameterInfo
        {
            get
            {
                return new List<FunctionParameterInfo>() {
                    new FunctionParameterInfo()
                    {
                        Name = "Conteudo buscado",
                        Description = "Conteúdo para busca dos valores regex.",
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
                        Name = "Conteudo novo",
                        Description = "Valor que será substituído nos Matches do Regex",
                        Required = true
                    }
                };
            }
        }

        public override object Execute(object[] pars)
        {
            // The null-conditional calls avoid a throw here, but a null original or regexRule
            // makes Regex.Replace throw below.
            var original = pars[0]?.ToString();
            var regexRule = pars[1]?.ToString();
            var content = pars[2]?.ToString();

            // A null or empty new value deletes the matches. The replacement honours .NET
            // substitutions such as $1. For example, "a1b2" with rule "\d" and "#" gives "a#b#",
            // and with no new value gives "ab".
            var result = Regex.Replace(original, regexRule, string.IsNullOrEmpty(content) ? string.Empty : content);
            return result;
        }
    }
}
