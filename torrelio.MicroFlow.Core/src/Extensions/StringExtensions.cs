using System;
using System.Globalization;

namespace torrelio.MicroFlow.Extensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// Le o texto como data/hora e o devolve no formato pedido (ex.: "yyyy-MM-dd").
        /// </summary>
        public static string ToStrDateTimeFormat(this string value, string format)
        {
            return DateTime.Parse(value, CultureInfo.InvariantCulture).ToString(format, CultureInfo.InvariantCulture);
        }
    }
}
