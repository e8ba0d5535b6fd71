/*
 * Reformats a date-time string into a format given by the caller, reading the input with pt-BR
 * culture rules. Execute first looks for an offset sign after the time, then removes a
 * comma-separated fraction of seconds through RemoveMilliseconds. It then either reformats the
 * date while copying the original offset text through ConvertKeepingTimeZone, or reformats the
 * whole value. Any failure is swallowed and the input is returned, possibly already stripped of
 * its fraction.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using torrelio.Map4Connect.Functions.Interface;

namespace torrelio.Map4Connect.Functions.Functions
{
    public class ConvertToDateFormat2 : FunctionMemberImpl
    {
        [ExcludeFromCodeCoverage]
        public override string Name => "ConvertToDateFormat2";

        [ExcludeFromCodeCoverage]
        public override string FunctionDescription => "Formata datas conforme formato solicitado";

        [ExcludeFromCodeCoverage]
        public override string FunctionReturnDescription => "Retorna uma data formatada";

        [ExcludeFromCodeCoverage]
        public override List<FunctionParameterInfo> FunctionParameterInfo => new List<FunctionParameterInfo>
                                                                                 {
                                                                                     new FunctionParameterInfo
                                                                                         {
                                                                                             Name = "Data",
                                                                                             Description = "Data a ser formatada",
                                                                                             Required = true
                                                                                         },
                                                                                     new FunctionParameterInfo
                                                                                         {
                                                                                             Name = "Formato",
                                                                                             Description = "Formato de data desejado, exemplo: dd/MM/yyyy HH:mm:ss",
                                                                                             Required = true
                                                                                         },
                                                                                 };

        public override object Execute(object[] pars)
        {
            // This is declared outside the try, so on failure this possibly shortened text is what
            // Execute returns.
            var result = pars[0].ToString();
            
            try
            {
                var timeZoneDelimiter = string.Empty;
                // The sign is looked for only from the first ":" on, so the dashes of a date like
                // 2020-01-01 are not taken for the time-zone delimiter.
                var timePart = result.IndexOf(':') < 0 ? string.Empty : result.Substring(result.IndexOf(':'));
                if (timePart.Contains("-"))
                    timeZoneDelimiter = "-";
                else if (timePart.Contains("+"))
                    timeZoneDelimiter = "+";

                // A comma marks a fraction of seconds, as in "10:00:00,123-03:00".
                if (result.Contains(","))
                    result = RemoveMilliseconds(result, timeZoneDelimiter);

                // The original offset text is kept only when the format asks for "zzz" and a sign
                // was found. Otherwise any offset is handed to Convert.ToDateTime, which converts
                // the time to local time.
                if (pars[1].ToString().Contains("zzz") && !string.IsNullOrEmpty(timeZoneDelimiter))
                    result = ConvertKeepingTimeZone(result, pars[1].ToString(), timeZoneDelimiter);
                else
                    result = Convert.ToDateTime(result, CultureInfo.GetCultureInfo("pt-BR")).ToString(pars[1].ToString());
            }
            catch (Exception)
            {
            }

            return result;
        }

        private string ConvertKeepingTimeZone(string result, string dateFormat, string timeZoneDelimiter)
        {
            dateFormat = dateFormat.Replace("zzz", string.Empty);
            // The string is split at the last delimiter. For example, "10:00-03:00" becomes the
            // date part plus "-03:00".
            var delimiterIndex = result.LastIndexOf(timeZoneDelimiter, StringComparison.Ordinal);
            // The sign itself is left out of the second part and put back between the two pieces
            // in the return below.
            var resultArray = new[] { result.Substring(0, delimiterIndex), result.Substring(delimiterIndex + 1) };
            // Example: "2020-01-01T10:00:00-03:00" with "dd/MM/yyyy HH:mm:ss zzz" yields
            // "01/01/2020 10:00:00-03:00". Trim removes the space left where "zzz" was, so the
            // offset follows the time directly.
            return result = Convert.ToDateTime(resultArray[0], CultureInfo.GetCultureInfo("pt-BR")).ToString(dateFormat).Trim() + timeZoneDelimiter + resultArray[1];
        }

        private string RemoveMilliseconds(string result, string timeZoneDelimiter)
        {
            // Everything after the first comma is the fraction, followed by the offset when a sign
            // was found.
            var split = result.Split(',');

            if (split.Length > 1 && !string.IsNullOrEmpty(timeZoneDelimiter))
            {
                // Only the digits before the offset sign are removed, so
                // "2020-01-01T10:00:00,123-03:00" becomes "2020-01-01T10:00:00-03:00".
                var split2 = split[1].Split(Convert.ToChar(timeZoneDelimiter));
                var millisecondsToRemove = "," + split2[0];
                result = result.Replace(millisecondsToRemove, string.Empty);

                return result;
            }

            // With no offset sign, all text after the first comma is dropped, so "10/01/2020
            // 10:00:00,500" becomes "10/01/2020 10:00:00".
            return split[0];
        }
    }
}
