// Stands in for Z.ExtensionMethods (not served for net48): the global-namespace extension methods 031 and 052 call.
using System;
using System.Collections.Generic;
using System.Linq;

public static class ExtensionMethods
{
    public static string StringJoin<T>(this IEnumerable<T> values, string separator)
    {
        return string.Join(separator, values);
    }

    public static bool ContainsAny<T>(this IEnumerable<T> values, params T[] items)
    {
        return items.Any(values.Contains);
    }

    public static decimal ToDecimal(this object value)
    {
        return Convert.ToDecimal(value);
    }

    public static bool ToBoolean(this object value)
    {
        return Convert.ToBoolean(value);
    }

    public static string[] Split(this string value, string separator, StringSplitOptions options)
    {
        return value.Split(new[] { separator }, options);
    }
}
