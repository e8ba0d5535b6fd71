/*
 * Visits every element of an array of any rank by stepping an index vector like an odometer,
 * calling the action with the array and the current indices.
 */
using System;

namespace ObvoNo.MapControl.Interface.Extensions.ArrayExtensions
{
    public static class ArrayExtensions
    {
        public static void ForEach(this Array array, Action<Array, int[]> action)
        {
            // A length-zero dimension gives LongLength 0, so no action runs; without this check
            // the do-while would still call the action once at all-zero indices.
            if (array.LongLength == 0) return;
            var walker = new ArrayTraverse(array);
            // Each call gets the same Position array, updated in place, so an action that keeps it
            // sees later indices, and one that changes it alters the walk.
            do action(array, walker.Position);
            while (walker.Step());
        }
    }


    internal class ArrayTraverse
    {
        public readonly int[] Position;
        private readonly int[] _maxLengths;

        public ArrayTraverse(Array array)
        {
            _maxLengths = new int[array.Rank];
            for (int length = 0; length < array.Rank; ++length)
                _maxLengths[length] = array.GetLength(length) - 1;

            Position = new int[array.Rank];
        }

        /// <summary>
        /// Increments the first index below its maximum and resets all lower ones to 0, so
        /// dimension 0 changes fastest: a 2x3 array gives [0,0], [1,0], [0,1], [1,1], [0,2], [1,2],
        /// then false.
        /// </summary>
        public bool Step()
        {
            for (int length = 0; length < Position.Length; ++length)
            {
                if (Position[length] < _maxLengths[length])
                {
                    Position[length]++;
                    for (int reset = (0); reset < length; ++reset)
                        Position[reset] = 0;

                    return true;
                }
            }

            return false;
        }
    }
}
