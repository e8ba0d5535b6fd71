/*
 * Reformats a date-time text into a pattern the caller gives, keeping a trailing offset such as
 * "-03:00" when the pattern asks for one. Execute detects the offset sign, strips a comma fraction
 * of seconds with RemoveMilliseconds, then either formats the text before the offset and
 * re-attaches the offset with ConvertKeepingTimeZone, or formats the whole text. Any exception
 * leaves the input text as the result, possibly already stripped of its fraction.
 */
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;
using System;
using System.Globalization;

namespace lorlaTra.Mapper.Functions
{
    public class ConvertToDateFormat2 : FunctionMember
    {
        public override string Name
        {
            get
            {
                return "ConvertToDateFormat2";
            }
        }
        public override string Category
        {
            get
            {
                return "SpecificFunctions";
            }
        }
        public override string OwnerName
        {
            get
            {
                return "ObvoNo - Map4Connect";
            }
        }
        public override void MakeSignature()
        {
            SignatureFunction convertToDateFormat2 = new SignatureFunction
            {
                Description = "Função para formatação de datas conforme formato enviado",
                ReturnDescription = "Retorna uma data formatada",
                ReturnType = TypeEnum.STRING
            };
            
            convertToDateFormat2.AddParameter(new RuleParameterFunctionVO
            {
                Name = "Data",
                Description = "Parâmetro com a data a ser formatada",
                Type = TypeEnum.DATE
            });

            convertToDateFormat2.AddParameter(new RuleParameterFunctionVO
            {
                Name = "Formato",
                Description = "Parâmetro com o formato da data desejada",
                Type = TypeEnum.STRING
            });

            AddNewSignature(convertToDateFormat2);
        }
        public override object Execute(object[] pars)
        {
            string result = pars[0].ToString();
            try
            {
                // The sign is looked for only from the first ":" on, so the dashes of a date such
                // as "2020-01-02" are not taken for a "-" delimiter.
                string timeZoneDelimiter = string.Empty;
                string timePart = result.IndexOf(':') < 0 ? string.Empty : result.Substring(result.IndexOf(':'));
                if (timePart.Contains("-"))
                    timeZoneDelimiter = "-";
                else if (timePart.Contains("+"))
                    timeZoneDelimiter = "+";

                // Runs before parsing so the parser never sees the fraction.
                if (result.Contains(","))
                 result =  RemoveMilliseconds(result, timeZoneDelimiter);

                // The offset path is taken only when the pattern contains "zzz" and an offset sign
                // was found; otherwise the whole text is parsed with pt-BR rules and formatted
                // with the pattern as given.
                if (pars[1].ToString().Contains("zzz") && !string.IsNullOrEmpty(timeZoneDelimiter))
                {
                    result = ConvertKeepingTimeZone(result, pars[1].ToString(), timeZoneDelimiter);
                }
                else
                    result = Convert.ToDateTime(result, CultureInfo.GetCultureInfo("pt-BR")).ToString(pars[1].ToString());
            }
            catch (Exception)
            {
            }
            // Exceptions from the steps above are swallowed, so text that cannot be parsed comes
            // back unformatted.
            return result;
        }

        private string ConvertKeepingTimeZone(string result, string dateFormat, string timeZoneDelimiter)
        {
            // The "zzz" token is removed because the offset is copied from the input text instead
            // of being produced by the formatter.
            dateFormat = dateFormat.Replace("zzz", string.Empty);

            // Splitting at the last delimiter keeps the dashes of a date in the first piece:
            // "2020-01-02T10:00:00-03:00" splits into "2020-01-02T10:00:00" and "03:00".
            var date = new[] { result.Substring(0, result.LastIndexOf(timeZoneDelimiter)), result.Substring(result.LastIndexOf(timeZoneDelimiter) + 1) };
            
            // Only the pieces before and after the last delimiter are used. For "10:00:00-03:00"
            // this gives the formatted time plus "-03:00".
            return result = Convert.ToDateTime(date[0], CultureInfo.GetCultureInfo("pt-BR")).ToString(dateFormat).Trim() + timeZoneDelimiter + date[1];
        }

        private string RemoveMilliseconds(string result, string timeZoneDelimiter)
        {
            // Execute calls this only when the text contains a comma, so the split gives at least
            // two pieces.
            var date = result.Split(',');

            if (date.Length > 1 && !string.IsNullOrEmpty(timeZoneDelimiter))
            {
                // The fraction is the text between the comma and the sign: in "10:00:00,123-03:00"
                // the piece "123-03:00" yields "123", and removing ",123" gives "10:00:00-03:00".
                var timeZone = date[1].Split(Convert.ToChar(timeZoneDelimiter));
                string oldSubstring = "," + timeZone[0];
                result = result.Replace(oldSubstring, string.Empty);
                return result;
            }
            else
            {
                // With no offset, everything from the first comma on is dropped, so "10:00:00,500"
                // becomes "10:00:00".
                return date[0];
            }
        }

        public override void Dispose()
        {
        }
    }
}
