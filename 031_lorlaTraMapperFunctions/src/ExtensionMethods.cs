using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The few Z.ExtensionMethods calls the mapper functions make (that package is not served here):
/// same names and global namespace, each doing what its name says.
/// </summary>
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
