/*
 * Returns the Description attribute text of a FormatType or SendReturnType value, or an empty
 * string when the member has none. Both methods use the same reflection lookup on the enum field
 * named by the value.
 */
using System.ComponentModel;

namespace torrelio.ReInf.Settings.Utility
{
    public static class EnumExtensions
    {
        public static string GetText(this FormatType value)
        {
            var fieldInfo = value.GetType().GetField(value.ToString());
            var descriptions = (DescriptionAttribute[])fieldInfo.GetCustomAttributes(typeof(DescriptionAttribute), false);
            return descriptions.Length > 0 ? descriptions[0].Description : string.Empty;
        }

        public static string GetText(this SendReturnType val)
        {
            var fieldInfo = val.GetType().GetField(val.ToString());
            var descriptions = (DescriptionAttribute[])fieldInfo.GetCustomAttributes(typeof(DescriptionAttribute), false);
            return descriptions.Length > 0 ? descriptions[0].Description : string.Empty;
        }
    }
}
