// Stands in for Z.ExtensionMethods (Z.Core.Extensions): Enum.ToInt64() and DistinctBy, as 030 calls them.
using System;
using System.Collections.Generic;

namespace Z.Core.Extensions
{
    public static class Extensions
    {
        public static long ToInt64(this Enum value)
        {
            return Convert.ToInt64(value);
        }

        public static IEnumerable<T> DistinctBy<T, TKey>(this IEnumerable<T> source, Func<T, TKey> key)
        {
            var seen = new HashSet<TKey>();
            foreach (var item in source)
                if (seen.Add(key(item)))
                    yield return item;
        }
    }
}
