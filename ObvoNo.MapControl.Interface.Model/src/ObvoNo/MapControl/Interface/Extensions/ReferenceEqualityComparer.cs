/*
 * Compares objects by identity, ignoring any overridden Equals or GetHashCode, so distinct objects
 * with equal values stay separate keys.
 */
using System.Collections.Generic;

namespace ObvoNo.MapControl.Interface.Extensions
{
    public class ReferenceEqualityComparer : EqualityComparer<object>
    {
        public override bool Equals(object x, object y)
        {
            return ReferenceEquals(x, y);
        }

        public override int GetHashCode(object obj)
        {
            // Null hashes to 0, and two nulls compare equal.
            if (obj == null)
                return 0;

            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(obj);
        }
    }
}
