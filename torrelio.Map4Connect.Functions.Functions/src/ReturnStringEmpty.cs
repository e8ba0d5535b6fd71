/*
 * Function that takes no declared parameters and always returns string.Empty, ignoring any
 * arguments passed.
 */
using torrelio.Map4Connect.Functions.Functions;
using torrelio.Map4Connect.Functions.Interface;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;

namespace torrelio.Map4Connect.Functions.Functions
{
    public class ReturnStringEmpty : FunctionMemberImpl
    {
        [ExcludeFromCodeCoverage]
        public override string Name => "ReturnStringEmpty";

        [ExcludeFromCodeCoverage]
        public override string FunctionDescription => "Retorna string vazia";

        [ExcludeFromCodeCoverage]
        public override string FunctionReturnDescription => "Retorna string vazia";

        /// <summary>
        /// Empty list, so the function declares no parameters.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public override List<FunctionParameterInfo> FunctionParameterInfo => new List<FunctionParameterInfo>()
        {
        };

        /// <summary>
        /// pars is never read, so null or any number of arguments is accepted.
        /// </summary>
        public override object Execute(params object[] pars) => string.Empty;
    }
}
