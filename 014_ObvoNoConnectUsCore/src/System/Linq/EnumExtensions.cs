using System.ComponentModel;
using System.Reflection;

namespace System.Linq
{
    // ReSharper disable once InconsistentNaming
    public static class EnumExtensions
    {
        public static string Description<T>(this T value) where T : struct
        {
            Type type = typeof(T);
            string valueStr = value.ToString();

            var attribute = (DescriptionAttribute)Attribute.GetCustomAttribute(type.GetField(valueStr),
                typeof(DescriptionAttribute));

            return attribute == null
                ? valueStr
                : attribute.Description;
        }
    }
}
