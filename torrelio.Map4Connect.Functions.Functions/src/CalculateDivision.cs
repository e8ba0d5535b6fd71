/*
 * Divides the first argument by the second in double arithmetic and returns the quotient as a
 * decimal. Both arguments are required and read by position.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using torrelio.Map4Connect.Functions.Interface;

namespace torrelio.Map4Connect.Functions.Functions
{
    public class CalculateDivision : FunctionMemberImpl
    {
        [ExcludeFromCodeCoverage]
        public override string Name
        {
            get { return "CalculateDivision"; }
        }

        [ExcludeFromCodeCoverage]
        public override string FunctionDescription
        {
            get { return "Realiza a divisão de dois números"; }
        }

        [ExcludeFromCodeCoverage]
        public override string FunctionReturnDescription
        {
            get { return "Retorna o calculo da divisão realizada"; }
        }

        [ExcludeFromCodeCoverage]
        public override List<FunctionParameterInfo> FunctionParameterInfo
        {
            get {
                return new List<FunctionParameterInfo>
                    {
                        new FunctionParameterInfo{ Name = "Dividendo", Description = "Valor do dividendo", Required = true },
                        new FunctionParameterInfo{ Name = "Divisor", Description = "Valor do divisor", Required = true },
                    };  
            }
        }

        public override object Execute(object[] pars)
        {
            double dividend =  Convert.ToDouble(pars[0]);
            double divisor = Convert.ToDouble(pars[1]);

            // A zero divisor does not throw here: 5/0 gives Infinity and 0/0 gives NaN.
            var calc = dividend/divisor;

            // Convert.ToDecimal keeps at most 15 significant digits, so 1/3 becomes
            // 0.333333333333333. It throws OverflowException for Infinity or NaN.
            return Convert.ToDecimal(calc);
        }
    }
}
