/*
 * Returns the Description attribute text of an enum member, falling back to ToString when no field
 * matches, as with combined flags, or when the field has no attribute.
 */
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

            FieldInfo field = type.GetField(valueStr);
            var attribute = field == null ? null : (DescriptionAttribute)Attribute.GetCustomAttribute(field,
                typeof(DescriptionAttribute));

            return attribute == null
                ? valueStr
                : attribute.Description;
        }
    }
}
