/*
 * Function named "True" that takes no parameters and returns the boolean true, boxed as an object,
 * ignoring any arguments.
 */
using torrelio.Map4Connect.Functions.Functions;
using torrelio.Map4Connect.Functions.Interface;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;

namespace torrelio.Map4Connect.Functions.Functions
{
    public class TrueImpl : FunctionMemberImpl
    {
        [ExcludeFromCodeCoverage]
        public override string Name => "True";

        [ExcludeFromCodeCoverage]
        public override string FunctionDescription => "Devolve verdadeiro";

        [ExcludeFromCodeCoverage]
        public override string FunctionReturnDescription => "Retorna um boolean";

        [ExcludeFromCodeCoverage]
        public override List<FunctionParameterInfo> FunctionParameterInfo => new List<FunctionParameterInfo>
        {           
        };

        /// <summary>
        /// pars is not read, so the call never fails because of its arguments.
        /// </summary>
        public override object Execute(params object[] pars) => true;
    }
}
