/*
 * Returns the current local time as a string, in the format given as the single argument.
 */
using torrelio.Map4Connect.Functions.Functions;
using torrelio.Map4Connect.Functions.Interface;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System;

namespace torrelio.Map4Connect.Functions.Functions
{
    public class DatetimeNowFormat : FunctionMemberImpl
    {
        [ExcludeFromCodeCoverage]
        public override string Name => "DatetimeNowFormat";

        [ExcludeFromCodeCoverage]
        public override string FunctionDescription => "Cria a data atual conforme formato passado por parâmetro";

        [ExcludeFromCodeCoverage]
        public override string FunctionReturnDescription => "Retorna a data atual formatada";

        [ExcludeFromCodeCoverage]
        public override List<FunctionParameterInfo> FunctionParameterInfo => new List<FunctionParameterInfo>
        {
            new FunctionParameterInfo{Name = "Formato", Description = "Formato da data", Required = true},
        };

        public override object Execute(params object[] pars)
        {
            // A null argument throws NullReferenceException here, before any formatting.
            var format = pars[0].ToString();

            // DateTime.Now is local machine time, and the current culture supplies names and
            // separators; "yyyy-MM-dd" gives the date with dashes, while an invalid single-letter
            // specifier throws FormatException.
            return DateTime.Now.ToString(format);
        }
    }
}
