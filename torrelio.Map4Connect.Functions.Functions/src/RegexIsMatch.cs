/*
 * Reports whether a regex finds a match anywhere in a text. A null parameter or an invalid pattern
 * makes the function return false rather than throw.
 */
using torrelio.Map4Connect.Functions.Interface;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Text.RegularExpressions;

namespace torrelio.Map4Connect.Functions.Functions
{
    /// <summary>
    /// Retorna a validação do regex
    /// </summary>
    public class RegexIsMatch : FunctionMemberImpl
    {
        [ExcludeFromCodeCoverage]
        public override string Name { get { return "RegexIsMatch"; } }
        [ExcludeFromCodeCoverage]
        public override string FunctionDescription { get { return "Valida se o conteúdo é válido conforme o regex informado"; } }
        [ExcludeFromCodeCoverage]
        public override string FunctionReturnDescription { get { return "Retorna True ou False para indicar se o conteúdo está válido conforme o regex informado"; } }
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
                    }
                };
            }
        }

        public override object Execute(object[] pars)
        {
            bool valid = false;

            // Null parameters stay null here. Regex.IsMatch rejects them with an exception, which
            // the catch turns into false.
            var original = pars[0]?.ToString();
            var regexRule = pars[1]?.ToString();

            try
            {
                // The match is not anchored: "abc123" with rule "\d" is true. A rule needs ^ and $
                // to test the whole content.
                valid = Regex.IsMatch(original, regexRule);
            }
            catch (Exception)
            {
                // An invalid rule and a real non-match both give false, so callers cannot tell
                // them apart.
                return valid;
            }

            return valid;
        }
    }
}
