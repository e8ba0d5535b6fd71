/*
 * Formats the current local date and time with a .NET format string given by the caller.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using torrelio.Map4Connect.Functions.Interface;

namespace torrelio.Map4Connect.Functions.Functions
{
    public class DateTimeNow : FunctionMemberImpl
    {
        [ExcludeFromCodeCoverage]
        public override string Name => "DateTimeNow";

        [ExcludeFromCodeCoverage]
        public override string FunctionDescription => "Cria a data atual conforme formato passado por parâmetro";

        [ExcludeFromCodeCoverage]
        public override string FunctionReturnDescription => "Retorna a data atual formatada";

        [ExcludeFromCodeCoverage]
        public override List<FunctionParameterInfo> FunctionParameterInfo => new List<FunctionParameterInfo>
                                                                                 {
                                                                                     new FunctionParameterInfo
                                                                                         {
                                                                                             Name = "Formato",
                                                                                             Description = "Formato da data",
                                                                                             Required = true
                                                                                         }
                                                                                 };

        public override object Execute(object[] pars)
        {
            var data = string.Empty;
            var format = pars[0].ToString();

            try
            {
                // DateTime.Now is the machine's local time, not UTC. Example: the format
                // "yyyyMMdd" gives eight digits for today's date. In a custom pattern such as
                // "dd/MM/yyyy", the "/" is replaced by the current culture's date separator.
                data = DateTime.Now.ToString(format);
            }
            catch (Exception)
            {
            }

            // An invalid format string throws a FormatException inside the try and leaves the
            // empty string, so errors show up as an empty result. A null argument still throws
            // above, outside the try.
            return data;
        }
    }
}
