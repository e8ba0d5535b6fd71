/*
 * Formats the first argument as a composite format string, using the remaining arguments as its
 * values; {"{0}-{1}", "a", "b"} gives "a-b".
 */
using torrelio.Map4Connect.Functions.Functions;
using torrelio.Map4Connect.Functions.Interface;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;

namespace torrelio.Map4Connect.Functions.Functions
{
    public class StringFormat : FunctionMemberImpl
    {
        [ExcludeFromCodeCoverage]
        public override string Name => "StringFormat";

        [ExcludeFromCodeCoverage]
        public override string FunctionDescription => "Realiza a formatação de uma string.";

        [ExcludeFromCodeCoverage]
        public override string FunctionReturnDescription => "Retorna a string formatada.";

        [ExcludeFromCodeCoverage]
        public override List<FunctionParameterInfo> FunctionParameterInfo => new List<FunctionParameterInfo>
        {
            new FunctionParameterInfo{Name = "Valor original", Description = "Valor original que deseja formatar", Required = true},
            new FunctionParameterInfo{Name = "Valor para formatar", Description = "Valor para realizar a formatação. (Case seja mais de um valor, os valores devem ser separadados por vírgula)", Required = true}
        };

        public override object Execute(params object[] pars)
        {
            var xpath = pars[0].ToString();

            // Drops the format string so pars holds only the values. With a single argument pars
            // becomes empty, and any {0} placeholder then throws FormatException.
            pars = RemoveAtArray(pars, 0);

            xpath = string.Format(xpath, pars);

            return xpath;
        }

        /// <summary>
        /// Returns a copy one element shorter. For length 3 and index 0, the first copy is skipped
        /// and elements 1..2 move to 0..1. An empty source asks for length -1, which throws
        /// OverflowException.
        /// </summary>
        public static T[] RemoveAtArray<T>(T[] source, int index)
        {
            T[] dest = new T[source.Length - 1];

            if (index > 0)
                System.Array.Copy(source, 0, dest, 0, index);

            if (index < source.Length - 1)
                System.Array.Copy(source, index + 1, dest, index, source.Length - index - 1);

            return dest;
        }
    }
}
