/*
 * Parses the first argument's text as a double and returns the boxed number, not a string.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using torrelio.Map4Connect.Functions.Interface;

namespace torrelio.Map4Connect.Functions.Functions
{
    public class ConvertToDouble : FunctionMemberImpl
    {
        [ExcludeFromCodeCoverage]
        public override string Name => "ConvertToDouble";

        [ExcludeFromCodeCoverage]
        public override string FunctionDescription => "Converte um valor string para double";

        [ExcludeFromCodeCoverage]
        public override string FunctionReturnDescription => "Retorna um valor double a partir de um string";

        [ExcludeFromCodeCoverage]
        public override List<FunctionParameterInfo> FunctionParameterInfo => new List<FunctionParameterInfo>
                                                                                 {
                                                                                     new FunctionParameterInfo
                                                                                         {
                                                                                             Name = "Valor string",
                                                                                             Description = "Valor que será convertido para double",
                                                                                             Required = true
                                                                                         }
                                                                                 };

        public override object Execute(object[] pars)
        {
            var value = pars[0].ToString();
            // Double.Parse uses the current thread culture, so the accepted decimal separator
            // depends on where the program runs. Under pt-BR the dot is a group separator, and
            // "1.5" parses as 15. Text that is not a number throws a FormatException, and nothing
            // here catches it.
            var number = Double.Parse(value);
            return number;
        }
    }
}
