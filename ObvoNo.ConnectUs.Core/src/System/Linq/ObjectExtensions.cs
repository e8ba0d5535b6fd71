/*
 * IsNumeric is true only for a boxed integer type, float, double or decimal; it checks types
 * without parsing, so "5", a char, a bool and null all give false.
 */
namespace System.Linq
{
    public static class ObjectExtensions
    {
        public static bool IsNumeric(this object value)
        {
            if (value is byte)
                return true;
            if (value is sbyte)
                return true;
            if (value is short)
                return true;
            if (value is ushort)
                return true;
            if (value is int)
                return true;
            if (value is uint)
                return true;
            if (value is long)
                return true;
            if (value is ulong)
                return true;
            if (value is float)
                return true;
            if (value is double)
                return true;
            return (value is decimal);
        }
    }
}
