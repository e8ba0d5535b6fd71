/*
 * Formats a numeric string in a retail decimal style. Execute parses the first parameter as a
 * double, returns "0.00" for zero and otherwise returns the result of ToDecimal on the boxed
 * value. Parse errors are not caught.
 */
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;
using System;

namespace lorlaTra.Mapper.Functions
{
    public class DecimalFormaterRetail : FunctionMember
    {
        public override string Name => "DecimalFormaterRetail";

        public override string Category => "SpecificFunctions";

        public override string OwnerName => "ObvoNo - Map4Connect";

        public override void MakeSignature()
        {
            SignatureFunction sign = new SignatureFunction()
            {
                Description = "Função que formata decimal no padrão Oracle Retail",
                ReturnDescription = "Retorna um valor formatado em decimal para Sefaz",
                ReturnType = TypeEnum.STRING
            };

            sign.AddParameter(new RuleParameterFunctionVO()
            {
                Name = "Valor",
                Description = "Parâmetro com o primeiro valor a ser formatado",
                Type = TypeEnum.STRING
            });

            AddNewSignature(sign);
        }

        public override object Execute(object[] pars)
        {
            // Parsing uses the invariant culture, so the point is always the decimal separator;
            // bad input throws.
            double valor = Convert.ToDouble(pars[0].ToString(), System.Globalization.CultureInfo.InvariantCulture);
            // Any input equal to zero, such as "0", "0.000" or "-0", takes this branch and skips
            // ToDecimal.
            if (valor == 0)
                return "0.00";

            // The double is passed as object to ToDecimal, whose result is the text returned for
            // every non-zero value.
            return ((object)valor).ToDecimal();
        }

        public override void Dispose()
        {
        }
    }
}
