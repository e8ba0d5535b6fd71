/*
 * Reports whether the first argument is null or converts to an empty string, returning a boxed
 * bool.
 */
using torrelio.Map4Connect.Functions.Functions;
using torrelio.Map4Connect.Functions.Interface;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;

namespace torrelio.Map4Connect.Functions.Functions
{
    public class IsNullOrEmpty : FunctionMemberImpl
    {
        [ExcludeFromCodeCoverage]
        public override string Name => "IsNullOrEmpty";

        [ExcludeFromCodeCoverage]
        public override string FunctionDescription => "Verifica se o valor informado é nulo ou vazio.";

        [ExcludeFromCodeCoverage]
        public override string FunctionReturnDescription => "Retorna true ou false.";

        [ExcludeFromCodeCoverage]
        public override List<FunctionParameterInfo> FunctionParameterInfo => new List<FunctionParameterInfo>
        {
            new FunctionParameterInfo{Name = "Valor", Description = "Valor a ser validado", Required = true},
        };

        public override object Execute(params object[] pars)
        {
            // The ?. operator turns a null argument into a null string instead of throwing. Only
            // pars[0] is read, so an empty argument array throws IndexOutOfRangeException.
            var content = pars[0]?.ToString();

            // Only null and "" count: " " gives false, and so does 0, which becomes "0".
            if (string.IsNullOrEmpty(content))
                return true;
            else
                return false;
        }
    }
}
