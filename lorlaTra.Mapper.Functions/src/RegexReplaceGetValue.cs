/*
 * Exposes a mapper function that runs a regular-expression replace over a text value and returns
 * the rewritten string. MakeSignature registers one signature with three string parameters:
 * content, pattern and replacement. Execute reads its arguments by those same positions, so the
 * parameter order in the signature and the indexes into pars must stay in step.
 */
using System;
using System.Text.RegularExpressions;
using ObvoNo.Map4Connect.Interface.ValueObject;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;

namespace lorlaTra.Mapper.Functions
{
    public class RegexReplaceGetValue : FunctionMember
    {
        public override string Name
        {
            get
            {
                return "RegexReplaceGetValue";
            }
        }

        public override string Category
        {
            get
            {
                return "SpecificFunctions";
            }
        }

        public override string OwnerName
        {
            get
            {
                return "ObvoNo - Map4Connect";
            }
        }

        public override void MakeSignature()
        {
            // The signature says it returns a string, and Execute always returns the string
            // produced by Regex.Replace.
            SignatureFunction _sig = new SignatureFunction()
            {
                Description = "Função para retornar os Matches concatenados, com ou sem separador.",
                ReturnDescription = "Retorna o nome com os replaces realizados.",
                ReturnType = ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child.TypeEnum.String
            };

            // Registration order sets the positions: content is pars[0], pattern is pars[1] and
            // replacement is pars[2].
            _sig.AddParameter(new RuleParameterFunctionVO()
            {
                Name = "Conteúdo",
                Description = "Parâmetro com o conteúdo para busca dos valoresa regex.",
                Type = ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child.TypeEnum.String
            });

            _sig.AddParameter(new RuleParameterFunctionVO()
            {
                Name = "Regra de Regex",
                Description = "Parâmetro com o filtro a ser aplicado no Regex.",
                Type = ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child.TypeEnum.String
            });

            _sig.AddParameter(new RuleParameterFunctionVO()
            {
                Name = "Valor de Replace",
                Description = "Valor que será feito no valor match do regex.",
                Type = ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child.TypeEnum.String
            });


            this.AddNewSignature(_sig);
        }

        public override object Execute(object[] pars)
        {
            // A null argument stays null instead of throwing here, but Regex.Replace throws
            // ArgumentNullException when the content or the pattern is null.
            string _content = pars[0]?.ToString();
            string _regexRule = pars[1]?.ToString();
            // A null or empty replacement becomes string.Empty, so every match is deleted; for
            // example content "a1b22", pattern "\d+" and an empty replacement give "ab". A
            // non-empty replacement can use group references such as $1.
            string _replaceValue = pars[2]?.ToString();

            //Replace + Regex
            return Regex.Replace(_content, _regexRule, (string.IsNullOrEmpty(_replaceValue) ? string.Empty : _replaceValue));
        }

        public override void Dispose()
        {
        }


    }
}
