/*
 * Shifts a date by a signed whole number of one chosen time unit and returns it as text in a
 * format the caller supplies. Execute reads four positional arguments in a fixed order: date, unit
 * name, amount and format. It converts each one, applies the matching DateTime add method and
 * formats the result. FunctionParameterInfo describes the same four arguments in the same order.
 * No state is kept between calls.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using torrelio.Map4Connect.Functions.Interface;

namespace torrelio.Map4Connect.Functions.Functions
{
    /// <summary>
    /// Shifts a date by a signed amount of one unit, then formats it.
    /// </summary>
    public class DateTimeAdd : FunctionMemberImpl
    {
        [ExcludeFromCodeCoverage]
        public override string Name => "DateTimeAdd";

        [ExcludeFromCodeCoverage]
        public override string FunctionDescription => "Soma ou subtrai anos, meses, dias, horas, minutos ou segundos na data informada";

        [ExcludeFromCodeCoverage]
        public override string FunctionReturnDescription => "Retorna a data alterada no formato selecionado";

        /// <summary>
        /// A new list is built on every read, so changes a caller makes to it are not kept. The
        /// entry order matches the indexes Execute reads: Data is pars[0], Campo is pars[1], Valor
        /// is pars[2] and Formato is pars[3].
        /// </summary>
        [ExcludeFromCodeCoverage]
        public override List<FunctionParameterInfo> FunctionParameterInfo => new List<FunctionParameterInfo>
                                                                                 {
                                                                                     new FunctionParameterInfo
                                                                                         {
                                                                                             Name = "Data",
                                                                                             Description = "Data que será manipulada",
                                                                                             Required = true
                                                                                         },
                                                                                     new FunctionParameterInfo
                                                                                         {
                                                                                             Name = "Campo",
                                                                                             Description =
                                                                                                 "Campo que será alterado (year, month, day, hour, minute, second, millisecond",
                                                                                             Required = true
                                                                                         },
                                                                                     new FunctionParameterInfo
                                                                                         {
                                                                                             Name = "Valor",
                                                                                             Description =
                                                                                                 "Valor que será incrementado, ou decrementado (pode ser número negativo)",
                                                                                             Required = true
                                                                                         },
                                                                                     new FunctionParameterInfo
                                                                                         {
                                                                                             Name = "Formato",
                                                                                             Description =
                                                                                                 "Formato para a data que será retornada",
                                                                                             Required = true
                                                                                         }
                                                                                 };

        /// <summary>
        /// Needs at least four arguments, or indexing throws IndexOutOfRangeException. If the
        /// amount arrives as a double, Convert.ToInt32 rounds it to the nearest even integer, so
        /// 2.5 becomes 2 and 3.5 becomes 4. A string such as "2.5" throws FormatException instead.
        /// </summary>
        public override object Execute(object[] pars)
        {
            // The date is parsed with the current thread culture, unlike ConvertToDateFormat2,
            // which uses pt-BR.
            var date = Convert.ToDateTime(pars[0]);
            var part = Convert.ToString(pars[1]);
            // The amount must be a whole number, and a negative value subtracts.
            var value = Convert.ToInt32(pars[2]);
            // Calling ToString directly means a null format argument throws NullReferenceException
            // here, before any shifting. The text is then used as a .NET standard or custom format
            // string with the current culture, so "dd/MM/yyyy" gives day, month and year.
            var format = pars[3].ToString();

            // Unit names are case-sensitive. An unrecognised unit leaves the date unchanged, so
            // the result is only reformatted.
            switch (part)
            {
                case "year":
                    // Adding years to Feb 29 clamps when the target year has no Feb 29, so one
                    // year later gives Feb 28.
                    date = date.AddYears(value);
                    break;

                case "month":
                    // AddMonths clamps to the end of the month, so Jan 31 plus one month gives Feb
                    // 28 or 29.
                    date = date.AddMonths(value);
                    break;

                case "day":
                    // Only whole days are added because value is an int, and the time of day is
                    // kept: 10:30 minus 1 day is 10:30 on the previous day.
                    date = date.AddDays(value);
                    break;

                case "hour":
                    // Hours carry across midnight: 23:00 plus 2 hours gives 01:00 on the next day.
                    date = date.AddHours(value);
                    break;

                case "minute":
                    date = date.AddMinutes(value);
                    break;

                case "second":
                    date = date.AddSeconds(value);
                    break;

                case "millisecond":
                    // A millisecond shift shows in the output only if the format includes
                    // fractional-second specifiers such as "fff". Otherwise the returned text may
                    // look unchanged.
                    date = date.AddMilliseconds(value);
                    break;
            }

            // A result outside DateTime's range throws ArgumentOutOfRangeException when the date
            // is shifted.
            return date.ToString(format);
        }
    }
}
