using System;
using System.Globalization;

namespace torrelio.MicroFlow.Transformation.OracleRetail
{
    /// <summary>
    /// Value formats of the NF-e built from the Oracle Retail invoice: decimals, date/times and
    /// the access key check digit (the same rules as the mapper functions DecimalFormaterDelimiter
    /// and CalculateVerifierDigit).
    /// </summary>
    public class RetailUtilities
    {
        public static RetailUtilities Instance { get; } = new RetailUtilities();

        private static readonly int[] Weights = { 4, 3, 2, 9, 8, 7, 6, 5, 4, 3, 2, 9, 8, 7, 6, 5, 4, 3, 2, 9, 8, 7, 6, 5, 4, 3, 2, 9, 8, 7, 6, 5, 4, 3, 2, 9, 8, 7, 6, 5, 4, 3, 2 };

        /// <summary>
        /// pars: value, number of decimal places, mode ("1": '.' or ',' in, '.' out; else ',' out).
        /// The fraction is cut or padded to the number of places; null for an empty value.
        /// </summary>
        public object FormaterDecimal(object[] pars)
        {
            var value = Convert.ToString(pars[0]);
            if (string.IsNullOrEmpty(value))
                return null;
            if (value.StartsWith(".") || value.StartsWith(","))
                value = "0" + value;

            var places = Convert.ToInt32(pars[1]);
            var separator = pars[2].ToString() == "1" ? "," : ".";
            var outSeparator = pars[2].ToString() == "1" ? "." : ",";
            var parts = value.Replace(outSeparator, separator).Split(new[] { separator }, StringSplitOptions.None);
            var fraction = parts.Length > 1 ? parts[parts.Length - 1] : "0";
            fraction = fraction.Length > places ? fraction.Substring(0, places) : fraction.PadRight(places, '0');
            return string.Join("", parts, 0, Math.Max(1, parts.Length - 1)) + outSeparator + fraction;
        }

        /// <summary>
        /// Date/time in the NF-e form yyyy-MM-ddTHH:mm:ss with the UTC offset (the local one when
        /// the text has none).
        /// </summary>
        public string ConvertDateTime(string value)
        {
            return DateTimeOffset.Parse(value, CultureInfo.InvariantCulture).ToString("yyyy-MM-ddTHH:mm:sszzz", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Modulo-11 check digit of the 43 digits of the access key.
        /// </summary>
        public string CheckVerifierDigit(string accessKey)
        {
            var sum = 0;
            for (var i = 0; i < accessKey.Length; i++)
                sum += (accessKey[i] - '0') * Weights[i];
            var remainder = sum % 11;
            return (remainder > 1 ? 11 - remainder : 0).ToString();
        }
    }
}
