/*
 * Joins the text forms of two arguments into one string, with no separator and no trimming. Each
 * argument is turned into text by its own ToString, so numbers are joined as digits rather than
 * added.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using torrelio.Map4Connect.Functions.Interface;

namespace torrelio.Map4Connect.Functions.Functions
{
    public class ConcatString : FunctionMemberImpl
    {
        [ExcludeFromCodeCoverage]
        public override string Name => "ConcatString";

        [ExcludeFromCodeCoverage]
        public override string FunctionDescription => "Concatena dois valores";

        [ExcludeFromCodeCoverage]
        public override string FunctionReturnDescription => "Retorna um valor concatenado";

        /// <summary>
        /// The list is rebuilt on every read of the property. Its order matches the positions
        /// Execute reads: first value, then second.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public override List<FunctionParameterInfo> FunctionParameterInfo => new List<FunctionParameterInfo>
                                                                                 {
                                                                                     new FunctionParameterInfo
                                                                                         {
                                                                                             Name = "Valor 1",
                                                                                             Description = "Primeiro valor a ser concatenado",
                                                                                             Required = true
                                                                                         },
                                                                                     new FunctionParameterInfo
                                                                                         {
                                                                                             Name = "Valor 2",
                                                                                             Description = "Segundo valor a ser concatenado",
                                                                                             Required = true
                                                                                         }
                                                                                 };

        public override object Execute(object[] pars)
        {
            // Both positions must be present and non-null, because a short array or a null
            // argument throws here and nothing catches it. Example: 1 and 2 give "12", while "ab"
            // and "" give "ab".
            var valor1 = pars[0].ToString();
            var valor2 = pars[1].ToString();

            // The order of the arguments is kept, so swapping them swaps the halves of the result.
            var concatString = valor1 + valor2;

            return concatString;
        }
    }
}
