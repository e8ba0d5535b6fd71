/*
 * Deep-copies an object graph by reflection. Copy starts InternalCopy with an empty map from
 * originals to clones. InternalCopy shallow-clones each object with MemberwiseClone, records it in
 * the map, and then replaces each reference field, or each element of an array of references, with
 * its own copy. Because of the map, references that are shared or cyclic in the original stay
 * shared or cyclic in the copy.
 */
namespace ObvoNo.ConnectUs.Core.Interface.Extensions
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using ObvoNo.ConnectUs.Core.Interface.Extensions.ArrayExtensions;

    public static class ObjectExtensions
    {
        /// <summary>
        /// Deep copy by reflection: every field of the object graph is copied, strings and other
        /// primitives are shared, and an object met twice is copied once.
        /// </summary>
        public static object Copy(this object original)
        {
            return InternalCopy(original, new Dictionary<object, object>(new ReferenceEqualityComparer()));
        }

        private static object InternalCopy(object original, IDictionary<object, object> visited)
        {
            if (original == null)
            {
                return null;
            }

            var type = original.GetType();

            // These are returned as they are: a boxed primitive or enum, a string, or a delegate,
            // which keeps its original target.
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Delegate).IsAssignableFrom(type))
            {
                return original;
            }

            // An object reached a second time, whether shared or through a cycle, returns the
            // clone made the first time.
            if (visited.ContainsKey(original))
            {
                return visited[original];
            }

            var memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.NonPublic | BindingFlags.Instance);
            var clone = memberwiseClone.Invoke(original, null);
            // The clone is recorded before its fields are copied, so a child that points back here
            // finds it instead of recursing forever: A→B→A copies to A'→B'→A'.
            visited.Add(original, clone);

            if (type.IsArray)
            {
                var elementType = type.GetElementType();

                // For arrays of primitives, enums or strings, the MemberwiseClone copy is already
                // complete.
                if (!(elementType.IsPrimitive || elementType.IsEnum || elementType == typeof(string)))
                {
                    var clonedArray = (Array)clone;
                    // Each element of the cloned array is still the original element, so it is
                    // copied and written back at the same indices.
                    clonedArray.ForEach((array, indices) => array.SetValue(InternalCopy(clonedArray.GetValue(indices), visited), indices));
                }

                return clone;
            }

            // DeclaredOnly returns only the fields declared on each type, so the loop climbs the
            // base types to reach inherited private fields as well.
            for (var currentType = type; currentType != null; currentType = currentType.BaseType)
            {
                foreach (var field in currentType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var fieldType = field.FieldType;

                    // These fields already hold their values from MemberwiseClone.
                    if (fieldType.IsPrimitive || fieldType.IsEnum || fieldType == typeof(string))
                    {
                        continue;
                    }

                    // Reference fields and struct fields get their own copy; a struct value is
                    // boxed, cloned and then set back.
                    field.SetValue(clone, InternalCopy(field.GetValue(original), visited));
                }
            }

            return clone;
        }
    }
}
