/*
 * Replaces every comma with a point in the first parameter's text, without parsing it as a number;
 * it does the reverse of ReplaceDotToComma.
 */
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;
using System;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;

namespace lorlaTra.Mapper.Functions
{
    public class ReplaceVirguleByPoint : FunctionMember
    {
        public override string Name => "ReplaceVirguleByPoint";

        public override string Category => "SpecificFunctions";
        
        public override string OwnerName => "ObvoNo - Map4Connect";

        /// <summary>
        /// Declares one string parameter, Valor, which Execute reads at index 0.
        /// </summary>
        public override void MakeSignature()
        {
            SignatureFunction sign = new SignatureFunction()
            {
                Description = "Função que substitui virgula por ponto",
                ReturnDescription = "Retorna um valor substituido virgula por ponto",
                ReturnType = TypeEnum.STRING
            };

            sign.AddParameter(new RuleParameterFunctionVO()
            {
                Name = "Valor",
                Description = "Parâmetro com o primeiro valor a ser substituido",
                Type = TypeEnum.STRING
            });

            AddNewSignature(sign);
        }

        public override object Execute(object[] pars)
        {
            // Grouping commas change too, so "1,234,56" becomes "1.234.56". A null parameter
            // throws NullReferenceException, which is not caught here.
            string value = pars[0].ToString().Replace(',', '.');

            return value;
        }

        public override void Dispose()
        {
        }
    }
}
