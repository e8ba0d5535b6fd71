/*
 * Add appends items into a resized copy and Clear resizes to empty; both return the new array,
 * which callers must assign back.
 */
namespace System.Linq
{
    public static class ArrayExtensions
    {
        public static T[] Add<T>(this T[] values, params T[] collection)
        {
            var index = values.Length;
            Array.Resize(ref values, values.Length + collection.Length);
            collection.CopyTo(values, index);

            return values;
        }

        public static T[] Clear<T>(this T[] values)
        {
            Array.Resize(ref values, 0);

            return values;
        }
    }
}
