/*
 * Subtracts the second argument from the first as doubles and returns the difference as a string.
 */
using torrelio.Map4Connect.Functions.Functions;
using torrelio.Map4Connect.Functions.Interface;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;

namespace torrelio.Map4Connect.Functions.Functions
{
    public class SubtractDecimalValues : FunctionMemberImpl
    {
        [ExcludeFromCodeCoverage]
        public override string Name => "SubtractDecimalValues";

        [ExcludeFromCodeCoverage]
        public override string FunctionDescription => "Subtrai dois valores decimais";

        [ExcludeFromCodeCoverage]
        public override string FunctionReturnDescription => "Retorna um valor em decimal";

        [ExcludeFromCodeCoverage]
        public override List<FunctionParameterInfo> FunctionParameterInfo => new List<FunctionParameterInfo>
        {           
            new FunctionParameterInfo{Name = "Valor1", Description = "Primeiro valor do calculo", Required = true},
            new FunctionParameterInfo{Name = "Valor2", Description = "Segundo valor do calculo", Required = true}
        };

        public override object Execute(params object[] pars)
        {
            var value1 = System.Convert.ToDouble(pars[0]);
            var value2 = System.Convert.ToDouble(pars[1]);

            if (value1 == 0)
                return (value1 - value2).ToString();

            // ToString also uses the current culture: 7.5 minus 2.25 gives "5.25", or "5,25" under
            // a comma-decimal culture.
            return (value1 - value2).ToString();
        }

    }
}
